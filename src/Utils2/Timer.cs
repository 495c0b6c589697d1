/*
 * Keeps one static clock for the whole game that measures time since reset, not counting paused
 * spans. pause notes when it began, and unpause adds that span to timeInPause. getTime subtracts
 * the paused total.
 */
using UnityEngine;

namespace Utils2
{
    public class Timer
    {
        static float timeStart;
        static float timeInPause;
        static float timeStartPause;
        public static bool paused;

        public static void reset()
        {
            timeStart = Time.time;
            timeInPause = 0f;
            paused = false;
        }

        public static float getTime()
        {
            // While paused, the reading is frozen. For example, reset at 10 and pause at 15 give 5
            // until unpause.
            if (paused) { return timeStartPause - timeInPause - timeStart; }
            return (Time.time - timeInPause - timeStart);
        }

        public static void pause()
        {
            if (paused) { return; }
            paused = true;
            timeStartPause = Time.time;
        }

        public static void unpause()
        {
            if (!paused) { return; }
            paused = false;
            timeInPause += (Time.time - timeStartPause);
        }
    }
}
