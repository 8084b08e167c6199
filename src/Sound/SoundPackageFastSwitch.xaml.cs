/*
 * Shows a small window that steps a table's sound package forward each time the switch command
 * runs, and closes itself once no switch has come in for a while. The constructor loads the
 * package list and finds the table's current package by name. The switch handler then moves an
 * index through the list plus one extra "no package" slot, and writes the choice to the table held
 * by the shared TableCommander. A DispatcherTimer started in the constructor checks lastUpdate,
 * which each switch refreshes, to decide when to close.
 */
using privaLia.Global;
using privaLia.Settings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace privaLia.Sound {
	/// <summary>
	/// Interaction logic for SoundPackageFastSwitch.xaml
	/// </summary>
	public partial class SoundPackageFastSwitch : Window {

        /// <summary>
        /// Replaced in the constructor by the folder scan. It is null when that scan returns null,
        /// and then switching does nothing.
        /// </summary>
        private ObservableCollection<SoundPackage> soundPackages = new ObservableCollection<SoundPackage>();

        private TableCommander tblCommander;

        private SoundPackage currentPackage;

        private int tableId;

        /// <summary>
        /// Position in soundPackages. The value soundPackages.Count stands for "no package" and is
        /// shown as "-".
        /// </summary>
        private int currentSoundPackageNo;

        /// <summary>
        /// Time of the last switch. It starts at DateTime.MinValue, so the first tick closes the
        /// window unless a switch came before it.
        /// </summary>
        private DateTime lastUpdate;
        public SoundPackageFastSwitch(SoccerTable currentTable, ref TableCommander tableCommander) {
            this.InitializeComponent();

            this.tblCommander = tableCommander;
            // kickerNo is kept and later passed to GetTableByFirmwareId, so each switch looks the
            // table up again rather than holding on to currentTable.
            this.tableId = currentTable.kickerNo;
            this.currentPackage = currentTable.soundPackage;
            soundPackages = FileHelper.getSoundPackages();


            if (soundPackages == null) {
                privaLia.Global.Translator.ShowNote("foldermissing", "sounds");
            }
            if (this.currentPackage != null && soundPackages != null) {

                var currentname = currentTable.soundPackage.name;
                this.lbSoundPackageName.Content = currentname;
                // If no package matches by name, the index keeps its default of 0, so the next
                // switch moves to index 1.
                for (var i = 0; i < soundPackages.Count; i++) {
                    if (soundPackages[i].name.Equals(currentname)) {
                        this.currentSoundPackageNo = i;
                    }
                }
            } else {
                this.lbSoundPackageName.Content = "-";
                // Putting the index on the "no package" slot makes the next switch wrap round to
                // the first package.
                this.currentSoundPackageNo = soundPackages != null ? soundPackages.Count : 0;
            }
            StartCloseTimer();
        }

        private void StartCloseTimer() {
            var timer = new System.Windows.Threading.DispatcherTimer {
                Interval = TimeSpan.FromSeconds(4)
            };
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void TimerTick(object sender, EventArgs e) {
            if (sender == null) {
                return;
            }
            // Ticks come every 4 seconds and close the window only if the last switch is more than
            // 3 seconds old. A switch at 2.5 s keeps the window open at the 4 s tick, and it
            // closes at the 8 s tick.
            if (this.lastUpdate < DateTime.Now.AddSeconds(-3)) {
                // close window when no switch happened recently
                var timer = ((System.Windows.Threading.DispatcherTimer)sender);
                timer.Stop();
                timer.Tick -= TimerTick;
                this.Close();
            }
        }

        private void switchSoundCommand(object sender, ExecutedRoutedEventArgs e) {

            if (this.soundPackages != null && this.soundPackages.Count > 0) {


                // Cycles through Count + 1 states. With three packages the index runs 0, 1, 2, 3
                // (none), then back to 0.
                if (this.currentSoundPackageNo < this.soundPackages.Count) {
                    this.currentSoundPackageNo++;
                } else {
                    this.currentSoundPackageNo = 0;
                }
                if (this.currentSoundPackageNo == this.soundPackages.Count) {
                    this.tblCommander.GetTableByFirmwareId(this.tableId).soundPackage = null;
                    this.currentPackage = null;
                    this.lbSoundPackageName.Content = "-";
                } else {
                    this.tblCommander.GetTableByFirmwareId(this.tableId).soundPackage = this.soundPackages[this.currentSoundPackageNo];
                    this.currentPackage = this.soundPackages[this.currentSoundPackageNo];
                    this.lbSoundPackageName.Content = this.currentPackage.name;
                }

                // if we switch in background mode, we should better stop background sounds
                if (!this.tblCommander.globalSettings.useMp3Folder.HasValue || !this.tblCommander.globalSettings.useMp3Folder.Value) {
                    this.tblCommander.soundPlayerHandler.StopBackgroundSound();
                }
            }
            // Set even when there are no packages, so each press still puts off closing.
            this.lastUpdate = DateTime.Now;
        }
    }
}
