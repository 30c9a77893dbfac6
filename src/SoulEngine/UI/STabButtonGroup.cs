/*
 * A tab button in a numbered group; a group can be put back to its normal (unselected) state.
 */
namespace SoulEngine.UI
{
    using System.Collections.Generic;
    using UnityEngine;

    public class STabButtonGroup : MonoBehaviour
    {
        private static readonly List<STabButtonGroup> _tabs = new List<STabButtonGroup>();

        public int Group;
        public bool Selected;

        public static void SetGroupToNormal(int group)
        {
            _tabs.RemoveAll(tab => tab == null);
            foreach (STabButtonGroup tab in _tabs)
            {
                if (tab.Group == group)
                {
                    tab.Selected = false;
                }
            }
        }

        private void Awake()
        {
            _tabs.Add(this);
        }
    }
}
