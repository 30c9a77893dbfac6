/*
 * Plain lazy singleton for classes that are not components: the first Instance call creates it.
 */
namespace SoulEngine
{
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
