using NodaTime;

namespace privaLia
{
    public static class DateUtils
    {
        /// <summary>
        /// Aktueller Zeitpunkt in Sekunden seit 1970 (UTC), wie ihn die Webservices als erstellt/bearbeitet senden.
        /// </summary>
        public static int InstantNow()
        {
            return (int)SystemClock.Instance.GetCurrentInstant().ToUnixTimeSeconds();
        }
    }
}
