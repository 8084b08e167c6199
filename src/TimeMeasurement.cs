/*
 * Holds a description and the start and end times the caller sets, and logs their difference in
 * milliseconds at info level.
 */
using log4net;
using System;

namespace privaLia
{
    public static class TimeMeasurement
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(TimeMeasurement));

        public class TimeMeasurementObject
        {
            public string description;
            public DateTime startTime;
            public DateTime endTime;

            public TimeMeasurementObject(string description)
            {
                this.description = description;
            }

            public void SaveToLog()
            {
                log.Info(description + ": " + (endTime - startTime).TotalMilliseconds + " ms");
            }
        }
    }
}
