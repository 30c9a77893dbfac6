/*
 * Game mode picker that scales in on Show and records the chosen mode in both the saved user data
 * and CommonData.
 */
using UnityEngine;
using SoulEngine.UI;
using SoulEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiModelChoose : UiPanel
{
    public Transform TrContent;

    public Transform Tr_Bg1;

    UnityEngine.UI.Text[] LabNames;

    bool adsCanOpen;


    protected override void Awake()
    {
        base.Awake();
        adsCanOpen = true;

        TrContent = UIComponents["Tr_Content"].transform;
        Tr_Bg1 = UIComponents["Tr_Bg1"].transform;

    }

    public override void Show()
    {
        base.Show();
        BlackHole.HoleDataMgr.UserData.lastOperate = "last_mode";
        // Marks this screen as the last operation and passes AdsManager's dianjimoshi value with
        // the AdsBtn event.
        EventControl.Dispatch(this, "AdsBtn", Singleton<AdsManager>.Instance.dianjimoshi);

        //设置是动画效果
        Tr_Bg1.localScale = new Vector3(0, 0, 0);
        Tr_Bg1.DOScale(1, 0.3f).SetEase(Ease.OutSine);
    }
    public override void BtnClick(GameObject btn)
    {
        base.BtnClick(btn);
        // res records whether a mode button was pressed, so the panel hides only after a mode is
        // set.
        bool res = false;
        if (btn.name == "Btn_Bg0" || btn.name == "Btn_Close")
        {
            Hide();
        }
        if (btn.name == "Btn_Tr_1")//经典
        {
            // Each mode button sends its own SDK event id, stores GameModel and calls SetGameMode
            // with the same number.
            BlackHole.HoleDataMgr.UserData.GameModel = 1;
            Singleton<SDKManager>.Instance.EventID(60001);
            BlackHole.CommonData.SetGameMode(1);
            res = true;
        }
        if (btn.name == "Btn_Tr_2")//生死
        {
            Singleton<SDKManager>.Instance.EventID(60002);
            BlackHole.HoleDataMgr.UserData.GameModel = 2;
            BlackHole.CommonData.SetGameMode(2);
            res = true;
        }
        // ModelChoose is dispatched with true on every click, whichever button was pressed,
        // including the close buttons.
        EventControl.Dispatch(this, "ModelChoose", true);
        if (res)//开启模式 关闭模式选择
        {
            Hide();
        }

    }

    public override void Hide()
    {
        base.Hide();
    }
}
