/*
 * The game's log: every level goes to Unity's Debug log, with its level in front.
 */
namespace SoulEngine
{
    public static class Log
    {
        public static void Debug(object message)
        {
            UnityEngine.Debug.Log("[Debug] " + message);
        }

        public static void Info(object message)
        {
            UnityEngine.Debug.Log("[Info] " + message);
        }

        public static void Warning(object message)
        {
            UnityEngine.Debug.LogWarning("[Warning] " + message);
        }

        public static void Error(object message)
        {
            UnityEngine.Debug.LogError("[Error] " + message);
        }
    }
}
