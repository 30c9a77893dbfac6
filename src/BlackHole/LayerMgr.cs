/*
 * Shared constants: Unity layer indices for scene objects, and the PlayerPrefs key names
 * HoleDataMgr reads. Robot is only the first robot layer; SceneMgr adds each robot's index to it.
 */
using UnityEngine;

namespace BlackHole
{
    public class LayerMgr
    {
        public const int Default = 0;
        /// <summary>
        /// SceneTools puts qualifying building objects on this layer.
        /// </summary>
        public const int Building = 8;
        public const int Trigger = 9;
        public const int Player = 10;
        public const int Robot = 11;
    }

    public class PrefsData
    {
        public const string LoginData = "LoginData";
        public const string PlayerLevel = "PlayerLevel";
        public const string LoginCount = "LoginCount";
        public const string MaxScore = "MaxScore";

        public const string Skin12 = "Skin12"; //娄得分
        public const string Skin13 = "Skin13"; //车得分
        public const string Skin14 = "Skin14"; //人得分
        public const string Skin15 = "Skin15"; //警察得分
        public const string Skin16 = "Skin16"; //杀掉对方次数

        public const string GameModel = "GameModel"; //游戏模式
    }
}
