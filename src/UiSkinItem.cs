/*
 * Drives one cell of the skin list. The cell's id selects a ConfigMgr.SkinConfig row, whose column
 * 4 is the coin price and column 7 the sprite prefab name for ids 6 and up. The owning UiSkinPanel
 * passes itself to Init, which fills in the price, buy state, sprite and background. A click then
 * either buys the skin and has the panel refresh its cells, or equips an owned skin and hands the
 * change to the panel. Ids below 6 never show a buy button and load their sprite by id.
 */
using BlackHole;
using DG.Tweening;
using SoulEngine;
using SoulEngine.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UiSkinItem : MonoBehaviour
{
    /// <summary>
    /// Key into ConfigMgr.SkinConfig; values below 6 mark cells that have no buy button.
    /// </summary>
    public int id;
    public UiSkinPanel skinPanel;
    Text Lab_Cost;
    Button Btn_buySkin;
    GameObject Obj_buy;
    GameObject Obj_Disable;
    Button Btn_Bg;
    GameObject Obj_using;
    Text usingText;
    Image Img_skin;
    /// <summary>
    /// Background states under Btn_Bg. SwitchSkin turns on exactly one of Defalut1, Defalut2 and
    /// Active, and adds Gray over Defalut1 for skins not yet obtained.
    /// </summary>
    GameObject Defalut1;
    GameObject Defalut2;
    GameObject Active;
    GameObject Gray;

    void Awake()
    {
        Lab_Cost = transform.GetChildByName("Lab_Cost").GetComponent<Text>();
        Btn_buySkin = transform.GetChildByName("Btn_buySkin").GetComponent<Button>();
        Obj_buy = transform.GetChildByName("Obj_buy").gameObject;
        Obj_Disable = transform.GetChildByName("Obj_Disable").gameObject;
        Btn_Bg = transform.GetChildByName("Btn_Bg").GetComponent<Button>();
        Obj_using = transform.GetChildByName("Obj_using").gameObject;
        usingText = Obj_using.GetComponentInChildren<Text>();
        Img_skin = transform.GetChildByName("Img_skin").GetComponent<Image>();
        Defalut1 = transform.Find("Btn_Bg/Defalut1").gameObject;
        Defalut2 = transform.GetChildByName("Btn_Bg/Defalut2").gameObject;
        Active = transform.GetChildByName("Btn_Bg/Active").gameObject;
        Gray = transform.GetChildByName("Btn_Bg/Gray").gameObject;

        usingText.text = MultiLanguageMgr.GetText(10404);
    }

    void Start()
    {
        // Clearing first leaves exactly one runtime listener on each button.
        Btn_buySkin.onClick.RemoveAllListeners();
        Btn_buySkin.onClick.AddListener(BuySkin_Click);
        Btn_Bg.onClick.RemoveAllListeners();
        Btn_Bg.onClick.AddListener(SwitchSkin_Click);
    }

    /// <summary>
    /// Buys only when current coins cover the column 4 price; with too few coins the click does
    /// nothing. After paying, the whole panel is refreshed, because spending can make other cells
    /// unaffordable.
    /// </summary>
    void BuySkin_Click()
    {
        Debug.Log(string.Format("{0} =========  id BuySkin_Click", id));
        if (HoleDataMgr.UserData.CurCoin >= int.Parse(ConfigMgr.SkinConfig[id.ToString()][4]))
        {
            // Buying the skin whose id is CommonData.ShareGiftSkin also sets ShareGetSkin to 1.
            if (id == CommonData.ShareGiftSkin)
            {
                HoleDataMgr.UserData.ShareGetSkin = 1;
            }
            HoleDataMgr.UserData.CurCoin -= int.Parse(ConfigMgr.SkinConfig[id.ToString()][4]);
            EventControl.Dispatch(this, "CoinUpdate");
            HoleDataMgr.UserData.UpdateSkin(id, true);
            SceneMgr.Instance.Record();
            Btn_buySkin.gameObject.SetActive(false);
            Defalut1.SetActive(false);
            Defalut2.SetActive(true);
            Active.SetActive(false);
            Gray.SetActive(false);

            EventControl.Dispatch(SoulEngine.UnitySingleton<SoulEngine.UI.UiManager>.Instance, "Skin_Unlock", id);

            skinPanel.RefreshItem();
            EventControl.Dispatch(this, "RandomMainBtn");
        }
    }

    /// <summary>
    /// Only skins the user data reports as obtained can be equipped. When the shake completes,
    /// scale is set back to one so the icon returns to its normal size.
    /// </summary>
    void SwitchSkin_Click()
    {
        if (HoleDataMgr.UserData.IsGetSkin(id))
        {
            Img_skin.transform.DOShakeScale(0.6f, 0.6f,10,90,true).SetEase(Ease.OutCirc).OnComplete(() =>{
                Img_skin.transform.localScale = Vector3.one;
            });
            HoleDataMgr.UserData.CurSkin = id;
            skinPanel.SwitchSkin();
            EventControl.Dispatch(this, "AdsBtn", Singleton<AdsManager>.Instance.pifuqiehuan);
        }
    }

    public void Init(UiSkinPanel _skinPanel)
    {
        skinPanel = _skinPanel;
        RefreshItem();
    }

    public void RefreshItem()
    {
        string[] str = ConfigMgr.SkinConfig[id.ToString()];
        Lab_Cost.text = str[4];
        // Ids below 6 hide the buy button and load the sprite prefab by id instead of by config
        // column 7.
        if (id < 6)
        {
            Btn_buySkin.gameObject.SetActive(false);
            var go = Resources.Load<GameObject>("Prefabs/UiSkins/" + id);
            Img_skin.sprite = go.GetComponent<Image>().sprite;
            var rect = Img_skin.transform.GetComponent<RectTransform>();
            var sp = Img_skin.sprite;
            // Fits the sprite in a 128 box while keeping its aspect ratio: a 256 by 128 sprite
            // becomes 128 by 64, and a square one takes the else branch and becomes 128 by 128.
            if (sp.rect.width / sp.rect.height > 1)
            {
                rect.sizeDelta = new Vector2(128, sp.rect.height * 128 / sp.rect.width);
            }
            else
            {
                rect.sizeDelta = new Vector2(sp.rect.width * 128 / sp.rect.height, 128);
            }
        }
        else
        {
            if (!HoleDataMgr.UserData.IsGetSkin(id))
            {
                Btn_buySkin.gameObject.SetActive(true);
                // When affordable, the buy art shows and the button is enabled; otherwise the
                // disabled art shows and the Button component is switched off, so clicks are
                // ignored.
                if (HoleDataMgr.UserData.CurCoin >= int.Parse(ConfigMgr.SkinConfig[id.ToString()][4]))
                {
                    Obj_buy.SetActive(true);
                    Btn_buySkin.enabled = true;
                    Obj_Disable.SetActive(false);
                }
                else
                {
                    Btn_buySkin.enabled = false;
                    Obj_buy.SetActive(false);
                    Obj_Disable.SetActive(true);
                }
            }
            else
            {
                Btn_buySkin.gameObject.SetActive(false);
            }

            var go = Resources.Load<GameObject>("Prefabs/UiSkins/" + str[7]);
            Img_skin.sprite = go.GetComponent<Image>().sprite;
            var rect = Img_skin.transform.GetComponent<RectTransform>();
            var sp = Img_skin.sprite;
            if (sp.rect.width / sp.rect.height > 1)
            {
                rect.sizeDelta = new Vector2(128, sp.rect.height * 128 / sp.rect.width);
            }
            else
            {
                rect.sizeDelta = new Vector2(sp.rect.width * 128 / sp.rect.height, 128);
            }
        }

        // Ends by updating the in-use mark and background for the current state.
        SwitchSkin();
    }

    /// <summary>
    /// The current skin always shows Active and the in-use mark. Other cells show Defalut1 for ids
    /// below 6, Defalut1 plus Gray if not yet obtained, and Defalut2 if owned.
    /// </summary>
    public void SwitchSkin()
    {
        if (HoleDataMgr.UserData.CurSkin == id)
        {
            Obj_using.SetActive(true);
            Defalut1.SetActive(false);
            Defalut2.SetActive(false);
            Active.SetActive(true);
            Gray.SetActive(false);
        }
        else
        {
            if (id < 6)
            {
                Obj_using.SetActive(false);
                Defalut1.SetActive(true);
                Defalut2.SetActive(false);
                Active.SetActive(false);
                Gray.SetActive(false);
            }
            else
            {
                Obj_using.SetActive(false);
                if (!HoleDataMgr.UserData.IsGetSkin(id))
                {
                    Defalut1.SetActive(true);
                    Defalut2.SetActive(false);
                    Active.SetActive(false);
                    Gray.SetActive(true);
                }
                else
                {
                    Defalut1.SetActive(false);
                    Defalut2.SetActive(true);
                    Active.SetActive(false);
                    Gray.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        
    }
}
