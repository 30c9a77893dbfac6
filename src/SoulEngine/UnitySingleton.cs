/*
 * Component singleton: Instance finds the existing component or makes a GameObject named after the
 * type and adds it, whether or not Awake has run. Awake keeps the object across scene loads.
 */
namespace SoulEngine
{
    using UnityEngine;

    public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
