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

        private static readonly long startedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;

        /// <summary>
        /// Seconds since 1970 (UTC): the clock when the game started plus the engine's time since,
        /// so timers keep running while the game is closed and follow the frames while it runs.
        /// </summary>
        public static int GetEpochTimeInSeconds()
        {
            return (int)(startedAt + (long)Time.realtimeSinceStartup);
        }
    }
}
