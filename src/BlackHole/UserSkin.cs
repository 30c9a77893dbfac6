/*
 * Owned skin or city record: an id and a new-unlock flag.
 */
namespace BlackHole
{
    using System;

    [Serializable]
    public class UserSkin
    {
        public int SkinId;
        public bool NewUnlock;
    }
}
