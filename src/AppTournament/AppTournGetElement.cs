/*
 * Holds one tournament record that the mapper's writeUserValues copies onto a SoccerTable: player
 * names, RGB colours for each field and return ball, blacklight levels, game parameters and a
 * tournament status. The mapper applies names, colours and blacklight only when id is nonzero, and
 * swaps the A and B sides when switched is true. It starts or ends a tournament game when
 * tournStatus moves into or out of GAME. Equals and GetHashCode cover the same fields and leave
 * out id, firmwareId and both timestamps, so records that differ only there compare equal.
 * ToString prints every property.
 */
using System.Collections.Generic;
using System.Text;

namespace privaLia.AppTournament
{
    public class AppTournGetElement
    {
        /// <summary>
        /// Codes stored in tournStatus: OFF, ACTIVE and GAME take the implicit values 0, 1 and 2.
        /// The mapper casts them to int and compares with &lt;=, so their order matters, because
        /// OFF and ACTIVE both count as not in a game.
        /// </summary>
        public enum TOURN_STATUS
        {
            OFF,
            ACTIVE,
            GAME
        }

        /// <summary>
        /// When this is zero, the mapper copies no names, colours, blacklight or switched flag onto
        /// the table, and it neither starts nor ends a tournament; it is not part of Equals or
        /// GetHashCode.
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Not compared by Equals or hashed; only ToString shows it.
        /// </summary>
        public int firmwareId { get; set; }

        /// <summary>
        /// The mapper compares this value with the previous one its caller passes in: old 0 or 1 to
        /// new 2 starts a tournament game, old 2 to new 0 or 1 ends it, and any other change, such
        /// as 0 to 1, triggers neither.
        /// </summary>
        public int tournStatus { get; set; } // reservation of 0 = inactive, 1 = active but not in game
                                             // but will be set by cloud when the tournament game is started = 2

        public string tableName { get; set; } // to identify if the table was changed

        /// <summary>
        /// The mapper passes both names through StringConverter.SanitizeString; with switched set,
        /// playernameA goes to the table's B-side name and playernameB to the A side.
        /// </summary>
        public string playernameA { get; set; }
        public string playernameB { get; set; }
        /// <summary>
        /// Red, green and blue of field A, each cast to byte by the mapper and then converted to
        /// HSV; in the default unchecked context a value outside 0-255 keeps only its low 8 bits,
        /// so 300 becomes 44.
        /// </summary>
        public int colorAr { get; set; }
        public int colorAg { get; set; }
        public int colorAb { get; set; }
        public int colorBr { get; set; }
        public int colorBg { get; set; }
        public int colorBb { get; set; }
        /// <summary>
        /// The same RGB triple scheme for side A's return ball, written to colorReturnBoxA, or to
        /// colorReturnBoxB when switched is true.
        /// </summary>
        public int colorBallAr { get; set; }
        public int colorBallAg { get; set; }
        public int colorBallAb { get; set; }
        public int colorBallBr { get; set; }
        public int colorBallBg { get; set; }
        public int colorBallBb { get; set; }
        /// <summary>
        /// Cast straight to byte as a brightness, with no HSV step; when switched is set it goes to
        /// side B.
        /// </summary>
        public int blacklightA { get; set; }
        public int blacklightB { get; set; }
        /// <summary>
        /// When true, the mapper sends every A value to the table's B side and every B value to the
        /// A side, then stores the flag in the table settings.
        /// </summary>
        public bool switched { get; set; }
        public int gameId { get; set; }
        public int gameMaxGoals { get; set; }
        public int gameMaxTime { get; set; }
        public int goalsStartA { get; set; }
        public int goalsStartB { get; set; }
        public int goalsDiff { get; set; }

        public string gameName { get; set; }
        public string gameManual { get; set; }

        public string nextGameText { get; set; }

        /// <summary>
        /// Timestamps held as double and excluded from Equals and GetHashCode, so a record whose
        /// only change is a new timestamp still equals the old one.
        /// </summary>
        public double erstellt { get; set; }
        public double bearbeitet { get; set; }

        /// <summary>
        /// Compares 28 properties with ==, which is ordinal for strings and treats two nulls as
        /// equal, and returns false for null or any other type; id, firmwareId, erstellt and
        /// bearbeitet are skipped.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AppTournGetElement element &&
                   tournStatus == element.tournStatus &&
                   tableName == element.tableName &&
                   playernameA == element.playernameA &&
                   playernameB == element.playernameB &&
                   colorAr == element.colorAr &&
                   colorAg == element.colorAg &&
                   colorAb == element.colorAb &&
                   colorBr == element.colorBr &&
                   colorBg == element.colorBg &&
                   colorBb == element.colorBb &&
                   colorBallAr == element.colorBallAr &&
                   colorBallAg == element.colorBallAg &&
                   colorBallAb == element.colorBallAb &&
                   colorBallBr == element.colorBallBr &&
                   colorBallBg == element.colorBallBg &&
                   colorBallBb == element.colorBallBb &&
                   blacklightA == element.blacklightA &&
                   blacklightB == element.blacklightB &&
                   switched == element.switched &&
                   gameId == element.gameId &&
                   gameMaxGoals == element.gameMaxGoals &&
                   gameMaxTime == element.gameMaxTime &&
                   goalsStartA == element.goalsStartA &&
                   goalsStartB == element.goalsStartB &&
                   goalsDiff == element.goalsDiff &&
                   gameName == element.gameName &&
                   gameManual == element.gameManual &&
                   nextGameText == element.nextGameText;
        }

        /// <summary>
        /// Mixes the same 28 properties in the same order as Equals, so equal records get equal
        /// hashes; each step multiplies the running value by -1521134295 and adds the next hash,
        /// wrapping on int overflow, and a null string adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 21491607;
            // Any field hashed here must also be compared in Equals, otherwise two equal records
            // could get different hashes.
            hashCode = hashCode * -1521134295 + tournStatus.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(tableName);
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
            hashCode = hashCode * -1521134295 + gameId.GetHashCode();
            hashCode = hashCode * -1521134295 + gameMaxGoals.GetHashCode();
            hashCode = hashCode * -1521134295 + gameMaxTime.GetHashCode();
            hashCode = hashCode * -1521134295 + goalsStartA.GetHashCode();
            hashCode = hashCode * -1521134295 + goalsStartB.GetHashCode();
            hashCode = hashCode * -1521134295 + goalsDiff.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameManual);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(nextGameText);
            return hashCode;
        }

        /// <summary>
        /// Prints all 32 properties, including the four that Equals ignores, as label:value pairs
        /// inside AppTournGetElement[...]; a null string appends nothing, leaving for example
        /// "tableName:,".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("AppTournGetElement[");
            builder.Append("id:");
            builder.Append(id);
            builder.Append(", firmwareId:");
            builder.Append(firmwareId);
            builder.Append(", tournStatus:");
            builder.Append(tournStatus);
            builder.Append(", tableName:");
            builder.Append(tableName);

            // The label is spelled playerNameA, unlike the property playernameA.
            builder.Append(", playerNameA:");
            builder.Append(playernameA);
            builder.Append(", playerNameB:");
            builder.Append(playernameB);
            builder.Append(", colorAr:");
            builder.Append(colorAr);
            builder.Append(", colorAg:");
            builder.Append(colorAg);
            builder.Append(", colorAb:");
            builder.Append(colorAb);

            builder.Append(", colorBr:");
            builder.Append(colorBr);
            builder.Append(", colorBg:");
            builder.Append(colorBg);
            builder.Append(", colorBb:");
            builder.Append(colorBb);

            builder.Append(", colorBallAr:");
            builder.Append(colorBallAr);
            builder.Append(", colorBallAg:");
            builder.Append(colorBallAg);
            builder.Append(", colorBallAb:");
            builder.Append(colorBallAb);

            builder.Append(", colorBallBr:");
            builder.Append(colorBallBr);
            builder.Append(", colorBallBg:");
            builder.Append(colorBallBg);
            builder.Append(", colorBallBb:");
            builder.Append(colorBallBb);

            builder.Append(", blacklightA:");
            builder.Append(blacklightA);
            builder.Append(", blacklightB:");
            builder.Append(blacklightB);

            builder.Append(", switched:");
            builder.Append(switched);

            builder.Append(", gameId:");
            builder.Append(gameId);
            builder.Append(", gameMaxGoals:");
            builder.Append(gameMaxGoals);
            builder.Append(", gameMaxTime:");
            builder.Append(gameMaxTime);
            builder.Append(", goalsStartA:");
            builder.Append(goalsStartA);
            builder.Append(", goalsStartB:");
            builder.Append(goalsStartB);
            builder.Append(", goalsDiff:");
            builder.Append(goalsDiff);

            builder.Append(", gameName:");
            builder.Append(gameName);
            builder.Append(", gameManual:");
            builder.Append(gameManual);

            builder.Append(", nextGameText:");
            builder.Append(nextGameText);

            builder.Append(", erstellt:");
            // The double values are formatted with the current culture, so the decimal separator
            // can vary between machines.
            builder.Append(erstellt);
            builder.Append(", bearbeitet:");
            builder.Append(bearbeitet);
            
            builder.Append("]");
            return builder.ToString();
        }
    }
}
