/*
 * Shows a short tip panel, which other panels open when an ad is not ready. Each Show moves it to
 * the front and runs an enlarge animation through AnimMgr, and a click on its background closes
 * it.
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
    public class UiTipsNetPanel : UiPanel
    {
        #region Fields

        public Text Lab_Content;
        
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            Lab_Content = UIComponents["Lab_Content"];
        }

        public override void Show()
        {
            base.Show();
            transform.SetAsLastSibling();
            // DOKill stops any tween left on the transform from an earlier Show, so repeated calls
            // restart the animation instead of stacking tweens.
            transform.DOKill();
            AnimMgr.EnlargeAndCancelByOver(transform, 1f, 0.2f, 2f);
        }

        #endregion

        #region Public
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_BG")
            {
                Close();
            }
        }

        #endregion

        #region Private

        #endregion

        #region needWrite functions

        #endregion
    }
}
