/*
 * A WPF window for setting up a foosball tournament: it collects a name, a list of players or
 * teams, the selected tables, a master table, a game variant, the team formation, the number of
 * matches and the point values. Every change to the shared players list goes through the add,
 * delete or colour helpers and ends in RefreshPlayerList, which rebinds the list control. A
 * DispatcherTimer ticking every 100 ms measures how long a colour button is held: a short press
 * picks a random colour, and a long hold keeps shifting the hue. Starting a tournament runs
 * CheckIfAllFieldsCorrect, then checks each table's login and ready state, then reads game
 * parameters from the master table, builds a TournamentGame, activates it on all tables, stores it
 * on the TableCommander, saves it and opens the monitor. Saving builds the same TournamentGame
 * from the current fields and checks only that a master table exists.
 */
#nullable disable
using privaLia.Converter;
using privaLia.Global;
using privaLia.Settings;
using privaLia.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace privaLia.Tournament
{
    /// <summary>
    /// Interaction logic for TournamentNew.xaml
    /// </summary>
    public partial class TournamentNew : Window
    {
        /// <summary>
        /// Bound to icPlayers. AddPlayer caps it at MAX_PLAYERS entries, and btDelete_Click never
        /// lets it drop below two.
        /// </summary>
        private List<Player> players = new List<Player>();
        private TableCommander tblCommander;
        /// <summary>
        /// Firmware id of the chosen master table. It is 0 when nothing is chosen, which
        /// CheckIfAllFieldsCorrect treats as missing.
        /// </summary>
        private int mastertableId;
        private List<string> gameVariants;

        /// <summary>
        /// Counted in timer ticks of 100 ms, so 10 ticks is roughly one second before a press
        /// counts as a long hold.
        /// </summary>
        private const int MOUSE_COUNT_THRES = 10;  //1sek
        private int mouseDownCount = 0;
        private bool isMouseDown = false;
        /// <summary>
        /// Id of the player whose colour button was last pressed, read from the button's Tag and
        /// used by both mouse-up and the timer.
        /// </summary>
        private int playerIdTimer;
        
        private const int MAX_PLAYERS = 100;

        private RandomHelper rnd = new RandomHelper();

        /// <summary>
        /// A new tournament starts with two generated players, the same minimum that deleting
        /// keeps.
        /// </summary>
        public TournamentNew(ref TableCommander tblCommander)
        {
            InitializeComponent();
            this.tblCommander = tblCommander;
            Init();
            AddPlayer();
            AddPlayer();
        }
        //prepopulate with Tournament
        public TournamentNew(ref TableCommander tblCommander, TournamentGame tournament)
        {
            InitializeComponent();
            this.tblCommander = tblCommander;
            Init();

            // Loaded players have their points cleared and pass through AddPlayer, so any beyond
            // MAX_PLAYERS are not added. With a null tournament the list starts empty, without the
            // two default players.
            if(tournament != null)
            {
                foreach (Player player in tournament.players)
                {
                    player.ClearPoints();
                    AddPlayer(player);
                }
            }

            // Selects each table whose kickerNo appears in the tournament's table ids.
            foreach (SoccerTable table in tblCommander.tables)
            {
                if (tournament != null && tournament.tableIds.Contains(table.kickerNo))
                {
                    this.lbTables.SelectedItems.Add(table);
                }
            }
        }

        private void Init()
        {
            this.DataContext = this.tblCommander;
            this.lbTables.DataContext = this.tblCommander;
            this.FillGameVariants();
            // The timer runs for the whole life of the window and is stopped on Closed so its
            // ticks do not continue after the window is gone.
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(this.MouseDownCount);
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(100.0);
            this.Closed += (s, args) => dispatcherTimer.Stop();
            dispatcherTimer.Start();
            // The default name is the translated label followed by today's date in yyyy-MM-dd
            // form.
            this.tbName.Text = Translator.Get("tournament.new", null, null) + " " + DateTime.Now.ToString("yyyy-MM-dd");
        }

        private void FillGameVariants()
        {
            this.gameVariants = new List<string>();
            // Four variants with indices 0 to 3. The selected index is later used to pick
            // parameters from the master table's arrays.
            for (int index = 0; index <= 3; ++index)
                this.gameVariants.Add(Translator.Get("game." + index.ToString(), null, null));
            this.cbGameVariants.ItemsSource = this.gameVariants;
            this.cbGameVariants.SelectedIndex = 0;
        }

        private void rbChangingPartners_Click(object sender, RoutedEventArgs e)
        {
            // Changing partners forces the match-rounds mode instead of round robin.
            this.rbMatchRounds.IsChecked = true;
            this.SetPlayerTeamsLabel();
        }

        private void lbTables_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clearing the table selection also clears the master table through
            // lbTables_SelectionChanged.
            this.lbTables.UnselectAll();
        }

        private void cbMasterTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TableListboxElement selectedItem = (TableListboxElement)this.cbMasterTable.SelectedItem;
            // A cleared selection gives 0, meaning no master table.
            this.mastertableId = selectedItem == null ? 0 : selectedItem.tableId;
        }

        private void lbTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any table selection makes the first master-table entry the choice. An empty
            // selection sets -1, which through cbMasterTable_SelectionChanged resets mastertableId
            // to 0.
            this.cbMasterTable.SelectedIndex = this.lbTables.SelectedItems.Count <= 0 ? -1 : 0;
        }

        private void lbTables_Loaded(object sender, RoutedEventArgs e)
        {
            // All tables start selected when the list loads.
            this.lbTables.SelectAll();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            this.SetPlayerTeamsLabel();
        }

        private void SetPlayerTeamsLabel()
        {
            // Swaps the default "new player" text for "new team" in names, or back again. Only
            // names that contain the default label change. Short names are left as they are.
            if (this.rbFixedTeams.IsChecked.GetValueOrDefault())
            {
                this.lbPlayersTeams.Content = Translator.Get("tournament.teams", null, null);
                foreach (Player player in players)
                {
                    player.name = player.name.Replace(Translator.Get("tournament.newplayer", null, null), Translator.Get("tournament.newteam", null, null));
                }
            }
            else
            {
                this.lbPlayersTeams.Content = Translator.Get("tournament.players", null, null);
                foreach (Player player in players)
                {
                    player.name = player.name.Replace(Translator.Get("tournament.newteam", null, null), Translator.Get("tournament.newplayer", null, null));
                }
            }
            this.RefreshPlayerList();
        }

        private void btAddPlayer_Click(object sender, RoutedEventArgs e)
        {
            this.AddPlayer();
        }

        private void AddPlayer()
        {
            int num = 1;
            if (players.Count < MAX_PLAYERS)
            {
                // The number is the current count plus one, so with three players the new one is
                // "label 4" with short name "short4". After deleting player 1 of 3, the next one
                // is numbered 3 again and duplicates a name, which CheckIfAllFieldsCorrect
                // rejects, as it does a repeated random id.
                num = players.Count + 1;
                players.Add(new Player(rnd.RandomNumberBetween(1000, 999999999),Translator.Get("tournament.newplayer", null, null) + " " + num.ToString(), Translator.Get("tournament.newplayer.short", null, null) + num.ToString(), this.CreateRandomColor()));
                this.RefreshPlayerList();
            }
            // The button state is refreshed even when the cap stopped the add.
            this.CheckDisableAddPlayerButton();
        }

        private void AddPlayer(Player player)
        {
            if (players.Count < MAX_PLAYERS)
            {         
                players.Add(player);
                this.RefreshPlayerList();
            }
            this.CheckDisableAddPlayerButton();
        }

        private void RefreshPlayerList()
        {
            // Clearing ItemsSource first forces the ItemsControl to rebuild. Assigning the same
            // plain List again would not redraw added, removed or edited players.
            this.icPlayers.ItemsSource = null;
            this.icPlayers.ItemsSource = players;
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // At least two players always remain. The id comes from the delete button's Tag, and
            // the break ends the foreach right after Remove, before the changed list is enumerated
            // again.
            if (players.Count > 2)
            {
                int playerId = (int)(sender as Button).Tag;
                foreach (Player player in players)
                {
                    if (player.id == playerId)
                    {
                        players.Remove(player);
                        break;
                    }
                }
                this.RefreshPlayerList();
            }
            this.CheckDisableAddPlayerButton();
        }

        private ColorHSV CreateRandomColor()
        {
            // A random hue in the byte range with full saturation and value.
            return new ColorHSV(
                Convert.ToByte(this.rnd.RandomNumberBetween(0, byte.MaxValue)), 
                byte.MaxValue, 
                byte.MaxValue
                );
        }

        private ColorHSV IncreaseHue(ColorHSV input, int inc)
        {
            // The hue wraps past 255. For example, H 254 plus 3 gives 257, and the loop reduces it
            // to 1.
            int h = input.H + inc;
            int s = input.S;
            int v = input.V;
            while (h > 255)
                h -= 256;
            return new ColorHSV(Convert.ToByte(h), Convert.ToByte(s), Convert.ToByte(v));
        }

        private void CheckDisableAddPlayerButton()
        {
            // The add button is disabled once MAX_PLAYERS entries exist.
            this.btAddPlayer.IsEnabled = (players.Count < MAX_PLAYERS);
        }

        private void btQuestion_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowInformation("mastertable");
        }

        private void btQuestion2_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowInformation("teamformation");
        }

        private void btQuestion3_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowInformation("gamecount");
        }

        private void btSaveTournament_Click(object sender, RoutedEventArgs e)
        {
            // Saving does not run CheckIfAllFieldsCorrect. Games of 0 marks round robin, and any
            // other value is the slider's match-round count.
            List<int> tableIds = this.GetTableIds();
            int games = this.rbRoundRobin.IsChecked.GetValueOrDefault() ? 0 : Convert.ToInt32(this.sliderGamesCount.Value);
            // A negative selection falls back to variant 0 for the parameter lookup, while the
            // variant text is taken from SelectedValue.
            int index = this.cbGameVariants.SelectedIndex < 0 ? 0 : this.cbGameVariants.SelectedIndex;
            string gameVariant = (string)this.cbGameVariants.SelectedValue;
            SoccerTable table = this.tblCommander.GetTableByFirmwareId(this.mastertableId);
            if (table == null)
            {
                Translator.ShowNote("noMasterSelected");
                return;
            }
            GameParamsA paramA = table.gameParamsAArray.GetElement(index);
            GameParamsB paramB = table.gameParamsBArray.GetElement(index);
            // The value is 2 for changing partners and 1 otherwise. On import, a teamSize of 2 is
            // mapped back to changing partners.
            int numberUsers = this.rbChangingPartners.IsChecked.GetValueOrDefault() ? 2 : 1;

            TournamentGame tournamentGame = new TournamentGame(this.tbName.Text, tableIds, players, gameVariant, index, paramA, paramB, numberUsers, games, this.getWonPoints(), this.getDrawPoints(), this.getLostPoints());
            tournamentGame.Save();
            Translator.ShowNote("tournament.saved");
        }

        private int getWonPoints()
        {
            // Falls back to 1 point for a win when the text does not parse.
            int result = 1;
            if (int.TryParse(this.tbWonPoints.Text, out int parsed))
                result = parsed;
            return result;
        }

        private int getDrawPoints()
        {
            int result = 0;
            // TryParse sets result to 0 on failure, so a draw defaults to 0.
            int.TryParse(this.tbDrawPoints.Text, out result);
            return result;
        }

        private int getLostPoints()
        {
            // Falls back to -1 for a loss when the text does not parse.
            int result = -1;
            if (int.TryParse(this.tbLostPoints.Text, out int parsed))
                result = parsed;
            return result;
        }

        private bool CheckIfAllFieldsCorrect()
        {
            // Checks run in order, and the first failure shows its note and returns false. The
            // name needs at least 3 characters.
            if (this.tbName.Text == null || this.tbName.Text.Length < 3)
            {
                Translator.ShowNote("nameMissing");
                return false;
            }
            if (this.lbTables.SelectedItems.Count < 1)
            {
                Translator.ShowNote("noTablesSelected");
                return false;
            }
            if (this.mastertableId == 0)
            {
                Translator.ShowNote("noMasterSelected");
                return false;
            }
            int result1 = 1;
            int result2 = 0;
            int result3 = -1;
            // Only whether all three point fields parse matters here. The values are parsed again
            // by getWonPoints and the related methods when the game is built.
            if (!int.TryParse(this.tbWonPoints.Text, out result1) || !int.TryParse(this.tbDrawPoints.Text, out result2) || !int.TryParse(this.tbLostPoints.Text, out result3))
            {
                Translator.ShowNote("wrongValueInPoints");
                return false;
            }
            for (int index1 = 0; index1 < players.Count; ++index1)
            {
                if (players[index1].name == null || players[index1].name == "" || players[index1].shortName == null || !(players[index1].shortName != ""))
                {
                    Translator.ShowNote("minOnePlayerNameMissing");
                    return false;
                }
                // Every pair is compared, in both orders. Any shared name, short name or id
                // rejects the whole list.
                for (int index2 = 0; index2 < players.Count; ++index2)
                {
                    if (index2 != index1 && (players[index1].name.Equals(players[index2].name) || players[index1].shortName.Equals(players[index2].shortName) || players[index1].id.Equals(players[index2].id)))
                    {
                        Translator.ShowNote("minOnePlayHasSameName");
                        return false;
                    }
                }
            }
            int teamSize = this.rbChangingPartners.IsChecked.GetValueOrDefault() ? 2 : 1;
            // Changing partners needs an even count of at least 4. For example, 4 or 6 players
            // pass, while 2 or 5 fail.
            if (teamSize > 1 && (players.Count % 2 > 0 || players.Count < 4))
            {
                Translator.ShowNote("wrongPlayersCountForChangingPartners");
                return false;
            }
            // Match-rounds mode, or round robin with four players or fewer, passes directly.
            // Otherwise the user must confirm a warning showing the match count from
            // TournamentHelper, and that answer is the result.
            return !this.rbRoundRobin.IsChecked.GetValueOrDefault() || players.Count <= 4 || Translator.ShowConfirmation("tooManyMatchesWarning", TournamentHelper.GetMaxPlayedMatchesListSize(players.Count).ToString());
        }

        private List<int> GetTableIds()
        {
            List<int> tableIds = new List<int>();
            // Each selected item is read as a TableListboxElement and its tableId collected.
            foreach (TableListboxElement selectedItem in this.lbTables.SelectedItems)
                tableIds.Add(selectedItem.tableId);
            return tableIds;
        }

        private void btStartNewGame_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckIfAllFieldsCorrect())
                return;

            List<int> tableIds = this.GetTableIds();

            // Every selected table must have a logged-in user and must not be in a game or game
            // over. The first table that fails aborts the start.
            foreach (int id in tableIds)
            {
                SoccerTable tbl = this.tblCommander.GetTableByFirmwareId(id);

                // check if everyone logged in
                if (!tbl.safetyBools.isUser)
                {
                    Translator.ShowNote("notAllTablesLoggedIn");
                    return;
                }

                // check if everybody is ready to start
                if (tbl.gameValues.isInGameOrGameOver)
                {
                    Translator.ShowNote("notAllTablesReady");
                    return;
                }
            }

            int games = this.rbRoundRobin.IsChecked.GetValueOrDefault() ? 0 : Convert.ToInt32(this.sliderGamesCount.Value);
            int index = this.cbGameVariants.SelectedIndex < 0 ? 0 : this.cbGameVariants.SelectedIndex;
            string gameVariant = (string)this.cbGameVariants.SelectedValue;

            SoccerTable table = this.tblCommander.GetTableByFirmwareId(this.mastertableId);
            if (table == null)
            {
                Translator.ShowNote("nomastertableselected");
                return;
            }

            GameParamsA paramA = table.gameParamsAArray.GetElement(index);
            GameParamsB paramB = table.gameParamsBArray.GetElement(index);
            int numberUsers = this.rbChangingPartners.IsChecked.GetValueOrDefault() ? 2 : 1;

            TournamentGame tournament = new TournamentGame(this.tbName.Text, tableIds, players, gameVariant, index, paramA, paramB, numberUsers, games, this.getWonPoints(), this.getDrawPoints(), this.getLostPoints());


            // The tournament is stored on the commander and saved only if activation on all tables
            // succeeds.
            if (tournament.TournamentActivateAll(this.tblCommander, false))
            {
                this.tblCommander.tournament = tournament;

                tournament.Save();

                TournamentMonitor tournamentMonitor = new TournamentMonitor(this.tblCommander);
                // This window closes first, then the monitor runs modally, so the handler returns
                // only after the monitor is closed.
                this.Close();
                tournamentMonitor.ShowDialog();
            } 
            else
            {
                Translator.ShowNote("notAllTablesReady");
            }
        }

        private void RandomColorChange(int playerId)
        {
            foreach (Player player in players)
            {
                if(player.id == playerId)
                {
                    player.colorHSV = CreateRandomColor();
                    break;
                }
            }
            this.RefreshPlayerList();
        }

        private void HueIncrease(int playerId, int inc)
        {
            foreach (Player player in players)
            {
                if (player.id == playerId)
                {
                    player.colorHSV = IncreaseHue(player.colorHSV, inc);
                    break;
                }
            }
            this.RefreshPlayerList();
        }

        private void OpenColorPicker(int playerId)
        {
            // If no player has the id, index stays 0 and the first player's colour is edited.
            int index = 0;
            for(int i = 0; i < players.Count; i++)
            {
                if (players[i].id == playerId)
                {
                    index = i;
                    break;
                }
            }
            ColorPicker colorPicker = new ColorPicker(players[index].colorHSV);
            // The picker's resultColor is applied when ShowDialog returns false.
            if (colorPicker.ShowDialog() == false)
                players[index].colorHSV = colorPicker.resultColor;
            this.RefreshPlayerList();
        }

        private void btChangeColor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            // Setting isMouseDown lets the timer start counting ticks for this player.
            this.playerIdTimer = (int)button.Tag;
            this.isMouseDown = true;
        }

        private void btChangeColor_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //short hit
            if (this.mouseDownCount < MOUSE_COUNT_THRES)
                this.RandomColorChange(this.playerIdTimer);
            this.isMouseDown = false;
        }

        private void MouseDownCount(object sender, EventArgs e)
        {
            //long hit
            if (this.isMouseDown)
            {
                // From the 10th tick on, each tick adds 3 to the hue. A 1.5 s hold reaches ticks
                // 10 through 15, which is six steps or +18.
                ++this.mouseDownCount;
                if (this.mouseDownCount >= MOUSE_COUNT_THRES)
                    this.HueIncrease(this.playerIdTimer, 3);
            }
            else
                this.mouseDownCount = 0;
        }

        private void btLoadTournament_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Translator.Get("header.import.tournament", null, null);
            // Only .tmt files are offered, starting in the tournament folder.
            dlg.Filter = "lannolin Turnier (*.tmt)|*.tmt";
            dlg.InitialDirectory = FolderHelper.TOURNAMENT_FOLDER;

            TournamentGame game;
            // Cancelling returns and leaves every field unchanged.
            if (dlg.ShowDialog() == true)
                game = TournamentImportExport.ImportTournament(dlg.FileName, false);
            else
                return;

            // Fills the controls from the imported game. A matchRounds of 0 selects round robin,
            // and any other value also sets the slider.
            this.tbName.Text = game.name;
            this.cbGameVariants.SelectedIndex = game.gameParamNo;
            if(game.teamSize == 2)
            {
                this.rbChangingPartners.IsChecked = true;
                this.rbSinglePlayer.IsChecked = false;
            } else
            {
                this.rbChangingPartners.IsChecked = false;
                this.rbSinglePlayer.IsChecked = true;
            }

            if (game.matchRounds == 0)
            {
                rbRoundRobin.IsChecked = true;
                rbMatchRounds.IsChecked = false;
            }
            else
            {
                rbRoundRobin.IsChecked = false;
                rbMatchRounds.IsChecked = true;
                this.sliderGamesCount.Value = game.matchRounds;
            }

            this.tbWonPoints.Text = game.winPoints.ToString();
            this.tbDrawPoints.Text = game.drawPoints.ToString();
            this.tbLostPoints.Text = game.losePoints.ToString();

            // The list is replaced and refilled through AddPlayer, so the cap still applies.
            // Unlike the prepopulating constructor, player points are not cleared here.
            this.players = new List<Player>();

            if (game != null)
            {
                foreach (Player player in game.players)
                {
                    AddPlayer(player);
                }
            }

            // Tables in the imported id list are added to the current selection, which is not
            // cleared first.
            foreach (SoccerTable table in this.tblCommander.tables)
            {
                if (game.tableIds.Contains(table.kickerNo))
                {
                    this.lbTables.SelectedItems.Add(table);
                }
            }
        }
    }
}
