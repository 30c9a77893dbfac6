/*
 * Boots the game from Awake in order: language table, config and player data load first. Frame
 * rate, background running, the UI at a 720×1280 reference and the scene manager are set up next.
 * The SDK is then queried, and the menu and tips panels are created.
 */
namespace BlackHole
{
    using SoulEngine;
    using SoulEngine.UI;
    using UnityEngine;

    public class GameStart : MonoBehaviour
    {
        [RuntimeInitializeOnLoadMethod]
        private static void Boot()
        {
            new GameObject("GameStart").AddComponent<GameStart>();
        }

        private void Awake()
        {
            MultiLanguageMgr.Init("Excel/language");
            ConfigMgr.Init();
            HoleDataMgr.Init();
            Application.targetFrameRate = 60;
            Application.runInBackground = true;
            UnitySingleton<UiManager>.Instance.Init();
            UiManager.SetSize(new Vector2(720f, 1280f));
            UnitySingleton<SceneMgr>.Instance.Init();
            UISettingPanel.SetGraphicLevel(HoleDataMgr.UserData.setting.GraphicLevel);
            Singleton<AdsManager>.Instance.GetAdsType();
            Singleton<SDKManager>.Instance.GetUserId();
            // Replays a saved non-empty lastOperate as an SDK event.
            if (!string.IsNullOrEmpty(HoleDataMgr.UserData.lastOperate))
            {
                Singleton<SDKManager>.Instance.Event(HoleDataMgr.UserData.lastOperate);
            }
            PanelRoot.WinPanel.NewChildPanel<UIMenuView>("UIMenuView", LoadType.Default, new object[0]);
            PanelRoot.TipsPanel.NewChildPanel<UiTipsPanel>("UiTipsPanel", LoadType.Default, new object[0]).Show();
        }
    }
}
