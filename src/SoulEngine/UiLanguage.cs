/*
 * At Start, sets the Text on this object to MultiLanguageMgr's string for key; unknown keys give
 * empty text.
 */
namespace SoulEngine
{
    using BlackHole;
    using UnityEngine;
    using UnityEngine.UI;

    public class UiLanguage : MonoBehaviour
    {
        public int key = 10001;

        public void Start()
        {
            base.gameObject.GetComponent<Text>().text = MultiLanguageMgr.GetText(this.key);
        }
    }
}
