using System.Collections;
using UnityEngine;

using ObriTro;

namespace UnityExtensions
{
    public static class CoroutineExtensions
    {
        /// <summary>
        /// Start a coroutine from this class
        /// </summary>
        public static Task StartTask(this MonoBehaviour monoClass, IEnumerator coroutine)
        {
            return Task.Create(monoClass, coroutine, true);
        }

        /// <summary>
        /// Start a coroutine from the persistent instance
        /// </summary>
        public static Task StartGlobalTask(this MonoBehaviour monoClass, IEnumerator coroutine)
        {
            return Task.Create((MonoBehaviour)null, coroutine, true);
        }
    }
}
