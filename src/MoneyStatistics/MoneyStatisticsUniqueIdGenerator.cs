/*
 * Creates 10-character ids from lowercase letters and digits using one shared Random, locked
 * because Random is not thread-safe.
 */
using System;
using System.Linq;

namespace privaLia.MoneyStatistics
{
    public class MoneyStatisticsUniqueIdGenerator
    {

        private static readonly string idChars = "abcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly Random random = new Random();

        public static string createUniqueId()
        {
            lock (random)
            {
                return new string(Enumerable.Range(0, 10).Select(value => idChars[random.Next(idChars.Length)]).ToArray());
            }
        }
    }
}
