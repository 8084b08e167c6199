/*
 * Dialog that starts a tournament on the shared TableCommander. It either opens the new-tournament
 * dialog or loads a saved tournament file onto tables chosen here. The load path resets the loaded
 * matches, and it gives the tournament to tblCommander and opens the monitor only when activation
 * succeeds.
 */
using privaLia.Global;
using privaLia.Settings;
using privaLia.Tournament;
using privaLia.Utils;
using System.Collections.ObjectModel;
using System.Windows;

namespace privaLia
{
    public partial class TournamentStart : Window
    {
        private TableCommander tblCommander;

        public TournamentStart(ref TableCommander tableCommander)
        {
            this.tblCommander = tableCommander;

            this.InitializeComponent();

            // Tische einfügen
            this.lbTables.ItemsSource = this.tblCommander.tables;

            // A null result shows a note and leaves the tournament list unbound, so loading has
            // nothing to select.
            var importTournaments = FileHelper.getTournamentFiles();
            if (importTournaments == null)
            {
                Translator.ShowNote("foldermissing", "tournaments");
                return;
            }

            this.lbTournaments.ItemsSource = importTournaments;
        }

        private void btLoadGame_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and null counts as unchecked. SizeToContent is set
            // again so the window height refits after the visibility change.
            if (this.btLoadGame.IsChecked != null && (bool)this.btLoadGame.IsChecked)
            {
                this.btNewGame.Visibility = Visibility.Hidden;
                this.spContinue.Visibility = Visibility.Visible;
                this.SizeToContent = SizeToContent.Height;
            }
            else
            {
                this.btNewGame.Visibility = Visibility.Visible;
                this.spContinue.Visibility = Visibility.Hidden;
                this.SizeToContent = SizeToContent.Height;
            }
        }

        private void btNewGame_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new TournamentNew(ref tblCommander);
            // This window closes before the new dialog is shown modally.
            this.Close();
            dialog.ShowDialog();
        }

        private void btLoadGameStart_Click(object sender, RoutedEventArgs e)
        {
            // Unless exactly one tournament file and at least one table are selected, the click
            // does nothing.
            if (lbTournaments.SelectedItems.Count != 1 || lbTables.SelectedItems.Count < 1)
            {
                return; 
            }

            var newGame = TournamentImportExport.ImportTournament(FolderHelper.TOURNAMENT_FOLDER + (string)lbTournaments.SelectedItem, false);
            var tableIds = new ObservableCollection<int>();
            foreach (SoccerTable table in this.lbTables.SelectedItems)
            {
                if (table != null)
                {
                    tableIds.Add(table.kickerNo);
                }
            }
            // The tables saved in the file are replaced by the kickerNo of each selected table.
            // Every match is reset to not started with tableId 0, so none keeps its saved table.
            newGame.tableIds = tableIds;
            foreach (Match match in newGame.matches)
            {
                match.isStarted = false;
                match.tableId = 0;
            }

            if (newGame.TournamentActivateAll(tblCommander, false))
            {
                tblCommander.tournament = newGame;

                var dialog = new TournamentMonitor(tblCommander);
                this.Close();
                dialog.ShowDialog();
            }
            else
            {
                // When activation fails, tblCommander.tournament is left unchanged and this window
                // stays open.
                Translator.ShowNote("notAllTablesReady");
            }
        }
    }
}
