using System;

namespace Pelsara.MTF.General
{
    public static class MTFUtility
    {
        /// <summary>
        /// A countdown as text: "2d 03:04:05" with days, "03:04:05" without; negative spans read
        /// as zero.
        /// </summary>
        public static string TimeSpanToText(TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }

            string time = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            return timeSpan.Days > 0 ? timeSpan.Days + "d " + time : time;
        }
    }
}
