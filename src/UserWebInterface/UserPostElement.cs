/*
 * A snapshot of one table's live match state that is sent to the user web interface. It covers
 * game and subgame identity, names, score, colors, matches, random symbols and the switched flag.
 * The mapper fills it already in display order. Equals and GetHashCode cover twenty-one fields and
 * leave out id, gameTime and both timestamps. ToString gives a one-line text of the same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace privaLia.UserWebInterface
{
    public class UserPostElement
    {
        /// <summary>
        /// Not compared or hashed, just like gameTime, erstellt and bearbeitet.
        /// </summary>
        public int id { get; set; }
        public int firmwareId { get; set; }
        /// <summary>
        /// The table's display name, taken from kickerNameString by the mapper. firmwareId comes
        /// from kickerNo.
        /// </summary>
        public String tableName { get; set; }

        //Game
        public int gameId { get; set; }
        public String gameName { get; set; }

        //Subgame
        public int subgameId { get; set; }
        public String subgameName { get; set; }

        //PlayerNames
        public String playernameA { get; set; }
        public String playernameB { get; set; }

        //gameStatus
        public int gameStatus { get; set; }

        //GameTime
        public int gameTime { get; set; }

        //Description
        public String gameDescription { get; set; }
        public String subgameDescription { get; set; }

        //MaxGoals
        public int gameMaxGoals { get; set; }

        //Score
        public int scoreA { get; set; }
        /// <summary>
        /// When switched is true, the mapper has already put side B's score into scoreA and side
        /// A's into scoreB. The same crossing applies to names, matches, colors and symbols.
        /// </summary>
        public int scoreB { get; set; }

        //Colors
        public String colorA { get; set; }
        /// <summary>
        /// Hex strings produced by HexToColorConverter from the field colors' RGB values, not raw
        /// channels.
        /// </summary>
        public String colorB { get; set; }

        //Matches
        public int matchesA { get; set; }
        public int matchesB { get; set; }

        //RandomSymbol
        public int randomSymbolA { get; set; }
        public int randomSymbolB { get; set; }

        /// <summary>
        /// Copied from the table setting. It records whether the A and B fields were crossed when
        /// the element was filled.
        /// </summary>
        public Boolean switched { get; set; }

        /// <summary>
        /// Left out of Equals, so the same state re-sent with fresh timestamps still equals the
        /// earlier snapshot.
        /// </summary>
        public double erstellt { get; set; }
        public double bearbeitet { get; set; }

        /// <summary>
        /// Field-by-field value equality over twenty-one fields; id, gameTime, erstellt and
        /// bearbeitet are not compared. Strings use ==, which compares content, and two nulls count
        /// as equal.
        /// </summary>
        public override Boolean Equals(object obj)
        {
            
            // null and other types return false at once, and other is bound for the comparisons.
            if (!(obj is UserPostElement other)) return false;

            return firmwareId == other.firmwareId
                && tableName == other.tableName
                && gameId == other.gameId
                && gameName == other.gameName
                && subgameId == other.subgameId
                && subgameName == other.subgameName
                && playernameA == other.playernameA
                && playernameB == other.playernameB
                && gameStatus == other.gameStatus
                && gameDescription == other.gameDescription
                && subgameDescription == other.subgameDescription
                && gameMaxGoals == other.gameMaxGoals
                && scoreA == other.scoreA
                && scoreB == other.scoreB
                && colorA == other.colorA
                && colorB == other.colorB
                && matchesA == other.matchesA
                && matchesB == other.matchesB
                && randomSymbolA == other.randomSymbolA
                && randomSymbolB == other.randomSymbolB
                && switched == other.switched;
        }

        /// <summary>
        /// This combines the same twenty-one fields in the same order as Equals, so equal elements
        /// hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by -1521134295 wrap around silently instead of
            // raising an overflow exception.
            unchecked
            {
                int hash = 570381663;
                hash = hash * -1521134295 + firmwareId.GetHashCode();
                // EqualityComparer<string>.Default gives 0 for a null string, so an unset name or
                // description does not throw here.
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(tableName);
                hash = hash * -1521134295 + gameId.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameName);
                hash = hash * -1521134295 + subgameId.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(subgameName);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameA);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(playernameB);
                hash = hash * -1521134295 + gameStatus.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(gameDescription);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(subgameDescription);
                hash = hash * -1521134295 + gameMaxGoals.GetHashCode();
                hash = hash * -1521134295 + scoreA.GetHashCode();
                hash = hash * -1521134295 + scoreB.GetHashCode();
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(colorA);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(colorB);
                hash = hash * -1521134295 + matchesA.GetHashCode();
                hash = hash * -1521134295 + matchesB.GetHashCode();
                hash = hash * -1521134295 + randomSymbolA.GetHashCode();
                hash = hash * -1521134295 + randomSymbolB.GetHashCode();
                hash = hash * -1521134295 + switched.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Builds text of the form "LiveMatch[FirmwareId:3, TableName:..., Switched:False]" from
        /// the same fields Equals uses. A null string appends nothing, and the bool prints as True
        /// or False.
        /// </summary>
        public override String ToString()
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
