/*
 * Plays a one-shot unlock banner for a skin. It takes the skin's sprite from a prefab, slides the
 * banner down from y = 200, holds it, slides it back up, and only then calls the caller's
 * callback.
 */
using DG.Tweening;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace BlackHole
{
    public class UiSkinUnlockTipsPanel : UiPanel
    {
        /// <summary>
        /// 皮肤图片
        /// </summary>
        public Image SkinImage;
        /// <summary>
        /// 文字信息
        /// </summary>
        public Text ContentLab;

        protected override void Awake()
        {
            base.Awake();
            SkinImage = transform.GetImageByName("Image_Skin");
            ContentLab = transform.GetTextByName("Lab_Content");
        }

        public override void Show()
        {
            base.Show();
        }

        public void ShowSkinUnLockTips(int skinId, Action callback)
        {
            Show();

            // An unknown id returns right after Show, so no animation plays and the callback never
            // runs.
            if (!ConfigMgr.SkinConfig.ContainsKey(skinId.ToString()))
            {
                return;
            }

            var skinInfo = ConfigMgr.SkinConfig[skinId.ToString()];
            // Column 7 of the skin row names a prefab under Resources/Prefabs/UiSkins. That prefab
            // must carry an Image whose sprite is copied here.
            GameObject skinObj = Resources.Load<GameObject>("Prefabs/UiSkins/" + skinInfo[7]);
            SkinImage.sprite = skinObj.GetComponent<Image>().sprite;
            SkinImage.SetNativeSize();

            transform.localPosition = new Vector3(0, 200, 0);
            transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                // Tweening to the Y the banner already has acts as a one-second hold, making the
                // whole run 0.2 + 1 + 0.2 = 1.4 s.
                transform.DOLocalMoveY(0, 1f).OnComplete(() =>
                {
                    transform.DOLocalMoveY(200, 0.2f).SetEase(Ease.InExpo).OnComplete(() =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                });
            });
        }
    }
}
