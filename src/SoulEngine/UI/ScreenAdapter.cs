/*
 * Moves top-anchored UI down out of the way of a screen notch, when the device reports one.
 */
namespace SoulEngine.UI
{
    using UnityEngine;

    public class ScreenAdapter
    {
        private const float NotchHeight = 60f;

        public static readonly ScreenAdapter Instance = new ScreenAdapter();

        public void ChangeTopAnchor(Transform tr, float offset = 0)
        {
            if (!Singleton<SDKManager>.Instance.HasNotchInScreen())
            {
                return;
            }
            RectTransform rect = tr.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - NotchHeight - offset);
        }
    }
}
