using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.util
{
    public static class DeviceUtil
    {
        /// <summary>
        /// Coroutine that runs action once delay seconds of scaled time have passed.
        /// </summary>
        public static IEnumerator Timeout(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Wall-clock seconds since 1970 (UTC), so timers keep running while the game is closed.
        /// </summary>
        public static int GetEpochTimeInSeconds()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
