/*
 * Window that shows a running tournament and ends it. Its constructor gathers the tournament's
 * tables and binds the window to tblCommander. A one-second timer hides the cursor after three
 * seconds without mouse movement and closes the window once the tournament is gone or finished.
 * Ending goes through TournamentEnd, opened either from the close button after all tables are
 * deactivated or from the timer.
 */
using privaLia.Global;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace privaLia.Tournament
{
    /// <summary>
    /// Interaction logic for TournamentMonitor.xaml
    /// </summary>
    public partial class TournamentMonitor : Window
    {
        private List<Settings.SoccerTable> tables = new List<Settings.SoccerTable>();
        private TableCommander tblCommander;
        /// <summary>
        /// Updated by Window_MouseMove and compared on each tick to decide when to hide the cursor.
        /// </summary>
        private DateTime lastMouseMove = DateTime.Now;

        public TournamentMonitor(TableCommander tblCommander)
        {
            this.tblCommander = tblCommander;
            InitializeComponent();

            // Without a tournament, no tables are gathered and DataContext stays unset.
            if (tblCommander.tournament != null)
            {

                foreach (int tableId in tblCommander.tournament.tableIds)
                {
                    Settings.SoccerTable tbl = tblCommander.GetTableByFirmwareId(tableId);
                    if (tbl != null && tbl.gameValues.gameParamNo == 5)
                    {
                        tables.Add(tbl);
                    }
                }

                this.DataContext = tblCommander;
            }
            StartCheckTimer();
        }

        private void btSoundSettings_Click(object sender, RoutedEventArgs e)
        {
            
            SoundSettings soundSettings = new SoundSettings(ref this.tblCommander);
            soundSettings.ShowDialog();
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            // With no tournament there is nothing to end, so the window just closes.
            if(tblCommander.tournament == null)
            {
                Close();
                return;
            }
            if(Translator.ShowConfirmation("tournamentEnd"))
            {
                // isFinished is set and the end dialog opened only when TournamentDeactivateAll
                // succeeds; otherwise the monitor stays open.
                if (tblCommander.tournament.TournamentDeactivateAll(tblCommander))
                {
                    tblCommander.tournament.isFinished = true;
                    TournamentEnd end = new TournamentEnd(ref tblCommander);
                    Close();
                    end.ShowDialog();
                }
                else
                {
                    Translator.ShowNote("notAllTablesReady");
                }
            }
        }
        private void StartCheckTimer()
        {
            System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(TimerTick);
            dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
            // Stopping on Closed keeps the timer from ticking after the window is closed, for
            // instance after the close button has already opened TournamentEnd.
            this.Closed += (s, args) => dispatcherTimer.Stop();
            dispatcherTimer.Start();
        }
        private void TimerTick(object sender, EventArgs e)
        {
            if (sender == null) { return; }

            if (this.lastMouseMove < DateTime.Now.AddSeconds(-3))
            {
                this.Cursor = Cursors.None;
            }

            if (this.tblCommander.tournament == null || this.tblCommander.tournament.isFinished)
            {
                if(this.tblCommander.tournament != null)
                {
                    this.tblCommander.tournament.Save();
                }
                // The end dialog is created before Close, only while a tournament exists, and
                // shown after the window has closed.
                TournamentEnd end = this.tblCommander.tournament == null ? null : new TournamentEnd(ref tblCommander);
                Close();
                end?.ShowDialog();

                // The timer stops itself. The -= builds a new delegate for the same method, which
                // removes the handler added in StartCheckTimer.
                System.Windows.Threading.DispatcherTimer dispatcherTimer = (System.Windows.Threading.DispatcherTimer)sender;
                dispatcherTimer.Stop();
                dispatcherTimer.Tick -= new EventHandler(TimerTick);
            }
        }
        private void btPostponeMatch_Click(object sender, RoutedEventArgs e)
        {
            // The match is found through the clicked button's DataContext; IndexOf gives -1 when
            // it is not in matches.
            int matchId = tblCommander.tournament.matches.IndexOf(((System.Windows.Controls.Button)sender).DataContext as Match);
            tblCommander.tournament.PostponeMatch(matchId, ref tblCommander);
        }
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.lastMouseMove = DateTime.Now;
            if (!(this.Cursor == null) && this.Cursor.Equals(Cursors.None))
            {
                this.Cursor = Cursors.Arrow;
            }
        }
    }
}
