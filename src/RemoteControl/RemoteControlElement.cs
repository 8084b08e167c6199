/*
 * Carries one table's remote-control state as a flat set of properties: identifiers, table name,
 * two player names, separate red, green and blue integers for two fields and two return boxes, two
 * blacklight values, a switched flag, two timestamps and a password. Equality and hashing look
 * only at the player names, colors, blacklights, password and switched flag. Two elements for
 * different tables, or created at different times, therefore compare equal when those values
 * match.
 */
using System;
using System.Collections.Generic;

namespace privaLia.RemoteControl
{
    public class RemoteControlElement
    {
        public int id {get;set;}
        public int firmwareId {get;set;}
        public String tableName {get;set;}
        public String playernameA {get;set;}
        public String playernameB {get;set;}
        public int colorAr {get;set;}
        public int colorAg {get;set;}
        public int colorAb {get;set;}
        public int colorBr {get;set;}
        public int colorBg {get;set;}
        public int colorBb {get;set;}
        public int colorBallAr {get;set;}
        public int colorBallAg {get;set;}
        public int colorBallAb {get;set;}
        public int colorBallBr {get;set;}
        public int colorBallBg {get;set;}
        public int colorBallBb {get;set;}
        public int blacklightA {get;set;}
        public int blacklightB {get;set;}
        /// <summary>
        /// When true, every A/B pair in this element is swapped relative to the table's own A and B
        /// settings, as the mapper fills and reads them.
        /// </summary>
        public Boolean switched {get;set;}
        /// <summary>
        /// erstellt and bearbeitet hold the value DateUtils.InstantNow returns, stored as a double.
        /// </summary>
        public double erstellt {get;set;}
        public double bearbeitet {get;set;}
        public String password {get;set;}

        /// <summary>
        /// Leaves out id, firmwareId, tableName, erstellt and bearbeitet. Strings compare by value
        /// with ==, and a null argument or one of another type is simply unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            RemoteControlElement element = obj as RemoteControlElement;

            if (element == null)
            {
                return false;
            }
            return playernameA == element.playernameA && playernameB == element.playernameB
                && colorAr == element.colorAr && colorAg == element.colorAg && colorAb == element.colorAb
                && colorBr == element.colorBr && colorBg == element.colorBg && colorBb == element.colorBb
                && colorBallAr == element.colorBallAr && colorBallAg == element.colorBallAg && colorBallAb == element.colorBallAb
                && colorBallBr == element.colorBallBr && colorBallBg == element.colorBallBg && colorBallBb == element.colorBallBb
                && blacklightA == element.blacklightA && blacklightB == element.blacklightB
                && password == element.password && switched == element.switched;
        }

        /// <summary>
        /// Mixes exactly the fields that Equals compares, so elements that are equal by Equals get
        /// the same hash; in the default unchecked context the multiplications wrap on overflow
        /// instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 21491607;
            // EqualityComparer<string>.Default returns 0 for a null string, so an unset name or
            // password does not throw here.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameA);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameB);
            hashCode = hashCode * -1521134295 + colorAr.GetHashCode();
            hashCode = hashCode * -1521134295 + colorAg.GetHashCode();
            hashCode = hashCode * -1521134295 + colorAb.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBr.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBg.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBb.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallAr.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallAg.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallAb.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallBr.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallBg.GetHashCode();
            hashCode = hashCode * -1521134295 + colorBallBb.GetHashCode();
            hashCode = hashCode * -1521134295 + blacklightA.GetHashCode();
            hashCode = hashCode * -1521134295 + blacklightB.GetHashCode();
            hashCode = hashCode * -1521134295 + switched.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(password);
            return hashCode;
        }
    }
}
