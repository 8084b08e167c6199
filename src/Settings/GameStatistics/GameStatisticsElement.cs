/*
 * Holds one game's record for a table: player names, scores, mode, duration, start time and money
 * counters. Only tableId is set on construction; every other value is filled through setters.
 * GetString passes the record to GameStatisticsInfoString.createInfoString, which substitutes
 * these values into a template, and GameStatisticsList collects such records.
 */
using System;

namespace privaLia.Settings.GameStatistics
{
    public class GameStatisticsElement
    {
        public int tableId
        {
            get { return _tableId; }
            set { _tableId = value; }
        }
        private int _tableId;
        public string modus
        {
            get { return _modus; }
            set { _modus = value; }
        }
        private string _modus;

        public string playerNameA
        {
            get { return _playerNameA; }
            set { _playerNameA = value; }
        }
        private string _playerNameA;

        public string playerNameB
        {
            get { return _playerNameB; }
            set { _playerNameB = value; }
        }
        private string _playerNameB;

        public int scoreA
        {
            get { return _scoreA; }
            set { _scoreA = value; }
        }
        private int _scoreA;

        public int scoreB
        {
            get { return _scoreB; }
            set { _scoreB = value; }
        }
        private int _scoreB;

        public TimeSpan gameTime
        {
            get { return _gameTime; }
            set { _gameTime = value; }
        }
        private TimeSpan _gameTime;

        public DateTime gameStart
        {
            get { return _gameStart; }
            set { _gameStart = value; }
        }
        private DateTime _gameStart;

        /// <summary>
        /// Math.Round uses round-half-to-even by default, so 90 s (1.5 min) gives 2, 150 s (2.5
        /// min) also gives 2 and 210 s (3.5 min) gives 4.
        /// </summary>
        public int gameTimeInMin
        {
            get
            {
                return Convert.ToInt32(Math.Round(gameTime.TotalMinutes));
            }
        }
        /// <summary>
        /// Rounded the same way; Convert.ToInt32 throws OverflowException if the rounded seconds
        /// exceed the int range.
        /// </summary>
        public int gameTimeInSec
        {
            get
            {
                return Convert.ToInt32(Math.Round(gameTime.TotalSeconds));
            }
        }

        public int price
        {
            get { return _price; }
            set { _price = value; }
        }
        private int _price;
        public int moneyCurCash
        {
            get { return _moneyCurCash; }
            set { _moneyCurCash = value; }
        }
        private int _moneyCurCash;
        public int moneyCurCashless
        {
            get { return _moneyCurCashless; }
            set { _moneyCurCashless = value; }
        }
        private int _moneyCurCashless;
        public int moneySumCash
        {
            get { return _moneySumCash; }
            set { _moneySumCash = value; }
        }
        private int _moneySumCash;
        public int moneySumCashless
        {
            get { return _moneySumCashless; }
            set { _moneySumCashless = value; }
        }
        private int _moneySumCashless;
        public int gamesTotal
        {
            get { return _gamesTotal; }
            set { _gamesTotal = value; }
        }
        private int _gamesTotal;

        /// <summary>
        /// Strings stay null, numbers 0, gameTime zero and gameStart DateTime.MinValue until set.
        /// </summary>
        public GameStatisticsElement(int tableId)
        {
            this.tableId = tableId;
        }

        /// <summary>
        /// Returns null for a 0:0 game and "" for a null template.
        /// </summary>
        public string GetString(string templateString)
        {
            return GameStatisticsInfoString.createInfoString(this, templateString);
        }
    }
}
