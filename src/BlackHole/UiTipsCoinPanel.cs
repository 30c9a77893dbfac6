/*
 * Shows a short text tip over a background and brings it to the front. AnimMgr then enlarges the
 * background and hides the panel when done, while tapping the background closes it sooner. Init
 * sets the text before showing, so the tip never appears with stale text.
 */
using DG.Tweening;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BlackHole
{
    public class UiTipsCoinPanel : UiPanel
    {
        /// <summary>
        /// 文本内容
        /// </summary>
        public Text Lab_Content;
        /// <summary>
        /// 背景
        /// </summary>
        public Image Img_bg;

        protected override void Awake()
        {
            base.Awake();
            Img_bg = UIComponents["Img_bg"] as Image;
            Lab_Content = UIComponents["Lab_Content"] as Text;
        }

        public override void Show()
        {
            base.Show();
            // As the last sibling the tip draws above every other panel under the same parent.
            transform.SetAsLastSibling();
            AnimMgr.EnlargeAndCancelByOver(Img_bg.transform, 1f, 0.2f, 2f, Hide);
        }

        public void Init(string content)
        {
            Lab_Content.text = content;
            Show();
        }

        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);

            if (btn.name == "Btn_BG")
            {
                Close(false);
            }
        }
    }
}
