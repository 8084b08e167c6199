/*
 * Holds one snapshot of a table's match state as plain settable properties.
 * LiveMatchSoccerTableMapper.getLiveMatch fills it from a SoccerTable, and updateSoccerTable reads
 * it back into one. Equals, GetHashCode and ToString each cover the same set of properties: every
 * property except id, gameTime, erstellt and bearbeitet. As a result, two snapshots taken from an
 * unchanged table compare equal, even though getLiveMatch stamps fresh erstellt and bearbeitet
 * values on every call. A new property has to be added to all three members together, because
 * identical lists in Equals and GetHashCode are what make equal objects hash alike.
 */
using privaLia.Converter;
using System.Collections.Generic;
using System.Text;

namespace privaLia.LiveMatch {
    /// <summary>
    /// The A and B properties hold values after the switched setting has been applied. When
    /// switched is true, the mapper stores the table's B side in the A properties and the table's A
    /// side in the B properties.
    /// </summary>
    public class LiveMatchElement {
        /// <summary>
        /// Left out of Equals, GetHashCode and ToString, and getLiveMatch leaves it at 0. Two
        /// objects that differ only here therefore compare equal.
        /// </summary>
        public int id { get; set; }
        public int firmwareId { get; set; }
        public string tableName { get; set; }
        public int gameId { get; set; }
        public string gameName { get; set; }
        public int subgameId { get; set; }
        public string subgameName { get; set; }
        public string playernameA { get; set; }
        public string playernameB { get; set; }
        public int gameStatus { get; set; }
        /// <summary>
        /// Never set by getLiveMatch, and left out of Equals, GetHashCode and ToString.
        /// </summary>
        public int gameTime { get; set; }
        public string gameDescription { get; set; }
        public string subgameDescription { get; set; }
        public int gameMaxGoals { get; set; }
        public int scoreA { get; set; }
        public int scoreB { get; set; }
        public string colorA { get; set; }
        public string colorB { get; set; }
        public int matchesA { get; set; }
        public int matchesB { get; set; }
        public int randomSymbolA { get; set; }
        public int randomSymbolB { get; set; }
        /// <summary>
        /// True means the A and B properties carry the table's B and A sides. updateSoccerTable
        /// swaps them back when writing to a table.
        /// </summary>
        public bool switched { get; set; }
        public string info { get; set; }
        public int credit { get; set; }
        public int gamePrice { get; set; }
        public string currencyCode { get; set; }
        /// <summary>
        /// Compared with double ==, so a NaN factor makes an object unequal even to itself.
        /// updateSoccerTable does not write this value back; the factor there comes from the
        /// currency looked up by currencyCode.
        /// </summary>
        public double currencyFactor { get; set; }
        /// <summary>
        /// getLiveMatch sets it from DateUtils.InstantNow(). It is left out of Equals and
        /// GetHashCode, so a new value does not make otherwise identical snapshots differ.
        /// </summary>
        public double erstellt { get; set; }
        /// <summary>
        /// Set the same way as erstellt and likewise ignored by equality and hashing.
        /// </summary>
        public double bearbeitet { get; set; }

        /// <summary>
        /// The type pattern returns false for null and for any other type. String properties use
        /// ==, which compares ordinal content and treats two nulls as equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is LiveMatchElement compareObj) {
                return firmwareId == compareObj.firmwareId
                    && tableName == compareObj.tableName
                    && gameId == compareObj.gameId
                    && gameName == compareObj.gameName
                    && subgameId == compareObj.subgameId
                    && subgameName == compareObj.subgameName
                    && playernameA == compareObj.playernameA
                    && playernameB == compareObj.playernameB
                    && gameStatus == compareObj.gameStatus
                    && gameDescription == compareObj.gameDescription
                    && subgameDescription == compareObj.subgameDescription
                    && gameMaxGoals == compareObj.gameMaxGoals
                    && scoreA == compareObj.scoreA
                    && scoreB == compareObj.scoreB
                    && colorA == compareObj.colorA
                    && colorB == compareObj.colorB
                    && matchesA == compareObj.matchesA
                    && matchesB == compareObj.matchesB
                    && randomSymbolA == compareObj.randomSymbolA
                    && randomSymbolB == compareObj.randomSymbolB
                    && switched == compareObj.switched
                    && info == compareObj.info
                    && credit == compareObj.credit
                    && gamePrice == compareObj.gamePrice
                    && currencyCode == compareObj.currencyCode
                    && currencyFactor == compareObj.currencyFactor;
            }
            return false;
        }

        /// <summary>
        /// Folds in each compared property in Equals order. It starts from a fixed seed, then for
        /// each property multiplies the running value by a fixed constant and adds that property's
        /// hash. In C#'s default unchecked context, overflow wraps around instead of throwing.
        /// EqualityComparer&lt;string&gt;.Default hashes a null string to 0, which matches Equals
        /// treating two nulls as equal.
        /// </summary>
        public override int GetHashCode() {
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
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(info);
            hashCode = hashCode * -1521134295 + credit.GetHashCode();
            hashCode = hashCode * -1521134295 + gamePrice.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(currencyCode);
            hashCode = hashCode * -1521134295 + currencyFactor.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Lists the compared properties in Equals order. A null string appends nothing, so
        /// firmwareId 4 with a null tableName starts "LiveMatch[FirmwareId:4, TableName:, GameID:".
        /// Bools print as True or False.
        /// </summary>
        public override string ToString() {
            StringBuilder buildString = new StringBuilder("LiveMatch[");
            buildString.Append("FirmwareId:");
            buildString.Append(firmwareId);
            buildString.Append(", TableName:");
            buildString.Append(tableName);
            buildString.Append(", GameID:");
            buildString.Append(gameId);
            buildString.Append(", GameName:");
            buildString.Append(gameName);
            buildString.Append(", SubGameID:");
            buildString.Append(subgameId);
            buildString.Append(", SubgameName:");
            buildString.Append(subgameName);
            buildString.Append(", PlayernameA:");
            buildString.Append(playernameA);
            buildString.Append(", PlayernameB:");
            buildString.Append(playernameB);
            buildString.Append(", GameStatus:");
            buildString.Append(gameStatus);
            buildString.Append(", GameDescription:");
            buildString.Append(gameDescription);
            buildString.Append(", SubgameDescription:");
            buildString.Append(subgameDescription);
            buildString.Append(", GameMaxGoals:");
            buildString.Append(gameMaxGoals);
            buildString.Append(", ScoreA:");
            buildString.Append(scoreA);
            buildString.Append(", ScoreB:");
            buildString.Append(scoreB);
            buildString.Append(", ColorA:");
            buildString.Append(colorA);
            buildString.Append(", ColorB:");
            buildString.Append(colorB);
            buildString.Append(", MatchesA:");
            buildString.Append(matchesA);
            buildString.Append(", MatchesB:");
            buildString.Append(matchesB);
            buildString.Append(", RandomSymbolA:");
            buildString.Append(randomSymbolA);
            buildString.Append(", RandomSymbolB:");
            buildString.Append(randomSymbolB);
            buildString.Append(", Switched:");
            buildString.Append(switched);
            buildString.Append(", Info:");
            buildString.Append(info);
            buildString.Append(", Credit:");
            buildString.Append(credit);
            buildString.Append(", GamePrice:");
            buildString.Append(gamePrice);
            buildString.Append(", CurrencyCode:");
            buildString.Append(currencyCode);
            buildString.Append(", CurrencyFactor:");
            buildString.Append(currencyFactor);
            buildString.Append("]");
            return buildString.ToString();
        }
    }
}
