/*
 * Shows a tip for one skin item. It reads the skin's config row, fills in the description, and for
 * some skin keys adds a colored progress line taken from the player's saved data. Each frame it
 * then follows the item horizontally, shrinking as it moves away from its parent's horizontal
 * center. ShowSkinTips depends on Awake having already looked up the two text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using SoulEngine;
using SoulEngine.UI;

namespace BlackHole
{
    public class UiSkinTipsPanel : UiPanel
    {
        public Text LabContent;
        public Text LabCurProgress;
        public Transform TrCurItem;

        protected override void Awake()
        {
            base.Awake();
            // Moving to sibling index 0 draws this panel behind its siblings under the same
            // parent.
            gameObject.GetRectTransform().SetSiblingIndex(0);

            LabContent = UIComponents["Lab_Content"] as Text;
            LabCurProgress = UIComponents["Lab_CurProgress"] as Text;
            
        }

        protected override void Update()
        {
            base.Update();

            if (TrCurItem != null)
            {
                transform.position = new Vector3(TrCurItem.transform.position.x, transform.position.y, transform.position.z);
                // Scale falls off linearly with horizontal distance. A localPosition.x of 180
                // gives (360 - 90) / 360 = 0.75, x = 0 gives 1, and ±720 gives 0.
                transform.localScale = Vector3.one * (360 - Mathf.Abs(transform.localPosition.x) / 2) / 360;
            }
        }

        public void ShowSkinTips(Transform trItem, string key)
        {
            Show();
            // The item is stored before the key check. With an unknown key the panel is still
            // shown and still follows the item, but both texts keep their previous values.
            TrCurItem = trItem;
            if (!ConfigMgr.SkinConfig.ContainsKey(key))
            {
                return;
            }

            string[] skinInfo = ConfigMgr.SkinConfig[key];
            UserData userData = HoleDataMgr.UserData;

            LabContent.text = skinInfo[3];

            string curProgressStr = string.Empty;
            // int.Parse throws if the key is not a whole number. Column 2 of the skin row supplies
            // the hex color, and any key without a filled case leaves the progress line empty.
            switch (int.Parse(key))
            {
                case 0:
                    break;
                case 8:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "连续登陆：" + userData.LoignCount + " 天");
                    break;
                case 9:
                case 10:
                    // Keys 9 and 10 show column 2 of the level config row for the player's current
                    // level.
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "当前段位：" + ConfigMgr.UserLevelConfig[userData.Level.ToString()][2]);
                    break;
                case 11:
                    break;
                case 12:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "最高分：" + userData.EateLouMaxCount);
                    break;
                case 13:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "最高分：" + userData.EateCarMaxCount);
                    break;
                case 14:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "最高分：" + userData.EatePeopleMaxCount);
                    break;
                case 15:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "最高分：" + userData.EatePoliceMaxCount);
                    break;
                case 16:
                    curProgressStr = string.Format("<color=#{0}>{1}</color>", skinInfo[2].Trim(), "最高分：" + userData.KillMaxCount);
                    break;
                default:
                    break;
            }
            LabCurProgress.text = curProgressStr;

            // The local position reset is only a starting point, because the next Update
            // overwrites x and scale from the followed item.
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
        }
    }
}
