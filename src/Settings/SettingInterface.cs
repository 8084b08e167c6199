/*
 * Mirrors a table's settings into bindable properties and writes them back. ReadFromTable
 * snapshots the table's records into a profile and fills colours, game-mode goals, player names
 * and, when a panel is attached, the money-time contexts; WriteToTable pushes those values into
 * the table and ends with table.UpdateValues. The profile is copied into the table only when this
 * instance is not the table's own settingInterface, and money times are read and written only
 * while moneyTimeContextList.hasPanel is true.
 */
using privaLia.Converter;
using privaLia.Export;
using privaLia.Global;
using privaLia.UserControls;

namespace privaLia.Settings
{
    /// <summary>
    /// A table's settings as the main window edits them (and as the clipboard holds them): the records as read
    /// from the table, and the colours, goals, player names and money times the window edits
    /// </summary>
    public class SettingInterface : BasicNotifyPropertyChanged
    {
        /// <summary>
        /// Prices with special meaning: 0 shows as a free game and 65535 as a blocked slot in the
        /// money-time contexts.
        /// </summary>
        private const int PRICE_FREE = 0;
        private const int PRICE_BLOCK = 65535;

        /// <summary>
        /// Record snapshot taken by the last ReadFromTable; UpdateGameParamNo reads the goals from
        /// it and WriteToTable may copy it into another table.
        /// </summary>
        private Profile _records = new Profile();

        private bool _isChanged;
        public bool isChanged { get { return _isChanged; } set { _isChanged = value; NotifyPropertyChanged("isChanged"); } }
        private bool _hasContent;
        public bool hasContent { get { return _hasContent; } set { _hasContent = value; NotifyPropertyChanged("hasContent"); } }
        public ColorSelectContext basicColor { get; } = new ColorSelectContext();
        public ColorSelectContext secondColor { get; } = new ColorSelectContext();
        private int _gameParamNo;
        public int gameParamNo { get { return _gameParamNo; } set { _gameParamNo = value; NotifyPropertyChanged("gameParamNo"); } }
        private int _goalsToWin;
        public int goalsToWin { get { return _goalsToWin; } set { _goalsToWin = value; NotifyPropertyChanged("goalsToWin"); } }
        private int _seriesToWin;
        public int seriesToWin { get { return _seriesToWin; } set { _seriesToWin = value; NotifyPropertyChanged("seriesToWin"); } }
        private string _playerNameA = "";
        public string playerNameA { get { return _playerNameA; } set { _playerNameA = value; NotifyPropertyChanged("playerNameA"); } }
        private string _playerNameB = "";
        public string playerNameB { get { return _playerNameB; } set { _playerNameB = value; NotifyPropertyChanged("playerNameB"); } }
        public MoneyTimeContextList moneyTimeContextList { get; } = new MoneyTimeContextList();

        public void ReadFromTable(SoccerTable table)
        {
            _records = SoccerTableToProfileMapper.ToProfile(table);
            UpdateColors(table.settings2.colorFieldA, table.settings2.colorFieldB);
            UpdateGameParamNo((byte)table.settings2.gameParamNo.value);
            UpdatePlayerNames(table.playerNameAString, table.playerNameBString);

            if (moneyTimeContextList.hasPanel) // money times are edited in the main window only
            {
                ReadMoneyTimes(table);
                moneyTimeContextList.ShowBoxes();
            }
        }

        public void WriteToTable(ref SoccerTable table)
        {
            // Without braces only the FromProfile call is conditional; everything below runs for
            // every table.
            if (table.settingInterface != this) // the table's own records are current; only the clipboard brings records
                SoccerTableToProfileMapper.FromProfile(_records, table);

            table.settings2.colorFieldA = basicColor.SetToHSV();
            // The return box takes the same colour as the field, on both sides.
            table.settings2.colorReturnBoxA = basicColor.SetToHSV();
            table.settings2.colorFieldB = secondColor.SetToHSV();
            table.settings2.colorReturnBoxB = secondColor.SetToHSV();
            table.settings2.gameParamNo.value = gameParamNo;
            // GetElement returns null for a number past the array's end, and an empty record is
            // left alone, so goals are written only into an existing game mode; the byte casts
            // keep only the low 8 bits, so 300 becomes 44.
            GameParamsA gameParams = table.gameParamsAArray.GetElement(gameParamNo);
            if (gameParams != null && !gameParams.IsEmpty())
            {
                gameParams.goalsWin = (byte)goalsToWin;
                gameParams.goalsSeries = (byte)seriesToWin;
            }
            // If either name differs from the table's, both display texts at the slots settings2
            // names are rewritten and the change flag is set.
            if (!playerNameA.Equals(table.playerNameAString) || !playerNameB.Equals(table.playerNameBString))
            {
                table.displayTextArray.GetElement(table.settings2.playerNameA).clearText = playerNameA;
                table.displayTextArray.GetElement(table.settings2.playerNameB).clearText = playerNameB;
                table.settings2.isPlayerNamesChanged = true;
            }

            if (moneyTimeContextList.hasPanel)
            {
                WriteMoneyTimes(table);
            }
            table.UpdateValues();
        }

        private void ReadMoneyTimes(SoccerTable table)
        {
            moneyTimeContextList.Clear();
            for (int i = 0; i < table.moneyTimeArray.Size(); i++)
            {
                // Each record is copied through its setting string, so the contexts edit separate
                // objects and the table's records stay untouched until WriteMoneyTimes.
                MoneyTimeValue value = new MoneyTimeValue(false);
                value.ReadSettingString(table.moneyTimeArray.GetElement(i).BuildSettingString());
                MoneyTimeContext context = new MoneyTimeContext();
                context.number = i;
                context.moneyTimeValue = value;
                context.currency = table.settings0.currency;
                // Example: priceInCent 65535 sets block and clears freeGame; 150 clears both.
                context.freeGame = value.priceInCent == PRICE_FREE;
                context.block = value.priceInCent == PRICE_BLOCK;
                moneyTimeContextList.Add(context);
            }
        }

        private void WriteMoneyTimes(SoccerTable table)
        {
            foreach (MoneyTimeContext context in moneyTimeContextList)
            {
                // Works on a copy rebuilt from the context's record, so the price overrides below
                // do not alter what the context shows; freeGame is checked first, so it wins when
                // both flags are set.
                MoneyTimeValue value = new MoneyTimeValue(context.moneyTimeValue.BuildSettingString());
                if (context.freeGame)
                    value.priceInCent = PRICE_FREE;
                else if (context.block)
                    value.priceInCent = PRICE_BLOCK;
                MoneyTimeValue tableValue = table.moneyTimeArray.GetElement(context.number);
                // The table record is rewritten, with setChanged true, only when the built strings
                // differ, so unchanged entries keep their change state.
                if (tableValue != null && !value.BuildSettingString().Equals(tableValue.BuildSettingString()))
                {
                    tableValue.ReadSettingString(value.BuildSettingString(), true);
                }
            }
        }

        public void UpdateColors(ColorHSV colorA, ColorHSV colorB)
        {
            basicColor.GetFromHSV(colorA);
            secondColor.GetFromHSV(colorB);
        }

        /// <summary>
        /// The game mode changed at the table: show its goals
        /// </summary>
        public void UpdateGameParamNo(byte gameParamNo)
        {
            this.gameParamNo = gameParamNo;
            // A missing profile value is replaced by an empty string before building the record
            // the goals are read from.
            GameParamsA gameParams = new GameParamsA(_records.getPropertyValue("gameParamsA", gameParamNo, "") ?? "");
            goalsToWin = gameParams.goalsWin;
            seriesToWin = gameParams.goalsSeries;
        }

        public void UpdatePlayerNames(string playerNameA, string playerNameB)
        {
            // Null names become empty strings, which keeps the Equals comparison in WriteToTable
            // from being called on null.
            this.playerNameA = playerNameA ?? "";
            this.playerNameB = playerNameB ?? "";
        }

        /// <summary>
        /// The table's settings were changed from the web: show them
        /// </summary>
        public void UpdateFromRemote(SoccerTable table)
        {
            ReadFromTable(table);
        }
    }
}
