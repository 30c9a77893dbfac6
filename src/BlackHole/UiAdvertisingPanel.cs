/*
 * Cross-promotion: shows one game from the SDK's list, picked at random by weight, reports the
 * show, and its button takes the player to that game through the SDK. When the SDK has nothing to
 * show, the panel closes at once.
 */
namespace BlackHole
{
    using SoulEngine;
    using SoulEngine.UI;
    using SoulSDK;
    using UnityEngine;
    using UnityEngine.UI;

    public class UiAdvertisingPanel : UiPanel
    {
        public Text Lab_GameName;
        private SoulAdsItem _item;

        protected override void Awake()
        {
            base.Awake();
            Lab_GameName = UIComponents["Lab_GameName"] as Text;
        }

        public override void Show()
        {
            _item = Singleton<SDKManager>.Instance.IsShowSoulAds() ? PickByWeight() : null;
            if (_item == null)
            {
                Close();
                return;
            }
            base.Show();
            Lab_GameName.text = _item.game_name;
            Singleton<SDKManager>.Instance.SoulAdsShowReport(_item.id);
        }

        private static SoulAdsItem PickByWeight()
        {
            SoulAdsList list = JsonUtility.FromJson<SoulAdsList>(Singleton<SDKManager>.Instance.GetSoulAdsInfo());
            if (list == null || list.data == null)
            {
                return null;
            }
            int total = 0;
            foreach (SoulAdsItem item in list.data)
            {
                total += int.Parse(item.weight);
            }
            int pick = Random.Range(0, total);
            foreach (SoulAdsItem item in list.data)
            {
                pick -= int.Parse(item.weight);
                if (pick < 0)
                {
                    return item;
                }
            }
            return null;
        }

        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_Bg0")
            {
                Close();
            }
            if (btn.name == "Btn_Go")
            {
                Singleton<SDKManager>.Instance.GoAdsGame(_item.id);
                Close();
            }
        }
    }
}
