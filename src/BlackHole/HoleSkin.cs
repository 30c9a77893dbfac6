/*
 * The look of a hole: its coloured rim (SkinObj, the child "Skin") in the skin's colour, and the
 * experience ring (CurExpImage, the Image on the child "CurExp") that fills towards the next level.
 */
namespace BlackHole
{
    using SoulEngine;
    using UnityEngine;
    using UnityEngine.UI;

    public class HoleSkin : MonoBehaviour
    {
        public int SkinId;
        public GameObject SkinObj;
        public Image CurExpImage;

        /// <summary>
        /// Also finds the parts, so it works on a hole made under an inactive parent (the menu's
        /// preview hole while a round is on).
        /// </summary>
        public void Change(int skinId)
        {
            SkinId = skinId;
            SkinObj = transform.GetChildByName("Skin").gameObject;
            CurExpImage = transform.GetChildByName("CurExp").GetComponent<Image>();
            Color color = KengineExtension.ConvertToColor(ConfigMgr.SkinConfig[skinId.ToString()][2]);
            SkinObj.GetComponent<Renderer>().material.color = color;
            CurExpImage.color = color;
        }
    }
}
