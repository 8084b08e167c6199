using System;
using System.Linq;

namespace privaLia.IncomeReport
{
    /// <summary>
    /// Fields of an income report key. GenerateKey writes kickerID through gamesSinceReset in
    /// declaration order, joined by '#'. checkNumber holds the trailing check part of a read key.
    /// </summary>
    public class IncomeReportElement
    {
        /// <summary>
        /// Id of the machine
        /// </summary>
        public int kickerID { get; set; }

        /// <summary>
        /// Firmware id of the machine
        /// </summary>
        public String firmwareId { get; set; }

        /// <summary>
        /// timestamp to check the key validity
        /// </summary>
        public DateTime dateTime { get; set; }

        /// <summary>
        /// money from cash games
        /// </summary>
        public int moneyCash { get; set; }

        /// <summary>
        /// money from cashless games
        /// </summary>
        public int moneyCashless { get; set; }

        /// <summary>
        /// credit from cash games
        /// </summary>
        public int moneyCreditCash { get; set; }
        
        /// <summary>
        /// Credit from cashless games
        /// </summary>
        public int moneyCreditCashless { get; set; }

        /// <summary>
        /// Games played since software setup
        /// </summary>
        public int gamesTotal { get; set; }

        /// <summary>
        /// Amount of games since last setup mode reset
        /// </summary>
        public int gamesSinceReset { get; set; }

        /// <summary>
        /// Checknumber for the generated key
        /// </summary>
        public String checkNumber { get; set; }

        /// <summary>
        /// Not filled in by ReadKey or used by GenerateKey.
        /// </summary>
        public String key { get; set; }
    }
}
