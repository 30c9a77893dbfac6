/*
 * Persisted settings record; fresh data has ShockOpen 1 and GraphicLevel 5.
 */
namespace BlackHole
{
    using System;
    using UnityEngine;

    [Serializable]
    public class UserSetting
    {
        public int ShockOpen = 1;
        public int GraphicLevel = 5;
    }
}
