/*
 * Owns the UI root: a canvas with the three panel layers of PanelRoot, from back to front the
 * window, pop-up and tips layers. It lives across scene loads.
 */
namespace SoulEngine.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public enum LoadType
    {
        Default,
        Resources
    }

    public enum PanelLayer
    {
        Win,
        Pop,
        Tips
    }

    public static class PanelRoot
    {
        public static UiPanel WinPanel;
        public static UiPanel PopPanel;
        public static UiPanel TipsPanel;
    }

    public class UiManager : UnitySingleton<UiManager>
    {
        public void Init()
        {
            gameObject.AddComponent<Canvas>();
            gameObject.AddComponent<CanvasScaler>();
            PanelRoot.WinPanel = CreateLayer(PanelLayer.Win);
            PanelRoot.PopPanel = CreateLayer(PanelLayer.Pop);
            PanelRoot.TipsPanel = CreateLayer(PanelLayer.Tips);
        }

        /// <summary>
        /// The reference resolution that the UI is laid out for.
        /// </summary>
        public static void SetSize(Vector2 size)
        {
            Instance.GetComponent<CanvasScaler>().referenceResolution = size;
        }

        private UiPanel CreateLayer(PanelLayer layer)
        {
            GameObject go = new GameObject(layer + "Panel");
            go.transform.SetParent(transform, false);
            return go.AddComponent<UiPanel>();
        }
    }
}
