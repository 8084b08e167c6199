/*
 * Random draws on a per-instance System.Random. It offers a 1-in-n chance, an inclusive integer
 * range, and a percent check against a stored draw that is refreshed only on request.
 */
using System;
using System.Security.Cryptography;

namespace privaLia.Utils
{
    public class RandomHelper
    {
        private int _savedRnd = 0;
        private Random _rnd = new Random();


        public RandomHelper() { }

        public Boolean RandomChance(int possibilitiesCount)
        {
            if (possibilitiesCount == 0)
                return false;
            // True with probability 1/possibilitiesCount; 0 returns false.
            return _rnd.Next(0, possibilitiesCount).Equals(0);
        }


        /// <summary>
        /// 100 and 0 return at once. Otherwise the stored draw is compared with percent: 42 gives
        /// true for 50 and false for 40. Before any draw the stored value is 0, so any percent from
        /// 1 to 99 gives true.
        /// </summary>
        public bool RandomChanceInPercent(int percent, bool triggerNewRandom)
        {
            if (percent == 100) return true;
            else if (percent == 0) return false;
            else
            {
                if (triggerNewRandom)
                    _savedRnd = _rnd.Next(0, 100);
                return _savedRnd < percent;
            }
        }

        public void NewRandomNo()
        {
            _savedRnd = _rnd.Next(0, 100);
        }

        private int RandomNumber(int maxNumberIncluded)
        {
            // Returns 0 up to maxNumberIncluded - 1.
            return _rnd.Next(0, maxNumberIncluded);
        }

        public int RandomNumberBetween(int minNumberIncluded, int maxNumberIncluded)
        {
            if (minNumberIncluded >= maxNumberIncluded)
                return minNumberIncluded;
            // The +1 makes the upper bound inclusive, so 1..6 calls Next(1, 7).
            return _rnd.Next(minNumberIncluded, maxNumberIncluded + 1);
        }
    }
}
