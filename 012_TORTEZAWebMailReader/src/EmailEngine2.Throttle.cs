using System;
using System.Diagnostics;
using System.Threading;
using ICloudReader = TORTEZA.Reader.Reader2.ICloudReader;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// Bandwidth throttling of the reader's IMAP replies: while the time of day lies in one of the
    /// host's time slots, a reply is read no faster than that slot's kbps; outside them at full speed.
    /// </summary>
    internal partial class EmailEngine2
    {
        #region Throttle :: WebMail

        /// <summary>The host's time slots (only their times of day count); null for none.</summary>
        public ICloudReader.ThrottleOptions[] m_ThrottleValueList;

        /// <summary>
        /// The kbps of the slot that the time of day lies in (from its start up to its end), 0
        /// outside every slot.
        /// </summary>
        private long GetThrottleKbps()
        {
            TimeSpan tsNow = DateTime.Now.TimeOfDay;
            if (m_ThrottleValueList != null)
                foreach (ICloudReader.ThrottleOptions objSlot in m_ThrottleValueList)
                    if (objSlot != null && objSlot.Throttlingkbps > 0 && objSlot.StartTime.TimeOfDay <= tsNow && tsNow < objSlot.EndTime.TimeOfDay)
                        return objSlot.Throttlingkbps;
            return 0;
        }

        /// <summary>
        /// Called after each read of a reply: waits until the p_lBytes read since p_objWatch started
        /// have taken as long as the slot's rate gives them (1 kbps is 1 bit a millisecond). Leaving
        /// the slot or a logout ends the wait.
        /// </summary>
        private void ThrottleRead(Stopwatch p_objWatch, long p_lBytes)
        {
            long lKbps;
            while ((lKbps = GetThrottleKbps()) > 0 && p_objWatch.ElapsedMilliseconds < p_lBytes * 8 / lKbps
                && !(eve_CheckLogout != null && eve_CheckLogout()))
                Thread.Sleep(50);
        }

        #endregion
    }
}
