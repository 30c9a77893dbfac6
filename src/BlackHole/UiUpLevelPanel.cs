/*
 * Shows a level-up popup comparing the previous and new rank badges. UpdateUpLevelInfo clears
 * CommonData.isLevUp and brings the panel to the top. For levels up to 21 it also fills two badge
 * containers and three labels. ShowLevelUp separately plays an enlarge animation that hides the
 * panel when it ends. SetDuanweiAndXing turns a level into a group child and a number of active
 * stars.
 */
using SoulEngine.UI;
using PanelLayer = SoulEngine.UI.PanelLayer;
using UnityEngine;
using BlackHole;
using UnityEngine.UI;
using SoulEngine;
using DG.Tweening;

namespace BlackHole
{
    public class UiUpLevelPanel : UiPanel
    {
        #region Fields

      
        public Text LabLevel;

        public Text LabCurLevel;
        public Text LabNextLevel;

        public Transform Tr_content;
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            LabLevel = UIComponents["Lab_Level"];
            LabCurLevel = UIComponents["Lab_CurLevel"];
            LabNextLevel = UIComponents["Lab_NextLevel"];

            Tr_content = UIComponents["Tr_content"];
        }

        public void ShowLevelUp()
        {
            AnimMgr.EnlargeAndCancelByOver(Tr_content, 1, 0.3f, 3, ()=> { Hide(); });
        }
        #endregion

        #region Public
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_X" || btn.name == "Btn_Bg")
            {
                Hide();
            }
        }

        public void UpdateUpLevelInfo(int level)
        {
            CommonData.isLevUp = false;
            Show();
            transform.SetAsLastSibling();
            // Above 21 the panel still shows, but the badges and labels keep whatever they held
            // before.
            if(level > 21)
            {
                return;
            }
            SetDuanweiAndXing(transform.GetChildByName("Obj_Bedge1"), level - 1);
            SetDuanweiAndXing(transform.GetChildByName("Obj_Bedge2"), level);
            
            LabLevel.text = "Lv." + level;
            // Text ids are 40000 plus the level index, so level 5 reads 40004 for the current
            // label and 40005 for the next.
            LabCurLevel.text = MultiLanguageMgr.GetText(40000 + level - 1);
            LabNextLevel.text = MultiLanguageMgr.GetText(40000 + level);

        }

        /// <summary>
        /// Levels up to 6 fall into groups 1 and 2 with three stars each, and from 7 on each group
        /// holds five stars starting at group 3. Example: level 5 gives (4)/3+1 = 2 and 4%3+1 = 2,
        /// and level 12 gives (5)/5+3 = 4 and 5%5+1 = 1.
        /// </summary>
        void SetDuanweiAndXing(Transform trParent,int level)
        {
            int duanwei = 0;
            int xing = 0;
            if (level <= 6)
            {
                duanwei = (level - 1) / 3 + 1;
                xing = (level - 1) % 3 + 1;
            }
            else
            {
                duanwei = (level - 6 - 1) / 5 + 3;
                xing = (level - 6 - 1) % 5 + 1;
            }

            trParent.HideAllChild();
            Transform tr = trParent.Find(duanwei.ToString());
            // Level 0, which is the previous badge for level 1, gives group 1 with (-1)%3+1 = 0
            // stars, because C# division and remainder truncate toward zero.
            if (tr == null)
                return;
            tr.gameObject.SetActive(true);
            tr.HideAllChild();
            // The first xing children are switched on, so each group needs at least as many
            // children as its star count, 3 or 5.
            for (int i = 0; i < xing; i++)
            {
                tr.GetChild(i).gameObject.SetActive(true);
            }

        }
        #endregion

        #region Private

        #endregion

        #region needWrite functions

        #endregion
    }
}
