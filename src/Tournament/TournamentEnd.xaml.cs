/*
 * A window that shows the final player table of the commander's current tournament and can export
 * it to CSV or Excel. From here the user can also close the tournament or start a new one. The
 * name and player table are captured once in the constructor, and the exports use those copies.
 * The shared TableCommander is left with no tournament after this window goes, whichever way it is
 * closed.
 */
using System.Collections.ObjectModel;
using privaLia.Utils;

using System.Windows;
using System.Windows.Controls;
using privaLia.Export;
using privaLia.Global;

namespace privaLia.Tournament
{
    /// <summary>
    /// Interaction logic for TournamentEnd.xaml
    /// </summary>

    public partial class TournamentEnd : Window
    {
        private ObservableCollection<Player> _playerTable;

        string tournamentName;
        TableCommander tblCommander;

        public ObservableCollection<Player> playerTable
        {
            get { return _playerTable; }
            set { _playerTable = value; }
        }

        public TournamentEnd(ref TableCommander tblCommander)
        {
            InitializeComponent();

            this.tblCommander = tblCommander;
            playerTable = tblCommander.tournament.playerTable;
            tournamentName = tblCommander.tournament.name;

            icPlayersTable.DataContext = this;
        }
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            // This runs however the window is closed, including the title-bar close. So
            // tblCommander.tournament is null afterwards even when no button was used.
            tblCommander.tournament = null;
        }

        private void btExportCsv_Click(object sender, RoutedEventArgs e)
        {
            ExcelExport.ExportToCSV(tournamentName, playerTable);
            FolderHelper.OpenTournamentFolder();
        }

        private void btExportExcel_Click(object sender, RoutedEventArgs e)
        {
            ExcelExport.ExportToExcel(tournamentName, playerTable);
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            // This reads the tournament's memory list and tables, so it must run before the
            // tournament reference is cleared on the next line.
            tblCommander.tournament.tournamentMemoryList.DeleteMemoriesAndFilename(tblCommander.tournament.tables);
            tblCommander.tournament = null;
            Close();
        }

        private void btNewTournament_Click(object sender, RoutedEventArgs e)
        {
            // TournamentNew is built from the current tournament before that tournament is
            // cleared. Its dialog only opens after this window has closed.
            TournamentNew tournamentNew = new TournamentNew(ref tblCommander ,  tblCommander.tournament);
            tblCommander.tournament = null;
            Close();
            tournamentNew.ShowDialog();
        }

    }


}
