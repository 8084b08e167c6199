/*
 * Carries one match snapshot that the mapper's fillUserElement builds from a SoccerTable: table
 * and game identifiers, names and descriptions, both players' names, scores, matches won, colours
 * as hex strings and random symbols. When the table is switched, the mapper stores the table's
 * B-side values in the A properties and the A-side values in the B properties. Equals and
 * GetHashCode ignore id, gameTime and both timestamps, so snapshots that differ only there compare
 * equal, and ToString omits the same four properties.
 */
using privaLia.Settings;
using System.Collections.Generic;
using System.Text;

namespace privaLia.AppTournament
{
    public class AppTournPostElement
    {
        /// <summary>
        /// fillUserElement never sets this, so a freshly built element keeps 0; it is not part of
        /// equality or ToString.
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Filled from the table's kickerNo.
        /// </summary>
        public int firmwareId { get; set; }

        public string tableName { get; set; }

        public int gameId { get; set; }

        public string gameName { get; set; }

        public int subgameId { get; set; }

        public string subgameName { get; set; }

        public string playernameA { get; set; }

        public string playernameB { get; set; }

        /// <summary>
        /// Copied unchanged from the table's gameValues.gameStatus; it is part of equality, so a
        /// status change alone makes two snapshots unequal.
        /// </summary>
        public int gameStatus { get; set; } // 0 = new, -1 = half time, ->2 = (finished 1 -> 2),
                                            // 3 = cancelled / draw
                                            // 4 = aborted

        public int gameTime { get; set; } // in seconds

        public string gameDescription { get; set; }

        public string subgameDescription { get; set; }

        /// <summary>
        /// Filled from the table's winGoals.
        /// </summary>
        public int gameMaxGoals { get; set; }

        /// <summary>
        /// Converted with Convert.ToInt32 from the table's score; when switched is set it holds the
        /// table's side-B score.
        /// </summary>
        public int scoreA { get; set; }

        public int scoreB { get; set; }

        /// <summary>
        /// A hex string made by HexToColorConverter from the field colour's RGB value, unlike the
        /// separate R, G and B integers of the get element; when switched is set it comes from
        /// field B.
        /// </summary>
        public string colorA { get; set; }

        public string colorB { get; set; }

        /// <summary>
        /// Filled from playerAMatches, or from playerBMatches when switched is set.
        /// </summary>
        public int matchesA { get; set; }

        public int matchesB { get; set; }

        /// <summary>
        /// Filled from randomTextA, or from randomTextB when switched is set.
        /// </summary>
        public int randomSymbolA { get; set; }

        public int randomSymbolB { get; set; }

        public bool switched { get; set; } // used to identify if the source field is the same with switched players (playerA = field A or B)
                                           // because with switched players the playerA might be the player playing on field B.

        public double erstellt { get; set; }
        /// <summary>
        /// fillUserElement sets both timestamps from two separate DateUtils.InstantNow calls;
        /// neither is compared, hashed or printed.
        /// </summary>
        public double bearbeitet { get; set; }

        /// <summary>
        /// Compares 21 properties with ==, ordinal for strings with two nulls equal; id, gameTime,
        /// erstellt and bearbeitet are skipped, so a snapshot whose only change is elapsed game
        /// time equals the previous one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AppTournPostElement element &&
                   firmwareId == element.firmwareId &&
                   tableName == element.tableName &&
                   gameId == element.gameId &&
                   gameName == element.gameName &&
                   subgameId == element.subgameId &&
                   subgameName == element.subgameName &&
                   playernameA == element.playernameA &&
                   playernameB == element.playernameB &&
                   gameStatus == element.gameStatus &&
                   gameDescription == element.gameDescription &&
                   subgameDescription == element.subgameDescription &&
                   gameMaxGoals == element.gameMaxGoals &&
                   scoreA == element.scoreA &&
                   scoreB == element.scoreB &&
                   colorA == element.colorA &&
                   colorB == element.colorB &&
                   matchesA == element.matchesA &&
                   matchesB == element.matchesB &&
                   randomSymbolA == element.randomSymbolA &&
                   randomSymbolB == element.randomSymbolB &&
                   switched == element.switched;
        }

        /// <summary>
        /// Mixes the same 21 properties in Equals order, starting from seed 570381663, and
        /// multiplies by -1521134295 at each step with int wraparound; a null string adds 0. A
        /// field hashed here but missing from Equals would let equal snapshots hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 570381663;
            hashCode = hashCode * -1521134295 + firmwareId.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(tableName);
            hashCode = hashCode * -1521134295 + gameId.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameName);
            hashCode = hashCode * -1521134295 + subgameId.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(subgameName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameA);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameB);
            hashCode = hashCode * -1521134295 + gameStatus.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameDescription);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(subgameDescription);
            hashCode = hashCode * -1521134295 + gameMaxGoals.GetHashCode();
            hashCode = hashCode * -1521134295 + scoreA.GetHashCode();
            hashCode = hashCode * -1521134295 + scoreB.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(colorA);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(colorB);
            hashCode = hashCode * -1521134295 + matchesA.GetHashCode();
            hashCode = hashCode * -1521134295 + matchesB.GetHashCode();
            hashCode = hashCode * -1521134295 + randomSymbolA.GetHashCode();
            hashCode = hashCode * -1521134295 + randomSymbolB.GetHashCode();
            hashCode = hashCode * -1521134295 + switched.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Prints the 21 compared properties with capitalised labels, under the prefix LiveMatch[
        /// instead of the class name; null strings append as empty text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("LiveMatch[");
            builder.Append("FirmwareId:");
            builder.Append(firmwareId);

            builder.Append(", TableName:");
            builder.Append(tableName);

            builder.Append(", GameID:");
            builder.Append(gameId);
            builder.Append(", GameName:");
            builder.Append(gameName);

            builder.Append(", SubGameID:");
            builder.Append(subgameId);
            builder.Append(", SubgameName:");
            builder.Append(subgameName);

            builder.Append(", PlayernameA:");
            builder.Append(playernameA);
            builder.Append(", PlayernameB:");
            builder.Append(playernameB);

            builder.Append(", GameStatus:");
            builder.Append(gameStatus);
            builder.Append(", GameDescription:");
            builder.Append(gameDescription);
            builder.Append(", SubgameDescription:");
            builder.Append(subgameDescription);
            builder.Append(", GameMaxGoals:");
            builder.Append(gameMaxGoals);

            builder.Append(", ScoreA:");
            builder.Append(scoreA);
            builder.Append(", ScoreB:");
            builder.Append(scoreB);

            builder.Append(", ColorA:");
            builder.Append(colorA);
            builder.Append(", ColorB:");
            builder.Append(colorB);

            builder.Append(", MatchesA:");
            builder.Append(matchesA);
            builder.Append(", MatchesB:");
            builder.Append(matchesB);

            builder.Append(", RandomSymbolA:");
            builder.Append(randomSymbolA);
            builder.Append(", RandomSymbolB:");
            builder.Append(randomSymbolB);

            builder.Append(", Switched:");
            builder.Append(switched);

            builder.Append("]");
            return builder.ToString();
        }
    }
}
