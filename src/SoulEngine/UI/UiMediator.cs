/*
 * Logic half of a panel: sits on the panel's object and reaches it through Panel.
 */
namespace SoulEngine.UI
{
    using UnityEngine;

    public class UiMediator : MonoBehaviour
    {
        public UiPanel Panel;

        protected virtual void Awake()
        {
            Panel = GetComponent<UiPanel>();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
