/*
 * Base of every UI panel. Awake collects the panel's named parts into UIComponents by name prefix
 * (Btn_ Button, Img_ Image, Lab_ Text, Tr_ Transform, Obj_ GameObject, Input_ InputField; inactive
 * ones included, the first of a name wins) and wires every Button to BtnClick. Panels make their
 * child panels with NewChildPanel, which returns the existing child of that type or loads one.
 */
namespace SoulEngine.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UiPanel : MonoBehaviour
    {
        private static UiPanel _creatingParent;

        protected Dictionary<string, dynamic> UIComponents = new Dictionary<string, dynamic>();

        private readonly List<UiPanel> _childPanels = new List<UiPanel>();

        public UiPanel ParentPanel { get; private set; }

        protected virtual void Awake()
        {
            ParentPanel = _creatingParent;
            _creatingParent = null;
            foreach (Transform tr in GetComponentsInChildren<Transform>(true))
            {
                string name = tr.name;
                if (UIComponents.ContainsKey(name))
                {
                    continue;
                }
                if (name.StartsWith("Btn_"))
                {
                    UIComponents[name] = tr.GetComponent<Button>();
                }
                else if (name.StartsWith("Img_"))
                {
                    UIComponents[name] = tr.GetComponent<Image>();
                }
                else if (name.StartsWith("Lab_"))
                {
                    UIComponents[name] = tr.GetComponent<Text>();
                }
                else if (name.StartsWith("Tr_"))
                {
                    UIComponents[name] = tr;
                }
                else if (name.StartsWith("Obj_"))
                {
                    UIComponents[name] = tr.gameObject;
                }
                else if (name.StartsWith("Input_"))
                {
                    UIComponents[name] = tr.GetComponent<InputField>();
                }
            }
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                GameObject btn = button.gameObject;
                button.onClick.AddListener(() => BtnClick(btn));
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
            if (ParentPanel != null)
            {
                ParentPanel._childPanels.Remove(this);
            }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void BtnClick(GameObject btn)
        {
        }

        /// <summary>
        /// Close() destroys the panel; Close(false) only hides it, so the same instance comes back.
        /// </summary>
        public void Close(bool destroy = true)
        {
            if (destroy)
            {
                CloseImmediate();
            }
            else
            {
                Hide();
            }
        }

        public void CloseImmediate()
        {
            if (ParentPanel != null)
            {
                ParentPanel._childPanels.Remove(this);
            }
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        /// <summary>
        /// The existing child panel of type T, else a new one from the prefab at path (an empty
        /// object when there is none and the type is Default), parented under this panel.
        /// </summary>
        public T NewChildPanel<T>(string path, LoadType type = LoadType.Default, params object[] args) where T : UiPanel
        {
            T panel = GetChildPanel<T>();
            if (panel != null)
            {
                return panel;
            }
            GameObject prefab = Resources.Load<GameObject>(path);
            GameObject go;
            if (prefab != null)
            {
                go = Object.Instantiate(prefab, transform);
                go.SetActive(true);
            }
            else if (type == LoadType.Default)
            {
                go = new GameObject();
                go.transform.SetParent(transform, false);
            }
            else
            {
                Log.Error("NewChildPanel: no prefab at " + path);
                return null;
            }
            go.name = path.Substring(path.LastIndexOf('/') + 1);
            _creatingParent = this;
            panel = go.AddComponent<T>();
            _childPanels.Add(panel);
            return panel;
        }

        public T GetChildPanel<T>() where T : UiPanel
        {
            foreach (UiPanel child in _childPanels)
            {
                T panel = child as T;
                if (panel != null)
                {
                    return panel;
                }
            }
            return null;
        }

        public void HideAllChildPanel()
        {
            foreach (UiPanel child in _childPanels.ToArray())
            {
                child.Hide();
            }
        }
    }
}
