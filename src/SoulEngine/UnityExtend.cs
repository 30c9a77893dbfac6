/*
 * Extension helpers on Unity objects used across the game: child lookup by name or path
 * (inactive children included), typed lookups, local children made from prefabs, hiding children,
 * and delayed actions bound to a GameObject.
 */
namespace SoulEngine
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public static class UnityExtend
    {
        /// <summary>
        /// A path such as "Btn_Bg/Gray" is tried first; otherwise the first descendant with that
        /// name, depth first, inactive ones included. Null when there is none.
        /// </summary>
        public static Transform GetChildByName(this Transform parent, string name)
        {
            Transform found = parent.Find(name);
            if (found != null)
            {
                return found;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                found = parent.GetChild(i).GetChildByName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static Text GetTextByName(this Transform parent, string name)
        {
            Transform child = parent.GetChildByName(name);
            return child == null ? null : child.GetComponent<Text>();
        }

        public static Text GetTextByName(this GameObject parent, string name)
        {
            return parent.transform.GetTextByName(name);
        }

        public static Image GetImageByName(this Transform parent, string name)
        {
            Transform child = parent.GetChildByName(name);
            return child == null ? null : child.GetComponent<Image>();
        }

        public static RectTransform GetRectTransform(this GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }

        public static void SetActive(this Transform tr, bool state)
        {
            tr.gameObject.SetActive(state);
        }

        /// <summary>
        /// Deactivates the direct children only.
        /// </summary>
        public static void HideAllChild(this Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Instantiates the prefab under parent with the prefab's local position, rotation and scale.
        /// </summary>
        public static GameObject CreateLocalChild(this GameObject parent, GameObject prefab)
        {
            GameObject child = Object.Instantiate(prefab, parent.transform);
            child.name = prefab.name;
            return child;
        }

        /// <summary>
        /// Runs the action after delay seconds of game time, also while the object is inactive; it
        /// is dropped when the object is destroyed first.
        /// </summary>
        public static void Invoke(this GameObject go, float delay, System.Action action)
        {
            UnitySingleton<DelayedActions>.Instance.Add(go, delay, action);
        }
    }

    /// <summary>
    /// Runs the delayed actions of UnityExtend.Invoke from one persistent object.
    /// </summary>
    public class DelayedActions : UnitySingleton<DelayedActions>
    {
        private class Entry
        {
            public GameObject Owner;
            public float Time;
            public System.Action Action;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public void Add(GameObject owner, float delay, System.Action action)
        {
            _entries.Add(new Entry { Owner = owner, Time = delay, Action = action });
        }

        private void Update()
        {
            foreach (Entry entry in _entries.ToArray())
            {
                entry.Time -= UnityEngine.Time.deltaTime;
                if (entry.Owner == null)
                {
                    _entries.Remove(entry);
                }
                else if (entry.Time <= 0.0001f)
                {
                    _entries.Remove(entry);
                    entry.Action();
                }
            }
        }
    }

    public static class KengineExtension
    {
        /// <summary>
        /// "RRGGBB" (or "RRGGBBAA"), with or without '#', to a Color; null or bad text gives white.
        /// </summary>
        public static Color ConvertToColor(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }
            hex = hex.Trim().TrimStart('#');
            if (hex.Length < 6)
            {
                return Color.white;
            }
            float r = System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
            float g = System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
            float b = System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
            float a = hex.Length >= 8 ? System.Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
            return new Color(r, g, b, a);
        }
    }
}
