/*
 * Best score for one map, matched by MapId inside UserData.
 */
namespace BlackHole
{
    using System;

    [Serializable]
    public class MapMaxScore
    {
        public int MapId;
        public int MaxScore;
    }
}
