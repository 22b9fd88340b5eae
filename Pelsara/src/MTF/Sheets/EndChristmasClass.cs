/*
 * Lets a tweak panel set a nullable Christmas end time relative to the current UTC clock; each
 * public action passes a fixed offset to one private helper, which stores the result in the public
 * field.
 */
using Pelsara.Framework.TweakPanel;
using System;

namespace Pelsara.MTF.Sheets
{
    [TweakableClass("General")]
    public class EndChristmasClass
    {
        public DateTime? christmas2018EndDateTweak = null;

        private void EndChristmasIn(int days, int hours, int minutes, int seconds)
        {
            var timeSpan = new TimeSpan(days, hours, minutes, seconds);

            // UtcNow is used, so the stored time is in UTC; a negative offset, as in EndChristmas
            // (-1 day), puts the end one day in the past.
            christmas2018EndDateTweak = DateTime.UtcNow + timeSpan;
        }

        [TweakAction]
        public void EndChristmasIn1m()
        {
            EndChristmasIn(0, 0, 1, 0);
        }

        [TweakAction]
        public void SetToLastDayOfChristmas()
        {
            EndChristmasIn(1, 0, 0, 0);
        }

        [TweakAction]
        public void EndChristmas()
        {
            EndChristmasIn(-1, 0, 0, 0);
        }
    }
}
