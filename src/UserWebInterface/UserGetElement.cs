/*
 * A data carrier for values received from the user web interface: two player names, RGB channels
 * for the A and B field colors and the A and B ball colors, two blacklight levels and the switched
 * flag. Equality and hashing depend only on these settings. They ignore the record id, firmwareId
 * and both timestamps, so two snapshots of the same settings compare equal.
 */
using System;
using System.Collections.Generic;

namespace privaLia.UserWebInterface
{
    public class UserGetElement
    {
        public Int32 id { get; set; }
        public int firmwareId { get; set; }
        public string playernameA { get; set; }
        public string playernameB { get; set; }
        /// <summary>
        /// These are int channels that the mapper casts to Byte. In the default unchecked context
        /// only the low 8 bits survive, so 300 becomes 44 and 256 becomes 0.
        /// </summary>
        public int colorAr { get; set; }
        public int colorAg { get; set; }
        public int colorAb { get; set; }
        public int colorBr { get; set; }
        public int colorBg { get; set; }
        public int colorBb { get; set; }
        public int colorBallAr { get; set; }
        public int colorBallAg { get; set; }
        public int colorBallAb { get; set; }
        public int colorBallBr { get; set; }
        public int colorBallBg { get; set; }
        public int colorBallBb { get; set; }
        public int blacklightA { get; set; }
        public int blacklightB { get; set; }
        public Boolean switched { get; set; }

        /// <summary>
        /// The timestamps are kept as doubles and take no part in Equals or GetHashCode.
        /// </summary>
        public double erstellt { get; set; }
        public double bearbeitet { get; set; }

        /// <summary>
        /// This compares seventeen fields: both names, all twelve color channels, both blacklight
        /// levels and switched. String == compares by value, and two null names count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The pattern match returns false for null or for any other type, and binds other for
            // the comparisons below.
            if (!(obj is UserGetElement other)) return false;

            return playernameA == other.playernameA
                && playernameB == other.playernameB
                && colorAr == other.colorAr
                && colorAg == other.colorAg
                && colorAb == other.colorAb
                && colorBr == other.colorBr
                && colorBg == other.colorBg
                && colorBb == other.colorBb
                && colorBallAr == other.colorBallAr
                && colorBallAg == other.colorBallAg
                && colorBallAb == other.colorBallAb
                && colorBallBr == other.colorBallBr
                && colorBallBg == other.colorBallBg
                && colorBallBb == other.colorBallBb
                && blacklightA == other.blacklightA
                && blacklightB == other.blacklightB
                && switched == other.switched;
        }

        /// <summary>
        /// This hashes exactly the fields Equals compares, so equal objects get equal hashes. A
        /// null name adds 0. unchecked lets the multiply-add wrap around instead of throwing on
        /// overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 21491607;
                hash = hash * -1521134295 + (playernameA != null ? EqualityComparer<string>.Default.GetHashCode(playernameA) : 0);
                hash = hash * -1521134295 + (playernameB != null ? EqualityComparer<string>.Default.GetHashCode(playernameB) : 0);
                hash = hash * -1521134295 + colorAr.GetHashCode();
                hash = hash * -1521134295 + colorAg.GetHashCode();
                hash = hash * -1521134295 + colorAb.GetHashCode();
                hash = hash * -1521134295 + colorBr.GetHashCode();
                hash = hash * -1521134295 + colorBg.GetHashCode();
                hash = hash * -1521134295 + colorBb.GetHashCode();
                hash = hash * -1521134295 + colorBallAr.GetHashCode();
                hash = hash * -1521134295 + colorBallAg.GetHashCode();
                hash = hash * -1521134295 + colorBallAb.GetHashCode();
                hash = hash * -1521134295 + colorBallBr.GetHashCode();
                hash = hash * -1521134295 + colorBallBg.GetHashCode();
                hash = hash * -1521134295 + colorBallBb.GetHashCode();
                hash = hash * -1521134295 + blacklightA.GetHashCode();
                hash = hash * -1521134295 + blacklightB.GetHashCode();
                hash = hash * -1521134295 + switched.GetHashCode();
                return hash;
            }
        }

    }
}
