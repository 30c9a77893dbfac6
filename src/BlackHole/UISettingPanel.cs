/*
 * Settings panel that caches its widgets in Awake, loads the saved vibration and graphic settings
 * into them, and writes changes back to HoleDataMgr.UserData.setting. The graphic option switches
 * between the two entries of Level. Each change is applied in three places: the saved level,
 * SceneMgr's light switch and Unity's QualitySettings. Show plays a scale-in animation and
 * registers the vibration toggle listener, and OnDestroy removes it. The static SetGraphicLevel
 * applies a level without touching the panel.
 */
using UnityEngine;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace BlackHole
{
    /// <summary>
    /// 设置界面
    /// </summary>
    public class UISettingPanel : UiPanel
    {

        public Toggle ShockSwitch;

        public Button BtnClose;

        public Text Lab_open;

        public Text Lab_GraphicLevel;
        public Text Lab_reset;
        public Text Lab_UId;

        /// <summary>
        /// Allowed graphic levels, used both as stored setting values and as QualitySettings
        /// indices. Position 0 turns scene lighting off and position 1 turns it on. Any stored
        /// value not in this list falls back to position 1.
        /// </summary>
        public static List<int> Level = new List<int> { 1, 5 };
        public Transform Tr_bg;

        bool adsCanOpen;
        protected override void Awake()
        {
            base.Awake();
            adsCanOpen = true;

            ShockSwitch = UIComponents["Obj_ShockSwitch"].GetComponent<Toggle>();

            Lab_open = UIComponents["Lab_open"].GetComponent<Text>();
            Lab_GraphicLevel = UIComponents["Lab_GraphicLevel"].GetComponent<Text>();
            Lab_reset = UIComponents["Lab_reset"].GetComponent<Text>();
            Lab_UId = UIComponents["Lab_UId"].GetComponent<Text>();

            Tr_bg = UIComponents["Tr_bg"].transform;

            // Runs after all widget lookups, because Initialize writes to ShockSwitch, Lab_open
            // and Lab_GraphicLevel.
            Initialize();
        }
        public override void Show()
        {
            base.Show();
            EventControl.Dispatch(this, "AdsBtn", Singleton<AdsManager>.Instance.dianjishezhi);
            // The reset and UId rows are hidden on every Show by deactivating their parent
            // objects.
            Lab_reset.transform.parent.gameObject.SetActive(false);
            Lab_UId.transform.parent.gameObject.SetActive(false);
            //设置是动画效果
            Tr_bg.localScale = new Vector3(0, 0, 0);
            Tr_bg.DOScale(1, 0.3f).SetEase(Ease.OutSine);
            // Registration happens on each Show, and Register removes the handler first, so
            // repeated Shows leave only one listener.
            Register();

        }
        protected override void OnDestroy()
        {
            UnRegister();
            base.OnDestroy();
        }
        public override void BtnClick(GameObject btn)
        {
            base.BtnClick(btn);
            if (btn.name == "Btn_Close" || btn.name == "Btn_SettingBG")
            {
                Close();
            }

            if (btn.name == "Btn_Graphic")//画面质量背景加载
            {
                // Switches to the other level. Example: stored 5 gives index 1 and nextIndex 0, so
                // the setting becomes 1, the label uses text 12001, lights turn off and quality
                // level 1 is set. A stored value outside Level is first reset to 5 and then
                // switched to 1.
                int index = Level.IndexOf(HoleDataMgr.UserData.setting.GraphicLevel);
                if (index == -1)
                {
                    index = 1;
                    HoleDataMgr.UserData.setting.GraphicLevel = Level[index];
                }

                int nextIndex = (index + 1) % 2;
                HoleDataMgr.UserData.setting.GraphicLevel = Level[nextIndex % Level.Count];
                Lab_GraphicLevel.text = MultiLanguageMgr.GetText(12001 + nextIndex);
                SceneMgr.Instance.ActiveLight(nextIndex != 0);
                QualitySettings.SetQualityLevel(Level[nextIndex % Level.Count]);
            }
            if (btn.name == "Btn_Reset")
            {
                Singleton<SDKManager>.Instance.ResetPay("123");
            }
        }
        protected void Initialize()
        {
            // ShockOpen is stored as 1 for on, and any other value reads as off.
            ShockSwitch.isOn = HoleDataMgr.UserData.setting.ShockOpen == 1;

            string str1 = MultiLanguageMgr.GetText(12101);
            string str2 = MultiLanguageMgr.GetText(12102);

            Lab_open.text = ShockSwitch.isOn ? str1 : str2;

            int index = Level.IndexOf(HoleDataMgr.UserData.setting.GraphicLevel);
            if (index == -1)
            {
                index = 1;
                HoleDataMgr.UserData.setting.GraphicLevel = Level[index];
            }
            // Label text ids 12001 and 12002 follow Level positions 0 and 1.
            Lab_GraphicLevel.text = MultiLanguageMgr.GetText(12001 + index);

            SceneMgr.Instance.ActiveLight(index != 0);

            QualitySettings.SetQualityLevel(Level[index % Level.Count]);
        }
        protected void Register()
        {
            ShockSwitch.onValueChanged.RemoveListener(Shock_OnValueChanged);
            ShockSwitch.onValueChanged.AddListener(Shock_OnValueChanged);
        }
        protected void UnRegister()
        {
            // Clears every listener on the toggle, not just the one added by Register.
            ShockSwitch.onValueChanged.RemoveAllListeners();
        }
        protected void Click()
        {
            Close();
        }
        /// <summary>
        /// 震动开关
        /// </summary>
        protected void Shock_OnValueChanged(bool b)
        {
            // Initialize sets isOn in Awake, before Register has added this handler, so only later
            // changes to the toggle reach it.
            HoleDataMgr.UserData.setting.ShockOpen = b ? 1 : 0;


            string str1 = MultiLanguageMgr.GetText(12101);
            string str2 = MultiLanguageMgr.GetText(12102);

            Lab_open.text = b ? str1 : str2;
        }


        public static void SetGraphicLevel(int level)
        {
            Debug.LogError("SetGraphicLevel ===== " + level);
            // Applies a level from outside the panel without updating labels. A level not in Level
            // falls back to 5 with lighting on. For example, 1 gives index 0, so lights turn off
            // and quality level 1 is set.
            int index = Level.IndexOf(level);
            if (index == -1)
            {
                index = 1;
                HoleDataMgr.UserData.setting.GraphicLevel = Level[index];
            }
            HoleDataMgr.UserData.setting.GraphicLevel = Level[index % Level.Count];
            SceneMgr.Instance.ActiveLight(index != 0);
            QualitySettings.SetQualityLevel(Level[index % Level.Count]);

        }


    }
}
