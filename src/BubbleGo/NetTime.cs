using System;

namespace BubbleGo
{
    /// <summary>
    /// The game's clock for daily gifts and timed offers. No time server is reached here: the
    /// machine's clock is the time, and it counts as synced.
    /// </summary>
    public static class NetTime
    {
        public static bool IsSync { get; private set; }

        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        public static void Sync()
        {
            IsSync = true;
        }
    }
}
