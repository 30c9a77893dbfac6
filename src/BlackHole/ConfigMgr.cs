/*
 * Loads the game's tables from Resources/Excel: each is keyed by column 0 and holds whole rows.
 * Names is one robot name a line.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ConfigMgr
    {
        /// <summary>
        /// The tables are empty until Init runs, so lookups made before then find no rows. Each
        /// table maps a row's first field to the whole row, first field included, so column n is at
        /// [n]. A later row with the same key replaces an earlier one.
        /// </summary>
        public static Dictionary<string, string[]> SkinConfig = new Dictionary<string, string[]>();
        public static Dictionary<string, string[]> ScenesConfig = new Dictionary<string, string[]>();
        public static Dictionary<string, string[]> ScoreConfig = new Dictionary<string, string[]>();
        public static Dictionary<string, string[]> HoleLevelConfig = new Dictionary<string, string[]>();
        public static Dictionary<string, string[]> UserLevelConfig = new Dictionary<string, string[]>();
        public static Dictionary<string, string[]> RewardXing = new Dictionary<string, string[]>();
        public static string[] Names = new string[0];

        public static void Init()
        {
            SkinConfig = CSVHelper.Read("Excel/SkinConfig");
            ScenesConfig = CSVHelper.Read("Excel/ScenesConfig");
            ScoreConfig = CSVHelper.Read("Excel/ScoreConfig");
            HoleLevelConfig = CSVHelper.Read("Excel/HoleLevelConfig");
            UserLevelConfig = CSVHelper.Read("Excel/UserLevelConfig");
            RewardXing = CSVHelper.Read("Excel/RewardXing");
            // Carriage returns are removed before splitting, so CRLF and LF files give the same
            // names. A trailing newline leaves an empty last name.
            Names = Resources.Load<TextAsset>("Excel/Names").text.Replace("\r", string.Empty).Split('\n');
        }
    }
}
