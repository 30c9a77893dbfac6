/*
 * Loading screen shown while a map loads: the map's name and the mode, for the given seconds, then
 * it hides and calls back.
 */
namespace BlackHole
{
    using SoulEngine;
    using SoulEngine.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class UiLoadingPanel : UiPanel
    {
        public Text Lab_MapName;
        public GameObject Obj_Mode1, Obj_Mode2;

        protected override void Awake()
        {
            base.Awake();
            Lab_MapName = UIComponents["Lab_MapName"] as Text;
            Obj_Mode1 = UIComponents["Obj_Mode1"] as GameObject;
            Obj_Mode2 = UIComponents["Obj_Mode2"] as GameObject;
        }

        public void Set(int mapId, int gameMode, float seconds, System.Action onDone)
        {
            Lab_MapName.text = MultiLanguageMgr.GetText(11001 + mapId);
            Obj_Mode1.SetActive(gameMode == 1);
            Obj_Mode2.SetActive(gameMode == 2);
            Show();
            gameObject.Invoke(seconds, () =>
            {
                Hide();
                onDone();
            });
        }
    }
}
