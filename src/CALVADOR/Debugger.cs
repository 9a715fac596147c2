/*
 * Passes every message, plain or warning, unchanged to Unity's Debug.Log console output.
 */
using UnityEngine;

namespace CALVADOR
{
    public static class Debugger
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.Log(message);
        }
    }
}
