/*
 * Shows up to four foosball tables side by side on one monitor window, each in a score box with
 * names, score labels or score bars, and an optional game history list, styled from a
 * MonitorPackage. The constructor decides which boxes are visible and sets each box's DataContext
 * to a table looked up by firmware id, then StyleWindow copies fonts, colors, opacities, sizes,
 * media and sample content from the package onto the named controls. While open, UpdateScoreColors
 * recolors scores and resizes bars after bound values change, and a PropertyChanged handler on the
 * global settings reapplies graphics quality to the weather and party effect controls. Escape or
 * the close button clears each table's webUpdating flag and blanks the score labels before
 * closing, and the Closed handler detaches the settings subscription. With an empty table
 * selection the window runs as a style preview filled with sample text.
 */
using privaLia.Controls;
using privaLia.Converter;
using privaLia.Global;
using privaLia.RemoteControl;
using privaLia.Settings;
using privaLia.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace privaLia.Monitor
{
    /// <summary>
    /// Interaktionslogik für MonitorWindowMultiple.xaml
    /// </summary>
    public partial class MonitorWindowMultiple : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Firmware ids of the shown tables, in box order: element 0 feeds box 1, element 1 feeds
        /// box 2, and so on; GetTable, the binding helpers and the remote control handlers all
        /// index into it.
        /// </summary>
        private List<int> _selectedSoccerTableNo;
        /// <summary>
        /// Package whose colors and flags drive the visibility checks, score coloring, bar width
        /// and history entry count, even when StyleWindow was handed the default package instead.
        /// </summary>
        private MonitorPackage _monitorPackage;
        private TableCommander tblCommander;
        /// <summary>
        /// latest time the mouse was moved
        /// </summary>
        private DateTime lastMouseMove;
        /// <summary>
        /// Flag is true, if snow effect is currently displayed.
        /// </summary>
        private bool isSnowing;
        /// <summary>
        /// Flag is true, if fog effect is currently displayed.
        /// </summary>
        private bool isFog;
        /// <summary>
        /// Flag is true, if fireworks effect is currently displayed.
        /// </summary>
        private bool isFireworks;
        /// <summary>
        /// Flag is true, if confetti (besenraus) effect is currently displayed.
        /// </summary>
        private bool isConfetti;
        /// <summary>
        /// Quality object last applied to the effect controls; GraphicsSettings_PropertyChanged
        /// compares it by reference to decide whether a settings change needs reapplying.
        /// </summary>
        private MonitorGraphicsQuality _graphicsQuality;
        /// <summary>
        /// Set by the Closed handler so a settings change already queued on the dispatcher does
        /// nothing to a closed window.
        /// </summary>
        private bool _graphicsWindowClosed;

    /// <summary>
    /// The tblCommander parameter is passed by ref but only read here; the window keeps its own
    /// copy of the reference, which also becomes the DataContext.
    /// </summary>
    public MonitorWindowMultiple(MonitorPackage package, List<int> selectedSoccerTableNo, ref TableCommander tblCommander)
        {
            this.InitializeComponent();
            this.monitorPackage = package;
            this.selectedSoccerTableNo = selectedSoccerTableNo;
            this.tblCommander = tblCommander;
            this.DataContext = tblCommander;
            lbInfo.DataContext = tblCommander.globalSettings;
            // All four score boxes and history lists start hidden so only the slots filled below
            // are shown.
            grScore1.Visibility = Visibility.Hidden;
            grScore2.Visibility = Visibility.Hidden;
            grScore3.Visibility = Visibility.Hidden;
            grScore4.Visibility = Visibility.Hidden;
            lbGameHistoryT1.Visibility = Visibility.Hidden;
            lbGameHistoryT2.Visibility = Visibility.Hidden;
            lbGameHistoryT3.Visibility = Visibility.Hidden;
            lbGameHistoryT4.Visibility = Visibility.Hidden;

            // Each effect flag is copied from the package so ApplyGraphicsQuality can later know
            // whether fog was requested at all.
            if (package.isSnowing)
            {
                isSnowing = true;
                snowControl.Visibility = Visibility.Visible;
            }

            if (package.isFog)
            {
                isFog = true;
                fogControl.Visibility = Visibility.Visible;
            }

            if (package.isFireworks)
            {
                isFireworks = true;
                fireworksControl.Visibility = Visibility.Visible;
            }

            if (package.isConfetti)
            {
                isConfetti = true;
                confettiControl.Visibility = Visibility.Visible;
            }

            // A box is shown only when both the selection and maxTables reach its slot: with three
            // ids and maxTables 2, only boxes 1 and 2 appear.
            if (selectedSoccerTableNo.Count > 0)
            {
                grScore1.Visibility = Visibility.Visible;
                // GetTable(0) resolves the first firmware id through tblCommander, so the box's
                // bindings follow that table's live object.
                grScore1.DataContext = GetTable(0);
                if (!package.historyDisplayStyle.Equals("none"))
                {
                    lbGameHistoryT1.Visibility = Visibility.Visible;
                    BindHistoryListType(0, package.historyTextType);
                }
                // The time label always follows the first table, never the others.
                lbTime.DataContext = GetTable(0);
            }

            // From the second box on, maxTables also limits the count; box 1 only needs a
            // non-empty selection.
            if (selectedSoccerTableNo.Count > 1 && monitorPackage.maxTables > 1)
            {
                grScore2.Visibility = Visibility.Visible;
                grScore2.DataContext = GetTable(1);
                if (!package.historyDisplayStyle.Equals("none"))
                {
                    lbGameHistoryT2.Visibility = Visibility.Visible;
                    BindHistoryListType(1, package.historyTextType);
                }
            }

            if (selectedSoccerTableNo.Count > 2 && monitorPackage.maxTables > 2)
            {
                grScore3.Visibility = Visibility.Visible;
                grScore3.DataContext = GetTable(2);
                if (!package.historyDisplayStyle.Equals("none"))
                {
                    lbGameHistoryT3.Visibility = Visibility.Visible;
                    BindHistoryListType(2, package.historyTextType);
                }
            }

            if (selectedSoccerTableNo.Count > 3 && monitorPackage.maxTables > 3)
            {
                grScore4.Visibility = Visibility.Visible;
                grScore4.DataContext = GetTable(3);
                if (!package.historyDisplayStyle.Equals("none"))
                {
                    lbGameHistoryT4.Visibility = Visibility.Visible;
                    BindHistoryListType(3, package.historyTextType);
                }
            }

            // An empty selection is preview mode: boxes and history lists up to maxTables are made
            // visible without any DataContext, and StyleWindow later fills them with sample text
            // because isExample is true; a history style of "none" still hides the lists again
            // there, since StyleWindow runs after this.
            if (selectedSoccerTableNo.Count == 0)
            {
                grScore1.Visibility = Visibility.Visible;
                lbGameHistoryT1.Visibility = Visibility.Visible;
                if (monitorPackage.maxTables > 1)
                {
                    grScore2.Visibility = Visibility.Visible;
                    lbGameHistoryT2.Visibility = Visibility.Visible;

                }

                if (monitorPackage.maxTables > 2)
                {
                    grScore3.Visibility = Visibility.Visible;
                    lbGameHistoryT3.Visibility = Visibility.Visible;

                }

                if (monitorPackage.maxTables > 3)
                {
                    grScore4.Visibility = Visibility.Visible;
                    lbGameHistoryT4.Visibility = Visibility.Visible;
                }
            }

            // Escape is caught in PreviewKeyDown so it works even when a child control holds
            // focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // A package without a name is styled with the default package, while the visibility
            // choices above were already made from the passed package.
            if (monitorPackage != null && monitorPackage.name != null)
            {
                StyleWindow(monitorPackage, selectedSoccerTableNo.Count == 0);
            }
            else
            {
                StyleWindow(MonitorPackageDefault.getDefaultMonitorPackage(), selectedSoccerTableNo.Count == 0);
            }

            // Applied only after StyleWindow, so the effect controls already have their package
            // visibility when quality settings adjust them.
            ApplyGraphicsQuality();
            // This subscription on the shared global settings outlives the window unless
            // GraphicsWindow_Closed removes it, so the two must stay paired.
            tblCommander.globalSettings.PropertyChanged += GraphicsSettings_PropertyChanged;
            Closed += GraphicsWindow_Closed;
        }

        /// <summary>
        /// Rebuilds the quality object from the global setting and pushes it to the four effect
        /// controls; fog visibility is only touched when the package asked for fog, so a package
        /// without fog keeps fogControl as the constructor left it.
        /// </summary>
        private void ApplyGraphicsQuality()
        {
            _graphicsQuality = MonitorGraphicsQuality.FromSetting(
                tblCommander.globalSettings.monitorGraphicsQuality
            );

            _graphicsQuality.ApplyTo(
                snowControl, confettiControl, fireworksControl, fogControl
            );

            // Fog is the one effect this window can switch off completely, collapsing it when the
            // chosen quality disables fog even though the package enabled it.
            if (isFog)
            {
                fogControl.Visibility = _graphicsQuality.FogEnabled
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Reacts only to changes of monitorGraphicsQuality; other settings changes return at once.
        /// </summary>
        private void GraphicsSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "monitorGraphicsQuality")
            {
                return;
            }

            // Settings may change on another thread, so the handler re-posts itself to the UI
            // dispatcher and lets that second call do the work with the same arguments.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke((Action)(() =>
                    GraphicsSettings_PropertyChanged(sender, e)));
                return;
            }

            // Reapplies only when the window is still open and FromSetting gives back an object
            // other than the one already stored; a result that is the same instance is treated as
            // no change.
            if (!_graphicsWindowClosed &&
                !ReferenceEquals(_graphicsQuality,
                    MonitorGraphicsQuality.FromSetting(
                        tblCommander.globalSettings.monitorGraphicsQuality)))
            {
                ApplyGraphicsQuality();
            }
        }

        /// <summary>
        /// Marks the window closed before unsubscribing, so a handler call already queued by
        /// BeginInvoke sees the flag and skips the update.
        /// </summary>
        private void GraphicsWindow_Closed(object sender, EventArgs e)
        {
            _graphicsWindowClosed = true;
            tblCommander.globalSettings.PropertyChanged -= GraphicsSettings_PropertyChanged;
        }

        /// <summary>
        /// Plain wrapper over the backing field; the constructor assigns the selection through this
        /// property.
        /// </summary>
        public List<int> selectedSoccerTableNo
        {
            get => _selectedSoccerTableNo;
            set { _selectedSoccerTableNo = value; }
        }

        /// <summary>
        /// Plain wrapper over the backing field; all later reads of the package go through this
        /// property.
        /// </summary>
        public MonitorPackage monitorPackage
        {
            get => _monitorPackage;
            set { _monitorPackage = value; }
        }

        /// <summary>
        /// returns table from index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SoccerTable GetTable(int index)
        {
            // Out-of-range indexes yield null instead of throwing, so callers can ask for boxes
            // that have no table, such as index 3 with only two selected ids.
            if (index >= selectedSoccerTableNo.Count || index < 0)
            {
                return null;
            }

            // The stored value is a firmware id, not a table number; tblCommander maps it to the
            // live SoccerTable object.
            return tblCommander.GetTableByFirmwareId(selectedSoccerTableNo[index]);
        }

        #region Private Methoden

        /// <summary>
        /// Escape runs the same shutdown steps as the close button, in the same order, before the
        /// window closes.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Clearing webUpdating on every resolvable table comes before the score labels are
                // blanked and the window is closed.
                this.EndWebUpdating();
                this.EndTargetUpdating();
                Close();
            }
        }

        /// <summary>
        /// Blanks the score text of all four boxes, including boxes that were never shown.
        /// </summary>
        private void EndTargetUpdating()
        {
            lbT1ScoreA.Content = "";
            lbT1ScoreB.Content = "";
            lbT2ScoreA.Content = "";
            lbT2ScoreB.Content = "";
            lbT3ScoreA.Content = "";
            lbT3ScoreB.Content = "";
            lbT4ScoreA.Content = "";
            lbT4ScoreB.Content = "";
        }

        /// <summary>
        /// Scales a goal count to the bar width, capped at the full width: with boxWidthMultiple
        /// 400 the full width is 190, so 8 of 10 goals gives 0.8 × 190 = 152, while 12 of 10 gives
        /// 190.
        /// </summary>
        private double CalculateScoreBarFillWidth(double goalsNow, double maxGoals)
        {
            // When maxGoals is zero and goalsNow is zero or more, this test fails and the full
            // width is returned without dividing.
            if (goalsNow < maxGoals)
            {
                return goalsNow / maxGoals * getBarMaxWidth();
            }
            else
            {
                return getBarMaxWidth();
            }
        }

        /// <summary>
        /// colors displayed scores depending on game result, (fires after score was updated in ui)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateScoreColors(object sender, DataTransferEventArgs e)
        {
            // Box controls are found by name, built from the loop index plus one: index 0
            // addresses lbT1ScoreA, lbT1ScoreB and the lbT1 bar labels.
            for (int i = 0; i < selectedSoccerTableNo.Count; i++)
            {
                SoccerTable table = GetTable(i);
                if (table == null) { continue; }

                bool scoreAColored = false;
                bool scoreBColored = false;

                // Colors are applied in a fixed order where later checks overwrite earlier ones:
                // final color first, then win, then draw; a side flagged both final and win ends
                // up in the win color.
                if (table.gameValues.isFinalA || table.gameValues.isFinalAB)
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColorFinalMultiple);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreA")).Foreground = new SolidColorBrush(color);
                    scoreAColored = true;
                }

                if (table.gameValues.isFinalB || table.gameValues.isFinalAB)
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColorFinalMultiple);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreB")).Foreground = new SolidColorBrush(color);
                    scoreBColored = true;
                }

                // Win coloring is per side, so a win for A leaves side B to the final check above
                // or the default below.
                if (table.gameValues.isWinA)
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColorWinMultiple);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreA")).Foreground = new SolidColorBrush(color);
                    scoreAColored = true;
                }

                if (table.gameValues.isWinB)
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColorWinMultiple);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreB")).Foreground = new SolidColorBrush(color);
                    scoreBColored = true;
                }

                // A draw overrides everything above and colors both sides alike.
                if (table.gameValues.isDraw)
                {

                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColorDrawMultiple);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreA")).Foreground = new SolidColorBrush(color);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreB")).Foreground = new SolidColorBrush(color);
                    scoreBColored = true;
                    scoreAColored = true;
                }

                // The default font color is only used for a side none of the result flags touched,
                // which resets colors left from an earlier game state.
                if (!scoreAColored) 
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColor);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreA")).Foreground = new SolidColorBrush(color);
                }

                if (!scoreBColored) 
                {
                    Color color = HexToColorConverter.convertToColor(monitorPackage.fontColor);
                    ((Label)FindName("lbT" + (i + 1) + "ScoreB")).Foreground = new SolidColorBrush(color);
                }

                ((Label)FindName("lbT" + (i + 1) + "ScoreBarInnerA")).Width = 
                    CalculateScoreBarFillWidth(table.gameValues.scoreA,table.winGoals);
                ((Label)FindName("lbT" + (i + 1) + "ScoreBarInnerB")).Width = 
                    CalculateScoreBarFillWidth(table.gameValues.scoreB, table.winGoals);
            }

            // if not moved for 10 seconds, mouse cursor will be invisible
            if (lastMouseMove < DateTime.Now.AddSeconds(-10))
            {
                // lastMouseMove starts at DateTime.MinValue, so before any mouse movement the
                // first score update already hides the cursor; Window_MouseMove brings it back.
                Cursor = Cursors.None;
            }
        }


        /// <summary>
    /// Button-Event zum schließen des Fensters
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btClose_Click(object sender, RoutedEventArgs e)
        {
            // Same order as HandleEsc: web updating flags first, then score labels, then close.
            EndWebUpdating();
            EndTargetUpdating();
            this.Close();
        }

        /// <summary>
        /// The clicked Border's Tag must hold the zero-based box index; it is converted with
        /// Convert.ToInt32 and used to pick the firmware id from the selection. Unlike OpenWebRc,
        /// no streaming or server connection check is made before opening the viewer.
        /// </summary>
        public void remoteControl_Click(object sender, MouseButtonEventArgs e)
        {
            // A Tag beyond the selection makes ElementAt throw, so each Border's Tag has to match
            // a filled box.
            int tableNumberIndex = Convert.ToInt32(((Border)sender).Tag);
            if (tblCommander != null)
            {
                RemoteControlViewer rcv = new RemoteControlViewer();
                rcv.ShowRemoteControlWindow(
                    selectedSoccerTableNo.ElementAt(tableNumberIndex),
                    tblCommander.globalSettings
                );
            }
        }

        /// <summary>
        /// Full bar width for one side: half of the box width minus 10, or 0 for boxes narrower
        /// than 10; a box width of 400 gives 190.
        /// </summary>
        private double getBarMaxWidth()
        {
            if (monitorPackage.boxWidthMultiple < 10)
            {
                return 0;
            }

            return monitorPackage.boxWidthMultiple / 2 - 10;
        }

        /// <summary>
        /// setzt die einstellungen am Fenster
        /// </summary>
        private void StyleWindow(MonitorPackage package, bool isExample)
        {
            // Styles all four boxes alike whether or not they are visible, so showing another box
            // later needs no extra styling. isExample is true in preview mode, where sample
            // content is written at the end instead of live data.
            Color fontColor = HexToColorConverter.convertToColor(package.fontColor);
            Color backgroundColor = HexToColorConverter.convertToColor(package.backgroundColor);
            Color historyFontColor = HexToColorConverter.convertToColor(package.historyFontColor);
            Color historyBackgroundColor = HexToColorConverter.convertToColor(package.historyBackgroundColor);
            Color boxBackgroundColor = HexToColorConverter.convertToColor(package.boxBackgroundColor);
            Color fontColorCornerTop = HexToColorConverter.convertToColor(package.fontColorCornerTop);
            Color fontColorCornerBottom = HexToColorConverter.convertToColor(package.fontColorCornerBottom);

            //default Schriftart
            lbT1Tablename.FontSize = package.fontSizeTablenameMultiple;
            lbT1GameModus.FontSize = package.fontSizeMultiple;
            lbT1PlayerA.FontSize = package.fontSizeMultiple;
            lbT1PlayerB.FontSize = package.fontSizeMultiple;
            lbT1ScoreA.FontSize = package.fontSizeScoreMultiple;
            lbT1DoubleDot.FontSize = package.fontSizeScoreMultiple;
            lbT1ScoreB.FontSize = package.fontSizeScoreMultiple;
            lbGameHistoryT1.FontSize = package.historyFontSizeMultiple;

            lbT2Tablename.FontSize = package.fontSizeTablenameMultiple;
            lbT2GameModus.FontSize = package.fontSizeMultiple;
            lbT2PlayerA.FontSize = package.fontSizeMultiple;
            lbT2PlayerB.FontSize = package.fontSizeMultiple;
            lbT2ScoreA.FontSize = package.fontSizeScoreMultiple;
            lbT2DoubleDot.FontSize = package.fontSizeScoreMultiple;
            lbT2ScoreB.FontSize = package.fontSizeScoreMultiple;
            lbGameHistoryT2.FontSize = package.historyFontSizeMultiple;

            lbT3Tablename.FontSize = package.fontSizeTablenameMultiple;
            lbT3GameModus.FontSize = package.fontSizeMultiple;
            lbT3PlayerA.FontSize = package.fontSizeMultiple;
            lbT3PlayerB.FontSize = package.fontSizeMultiple;
            lbT3ScoreA.FontSize = package.fontSizeScoreMultiple;
            lbT3DoubleDot.FontSize = package.fontSizeScoreMultiple;
            lbT3ScoreB.FontSize = package.fontSizeScoreMultiple;
            lbGameHistoryT3.FontSize = package.historyFontSizeMultiple;

            lbT4Tablename.FontSize = package.fontSizeTablenameMultiple;
            lbT4GameModus.FontSize = package.fontSizeMultiple;
            lbT4PlayerA.FontSize = package.fontSizeMultiple;
            lbT4PlayerB.FontSize = package.fontSizeMultiple;
            lbT4ScoreA.FontSize = package.fontSizeScoreMultiple;
            lbT4DoubleDot.FontSize = package.fontSizeScoreMultiple;
            lbT4ScoreB.FontSize = package.fontSizeScoreMultiple;
            lbGameHistoryT4.FontSize = package.historyFontSizeMultiple;

            //default Font Family
            FontFamily familyDefault = new FontFamily(package.fontFamily);
            // Both FontFamily objects are shared by every label that takes them.
            FontFamily familyHistory = new FontFamily(package.historyFontFamily);

            lbT1Tablename.FontFamily = familyDefault;
            lbT1GameModus.FontFamily = familyDefault;
            lbT1PlayerA.FontFamily = familyDefault;
            lbT1PlayerB.FontFamily = familyDefault;
            lbT1ScoreA.FontFamily = familyDefault;
            lbT1DoubleDot.FontFamily = familyDefault;
            lbT1ScoreB.FontFamily = familyDefault;
            lbGameHistoryT1.FontFamily = familyHistory;

            lbT2Tablename.FontFamily = familyDefault;
            lbT2GameModus.FontFamily = familyDefault;
            lbT2PlayerA.FontFamily = familyDefault;
            lbT2PlayerB.FontFamily = familyDefault;
            lbT2ScoreA.FontFamily = familyDefault;
            lbT2DoubleDot.FontFamily = familyDefault;
            lbT2ScoreB.FontFamily = familyDefault;
            lbGameHistoryT2.FontFamily = familyHistory;

            lbT3Tablename.FontFamily = familyDefault;
            lbT3GameModus.FontFamily = familyDefault;
            lbT3PlayerA.FontFamily = familyDefault;
            lbT3PlayerB.FontFamily = familyDefault;
            lbT3ScoreA.FontFamily = familyDefault;
            lbT3DoubleDot.FontFamily = familyDefault;
            lbT3ScoreB.FontFamily = familyDefault;
            lbGameHistoryT3.FontFamily = familyHistory;

            lbT4Tablename.FontFamily = familyDefault;
            lbT4GameModus.FontFamily = familyDefault;
            lbT4PlayerA.FontFamily = familyDefault;
            lbT4PlayerB.FontFamily = familyDefault;
            lbT4ScoreA.FontFamily = familyDefault;
            lbT4DoubleDot.FontFamily = familyDefault;
            lbT4ScoreB.FontFamily = familyDefault;
            lbGameHistoryT4.FontFamily = familyHistory;

            //default Font color
            SolidColorBrush fontDefaultColorBrush = new SolidColorBrush(fontColor);
            SolidColorBrush fontHistoryColorBrush = new SolidColorBrush(historyFontColor);
            SolidColorBrush fontTopCornerColorBrush = new SolidColorBrush(fontColorCornerTop);
            SolidColorBrush fontBottomCornerColorBrush = new SolidColorBrush(fontColorCornerBottom);

            // In preview mode, or when showInUse is off, table names take the plain font color;
            // otherwise each selected table's name color is bound to its occupied flag, and the
            // name labels of unselected boxes are not set here.
            if (!package.showInUse || isExample)
            {
                lbT1Tablename.Foreground = fontDefaultColorBrush;
                lbT2Tablename.Foreground = fontDefaultColorBrush;
                lbT3Tablename.Foreground = fontDefaultColorBrush;
                lbT4Tablename.Foreground = fontDefaultColorBrush;
            }
            else
            {
                // One binding per selected id; BindTableNameFontColor maps index 0 to box 1 and so
                // on.
                for (int i = 0; i < selectedSoccerTableNo.Count; i++)
                {
                    BindTableNameFontColor(i);
                }
            }

            lbT1GameModus.Foreground = fontDefaultColorBrush;
            lbT1PlayerA.Foreground = fontDefaultColorBrush;
            lbT1PlayerB.Foreground = fontDefaultColorBrush;
            lbT1DoubleDot.Foreground = fontDefaultColorBrush;
            lbT1ScoreA.Foreground = fontDefaultColorBrush;
            lbT1ScoreB.Foreground = fontDefaultColorBrush;
            lbGameHistoryT1.Foreground = fontHistoryColorBrush;

            lbT2GameModus.Foreground = fontDefaultColorBrush;
            lbT2PlayerA.Foreground = fontDefaultColorBrush;
            lbT2PlayerB.Foreground = fontDefaultColorBrush;
            lbT2DoubleDot.Foreground = fontDefaultColorBrush;
            lbT2ScoreA.Foreground = fontDefaultColorBrush;
            lbT2ScoreB.Foreground = fontDefaultColorBrush;
            lbGameHistoryT2.Foreground = fontHistoryColorBrush;

            lbT3GameModus.Foreground = fontDefaultColorBrush;
            lbT3PlayerA.Foreground = fontDefaultColorBrush;
            lbT3PlayerB.Foreground = fontDefaultColorBrush;
            lbT3DoubleDot.Foreground = fontDefaultColorBrush;
            lbT3ScoreA.Foreground = fontDefaultColorBrush;
            lbT3ScoreB.Foreground = fontDefaultColorBrush;
            lbGameHistoryT3.Foreground = fontHistoryColorBrush;

            lbT4GameModus.Foreground = fontDefaultColorBrush;
            lbT4PlayerA.Foreground = fontDefaultColorBrush;
            lbT4PlayerB.Foreground = fontDefaultColorBrush;
            lbT4DoubleDot.Foreground = fontDefaultColorBrush;
            lbT4ScoreA.Foreground = fontDefaultColorBrush;
            lbT4ScoreB.Foreground = fontDefaultColorBrush;
            lbGameHistoryT4.Foreground = fontHistoryColorBrush;

            // The info label in the top corner and the time label in the bottom corner each have
            // their own color from the package.
            lbInfo.Foreground = fontTopCornerColorBrush;
            lbTime.Foreground = fontBottomCornerColorBrush;
                
            //backgrounds
            SolidColorBrush backgroundColorBrush = new SolidColorBrush(backgroundColor);
            SolidColorBrush backgroundHistoryColorBrush = new SolidColorBrush(historyBackgroundColor);
            SolidColorBrush boxBackgroundColorBrush = new SolidColorBrush(boxBackgroundColor);

            // The solid background can be replaced further down by a background image brush when
            // video is off and an image is named.
            gridBg.Background = backgroundColorBrush;
            lbGameHistoryT1.Background = backgroundHistoryColorBrush;
            lbGameHistoryT2.Background = backgroundHistoryColorBrush;
            lbGameHistoryT3.Background = backgroundHistoryColorBrush;
            lbGameHistoryT4.Background = backgroundHistoryColorBrush;
            border1.Background = boxBackgroundColorBrush;
            border2.Background = boxBackgroundColorBrush;
            border3.Background = boxBackgroundColorBrush;
            border4.Background = boxBackgroundColorBrush;

            //history margin
            Thickness historyMargin = new Thickness(package.historyMargin, 0, 0, 0);
            // Only the left margin comes from the package; the other three sides are zero.
            lbGameHistoryT1.Margin = historyMargin;
            lbGameHistoryT2.Margin = historyMargin;
            lbGameHistoryT3.Margin = historyMargin;
            lbGameHistoryT4.Margin = historyMargin;

            //opacity
            lbT1Tablename.Opacity = package.fontOpacity;
            lbT1GameModus.Opacity = package.fontOpacity;
            lbT1PlayerA.Opacity = package.fontOpacity;
            lbT1PlayerB.Opacity = package.fontOpacity;
            lbT1ScoreA.Opacity = package.fontOpacity;
            lbT1DoubleDot.Opacity = package.fontOpacity;
            lbT1ScoreB.Opacity = package.fontOpacity;
            // This changes the opacity of the brush assigned just above, so it must follow that
            // assignment; all four history labels share one brush, so the four lines set the same
            // brush.
            lbGameHistoryT1.Background.Opacity = package.historyOpacityMultiple;

            lbT2Tablename.Opacity = package.fontOpacity;
            lbT2GameModus.Opacity = package.fontOpacity;
            lbT2PlayerA.Opacity = package.fontOpacity;
            lbT2PlayerB.Opacity = package.fontOpacity;
            lbT2ScoreA.Opacity = package.fontOpacity;
            lbT2DoubleDot.Opacity = package.fontOpacity;
            lbT2ScoreB.Opacity = package.fontOpacity;
            lbGameHistoryT2.Background.Opacity = package.historyOpacityMultiple;

            lbT3Tablename.Opacity = package.fontOpacity;
            lbT3GameModus.Opacity = package.fontOpacity;
            lbT3PlayerA.Opacity = package.fontOpacity;
            lbT3PlayerB.Opacity = package.fontOpacity;
            lbT3ScoreA.Opacity = package.fontOpacity;
            lbT3DoubleDot.Opacity = package.fontOpacity;
            lbT3ScoreB.Opacity = package.fontOpacity;
            lbGameHistoryT3.Background.Opacity = package.historyOpacityMultiple;

            lbT4Tablename.Opacity = package.fontOpacity;
            lbT4GameModus.Opacity = package.fontOpacity;
            lbT4PlayerA.Opacity = package.fontOpacity;
            lbT4PlayerB.Opacity = package.fontOpacity;
            lbT4ScoreA.Opacity = package.fontOpacity;
            lbT4DoubleDot.Opacity = package.fontOpacity;
            lbT4ScoreB.Opacity = package.fontOpacity;
            lbGameHistoryT4.Background.Opacity = package.historyOpacityMultiple;

            // Same shared-brush pattern as the history background: the four borders hold one
            // brush, and its opacity is set after it was assigned.
            border1.Background.Opacity = package.boxBackgroundOpacityMultiple;
            border2.Background.Opacity = package.boxBackgroundOpacityMultiple;
            border3.Background.Opacity = package.boxBackgroundOpacityMultiple;
            border4.Background.Opacity = package.boxBackgroundOpacityMultiple;

            // Bar fill and bar border opacities are separate package values, so the fill can be
            // fainter or stronger than the outline.
            lbT1ScoreBarInnerA.Opacity = package.barOpacity;
            lbT1ScoreBarInnerB.Opacity = package.barOpacity;
            lbT2ScoreBarInnerA.Opacity = package.barOpacity;
            lbT2ScoreBarInnerB.Opacity = package.barOpacity;
            lbT3ScoreBarInnerA.Opacity = package.barOpacity;
            lbT3ScoreBarInnerB.Opacity = package.barOpacity;
            lbT4ScoreBarInnerA.Opacity = package.barOpacity;
            lbT4ScoreBarInnerB.Opacity = package.barOpacity;

            lbT1ScoreBarOuterA.Opacity = package.barBorderOpacityMultiple;
            lbT1ScoreBarOuterB.Opacity = package.barBorderOpacityMultiple;
            lbT2ScoreBarOuterA.Opacity = package.barBorderOpacityMultiple;
            lbT2ScoreBarOuterB.Opacity = package.barBorderOpacityMultiple;
            lbT3ScoreBarOuterA.Opacity = package.barBorderOpacityMultiple;
            lbT3ScoreBarOuterB.Opacity = package.barBorderOpacityMultiple;
            lbT4ScoreBarOuterA.Opacity = package.barBorderOpacityMultiple;
            lbT4ScoreBarOuterB.Opacity = package.barBorderOpacityMultiple;

            //border thickness
            lbT1ScoreBarOuterA.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT1ScoreBarOuterB.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT2ScoreBarOuterA.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT2ScoreBarOuterB.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT3ScoreBarOuterA.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT3ScoreBarOuterB.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT4ScoreBarOuterA.BorderThickness = new Thickness(package.barBorderThicknessMultiple);
            lbT4ScoreBarOuterB.BorderThickness = new Thickness(package.barBorderThicknessMultiple);

            //bar height
            lbT1ScoreBarInnerA.Height = package.barHeightMultiple;
            lbT1ScoreBarInnerB.Height = package.barHeightMultiple;
            lbT1ScoreBarOuterA.Height = package.barHeightMultiple;
            lbT1ScoreBarOuterB.Height = package.barHeightMultiple;

            lbT2ScoreBarInnerA.Height = package.barHeightMultiple;
            lbT2ScoreBarInnerB.Height = package.barHeightMultiple;
            lbT2ScoreBarOuterA.Height = package.barHeightMultiple;
            lbT2ScoreBarOuterB.Height = package.barHeightMultiple;

            lbT3ScoreBarInnerA.Height = package.barHeightMultiple;
            lbT3ScoreBarInnerB.Height = package.barHeightMultiple;
            lbT3ScoreBarOuterA.Height = package.barHeightMultiple;
            lbT3ScoreBarOuterB.Height = package.barHeightMultiple;

            lbT4ScoreBarInnerA.Height = package.barHeightMultiple;
            lbT4ScoreBarInnerB.Height = package.barHeightMultiple;
            lbT4ScoreBarOuterA.Height = package.barHeightMultiple;
            lbT4ScoreBarOuterB.Height = package.barHeightMultiple;

            //bar max width
            lbT1ScoreBarOuterA.Width = getBarMaxWidth();
            // Outer bars get the full width while the inner bars get a share of it from
            // CalculateScoreBarFillWidth, so the fill reads as a fraction of the outline.
            lbT1ScoreBarOuterB.Width = getBarMaxWidth();
            lbT2ScoreBarOuterA.Width = getBarMaxWidth();
            lbT2ScoreBarOuterB.Width = getBarMaxWidth();
            lbT3ScoreBarOuterA.Width = getBarMaxWidth();
            lbT3ScoreBarOuterB.Width = getBarMaxWidth();
            lbT4ScoreBarOuterA.Width = getBarMaxWidth();
            lbT4ScoreBarOuterB.Width = getBarMaxWidth();

            //logo
            if (!package.showLogo)
            {
                // Hidden rather than collapsed, so the logo keeps its space in the layout.
                imLogo.Visibility = Visibility.Hidden;
            }

            if (package.logoInvert)
            {
                // The inverted logo is loaded from an application resource pack URI, not from the
                // package folder.
                imLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Images/logo_black.png"));
            }

            imLogo.Opacity = package.logoOpacity;

            //history sizes
            if (package.historyWidthMultiple > 0)
            {
                // Zero or negative history sizes leave the sizes from the markup in place.
                lbGameHistoryT1.Width = package.historyWidthMultiple;
                lbGameHistoryT2.Width = package.historyWidthMultiple;
                lbGameHistoryT3.Width = package.historyWidthMultiple;
                lbGameHistoryT4.Width = package.historyWidthMultiple;
            }
            if (package.historyHeightMultiple > 0)
            {
                lbGameHistoryT1.Height = package.historyHeightMultiple;
                lbGameHistoryT2.Height = package.historyHeightMultiple;
                lbGameHistoryT3.Height = package.historyHeightMultiple;
                lbGameHistoryT4.Height = package.historyHeightMultiple;
            }

            // Video and images exclude each other: with showVideo on, the background and
            // foreground images are ignored.
            if (!package.showVideo)
            {
                // File names are appended directly to folderPath, so folderPath must carry its own
                // trailing separator and the result must form a valid absolute URI.
                if (package.backgroundImageMultiple != null && package.backgroundImageMultiple != "")
                {
                    gridBg.Background = getImage(package.folderPath + package.backgroundImageMultiple, package.backgroundStretch);
                }

                if (package.foregroundImageMultiple != null && package.foregroundImageMultiple != "")
                {
                    Image foregroundImage = new Image();
                    foregroundImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(package.folderPath + package.foregroundImageMultiple));
                    imFrontPic.Source = foregroundImage.Source;
                }
            }
            else
            {
                // Video playback is started by code, with UnloadedBehavior set to Manual;
                // videoPlayer_MediaEnded rewinds it when it ends.
                videoPlayer.Source = new Uri(package.folderPath + package.backgroundVideoMultiple);
                videoPlayer.UnloadedBehavior = MediaState.Manual;
                videoPlayer.Play();
            }

            //brightness
            if (tblCommander.globalSettings.monitorBrightness != null && tblCommander.globalSettings.monitorBrightness != 1)
            {
                // The brightness overlay gets the inverse of the setting as opacity: a brightness
                // of 0.7 gives an overlay opacity of 0.3, and a null or 1 setting leaves the
                // overlay as it is.
                lbBrightness.Opacity = 1 - (double)(tblCommander.globalSettings.monitorBrightness);
                lbBrightness.Visibility = Visibility.Visible;
            }

            //box positions
            if (package.boxPosYMultiple != 0)
            {
                // A zero position keeps the layout row height and column width from the markup;
                // any other value becomes a fixed pixel size.
                verticalRow.Height = new GridLength(package.boxPosYMultiple);
            }

            if (package.boxPosXMultiple != 0)
            {
                horizontalCol.Width = new GridLength(package.boxPosXMultiple);
            }

            //box width
            if (package.boxWidthMultiple > 0)
            {
                grScore1.Width = package.boxWidthMultiple;
                grScore2.Width = package.boxWidthMultiple;
                grScore3.Width = package.boxWidthMultiple;
                grScore4.Width = package.boxWidthMultiple;
            }

            //textalign caption
            if (package.textAlign.ToLower().Equals("left"))
            {
                // Only the value "left", in any letter case, changes the name and mode alignment;
                // any other value keeps the markup alignment.
                lbT1Tablename.HorizontalAlignment = HorizontalAlignment.Left;
                lbT1GameModus.HorizontalAlignment = HorizontalAlignment.Left;
                lbT2Tablename.HorizontalAlignment = HorizontalAlignment.Left;
                lbT2GameModus.HorizontalAlignment = HorizontalAlignment.Left;
                lbT3Tablename.HorizontalAlignment = HorizontalAlignment.Left;
                lbT3GameModus.HorizontalAlignment = HorizontalAlignment.Left;
                lbT4Tablename.HorizontalAlignment = HorizontalAlignment.Left;
                lbT4GameModus.HorizontalAlignment = HorizontalAlignment.Left;
            }

            //history align
            if (package.historyTextAlign.ToLower().Equals("left"))
            {
                lbGameHistoryT1.HorizontalContentAlignment = HorizontalAlignment.Left;
                lbGameHistoryT2.HorizontalContentAlignment = HorizontalAlignment.Left;
                lbGameHistoryT3.HorizontalContentAlignment = HorizontalAlignment.Left;
                lbGameHistoryT4.HorizontalContentAlignment = HorizontalAlignment.Left;
            }

            //history display style
            if (package.historyDisplayStyle.Equals("none"))
            {
                // Runs after the constructor's visibility choices, so "none" hides the history in
                // preview mode too.
                lbGameHistoryT1.Visibility = Visibility.Hidden;
                lbGameHistoryT2.Visibility = Visibility.Hidden;
                lbGameHistoryT3.Visibility = Visibility.Hidden;
                lbGameHistoryT4.Visibility = Visibility.Hidden;
            }

            // The checks are ordered so GetTable(0) is only reached outside preview mode; in
            // preview mode the selection is empty and GetTable(0) would return null.
            if (tblCommander.globalSettings.monitorShowTime.HasValue &&
                tblCommander.globalSettings.monitorShowTime.Value &&
                !isExample &&
                GetTable(0).isEditable)
            {
                lbTime.Visibility = Visibility.Visible;
            }

            if (!package.showGameModus)
            {
                lbT1GameModus.Visibility = Visibility.Hidden;
                lbT2GameModus.Visibility = Visibility.Hidden;
                lbT3GameModus.Visibility = Visibility.Hidden;
                lbT4GameModus.Visibility = Visibility.Hidden;
            }
            // The package type selects the score display: 0 shows score numbers and the colon with
            // no bars, 1 shows bars only, 2 shows numbers and bars without the colon, and any
            // other value hides numbers, colon and bars.
            if (!package.type.Equals(0))
            {
                if (!package.type.Equals(2))
                {
                    lbT1ScoreA.Visibility = Visibility.Hidden;
                    lbT1ScoreB.Visibility = Visibility.Hidden;
                    lbT2ScoreA.Visibility = Visibility.Hidden;
                    lbT2ScoreB.Visibility = Visibility.Hidden;
                    lbT3ScoreA.Visibility = Visibility.Hidden;
                    lbT3ScoreB.Visibility = Visibility.Hidden;
                    lbT4ScoreA.Visibility = Visibility.Hidden;
                    lbT4ScoreB.Visibility = Visibility.Hidden;
                }
            }
            // The colon between the scores is kept for type 0 only.
            if (!package.type.Equals(0))
            {
                lbT1DoubleDot.Visibility = Visibility.Hidden;
                lbT2DoubleDot.Visibility = Visibility.Hidden;
                lbT3DoubleDot.Visibility = Visibility.Hidden;
                lbT4DoubleDot.Visibility = Visibility.Hidden;
            }
            // Bars are kept for types 1 and 2 only.
            if (!package.type.Equals(1))
            {
                if (!package.type.Equals(2))
                {
                    lbT1ScoreBarInnerA.Visibility = Visibility.Hidden;
                    lbT1ScoreBarInnerB.Visibility = Visibility.Hidden;
                    lbT1ScoreBarOuterA.Visibility = Visibility.Hidden;
                    lbT1ScoreBarOuterB.Visibility = Visibility.Hidden;

                    lbT2ScoreBarInnerA.Visibility = Visibility.Hidden;
                    lbT2ScoreBarInnerB.Visibility = Visibility.Hidden;
                    lbT2ScoreBarOuterA.Visibility = Visibility.Hidden;
                    lbT2ScoreBarOuterB.Visibility = Visibility.Hidden;

                    lbT3ScoreBarInnerA.Visibility = Visibility.Hidden;
                    lbT3ScoreBarInnerB.Visibility = Visibility.Hidden;
                    lbT3ScoreBarOuterA.Visibility = Visibility.Hidden;
                    lbT3ScoreBarOuterB.Visibility = Visibility.Hidden;

                    lbT4ScoreBarInnerA.Visibility = Visibility.Hidden;
                    lbT4ScoreBarInnerB.Visibility = Visibility.Hidden;
                    lbT4ScoreBarOuterA.Visibility = Visibility.Hidden;
                    lbT4ScoreBarOuterB.Visibility = Visibility.Hidden;
                }
            }

            // Preview content fills all four boxes with sample names and scores, even when
            // maxTables hid some of them.
            if (isExample)
            {
                lbT1Tablename.Content = "Beispielkicker 1";
                lbT1GameModus.Content = "Gamemodus";
                lbT1ScoreA.Content = "8";
                lbT1ScoreB.Content = "4";
                lbT1PlayerA.Content = "SpielerT1 A";
                lbT1PlayerB.Content = "SpielerT1 B";
                // Sample bars go through the same width calculation as live data: 8 of 10 fills 80
                // percent of the bar.
                lbT1ScoreBarInnerA.Width = CalculateScoreBarFillWidth(8.0, 10.0);
                lbT1ScoreBarInnerB.Width = CalculateScoreBarFillWidth(4.0, 10.0);

                lbT2Tablename.Content = "Beispielkicker 2";
                lbT2GameModus.Content = "Gamemodus";
                lbT2ScoreA.Content = "2";
                lbT2ScoreB.Content = "4";
                lbT2PlayerA.Content = "SpielerT2 A";
                lbT2PlayerB.Content = "SpielerT2 B";
                lbT2ScoreBarInnerA.Width = CalculateScoreBarFillWidth(2.0, 10.0);
                lbT2ScoreBarInnerB.Width = CalculateScoreBarFillWidth(4.0, 10.0);

                lbT3Tablename.Content = "Beispielkicker 3";
                lbT3GameModus.Content = "Gamemodus";
                lbT3ScoreA.Content = "2";
                lbT3ScoreB.Content = "10";
                lbT3PlayerA.Content = "SpielerT3 A";
                lbT3PlayerB.Content = "SpielerT3 B";
                lbT3ScoreBarInnerA.Width = CalculateScoreBarFillWidth(2.0, 10.0);
                // A score equal to the goal limit fills the whole bar: 10 of 10 returns the full
                // width.
                lbT3ScoreBarInnerB.Width = CalculateScoreBarFillWidth(10.0, 10.0);

                lbT4Tablename.Content = "Beispielkicker 4";
                lbT4GameModus.Content = "Gamemodus";
                lbT4ScoreA.Content = "10";
                lbT4ScoreB.Content = "11";
                lbT4PlayerA.Content = "SpielerT4 A";
                lbT4PlayerB.Content = "SpielerT4 B";
                // The fourth sample uses 12 as the limit, showing 10 and 11 goals as partial bars.
                lbT4ScoreBarInnerA.Width = CalculateScoreBarFillWidth(10.0, 12.0);
                lbT4ScoreBarInnerB.Width = CalculateScoreBarFillWidth(11.0, 12.0);

                StringBuilder sb = new StringBuilder();
                // The number of sample lines comes from monitorPackage, not from the package
                // argument; the template per line follows historyTextType, with 1 and 2 picking
                // the two timed formats and any other value the short one, as BindHistoryListType
                // does.
                for (int i = 0; i < monitorPackage.historyMaxValuesMultiple; i++)
                {
                    if (package.historyTextType.Equals(1))
                    {
                        sb.AppendLine("HOUR:MIN Uhr - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 - (DURATION min)");
                    }
                    else if (package.historyTextType.Equals(2))
                    {
                        sb.AppendLine("HOUR:MIN h - TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)");
                    }
                    else
                    {
                        sb.AppendLine("TEAM1 vs. TEAM2 - SCORE1 : SCORE2 (DURATION min)");
                    }
                }
                // The same sample text is written into all four history lists.
                lbGameHistoryT1.Content = sb.ToString();
                lbGameHistoryT2.Content = sb.ToString();
                lbGameHistoryT3.Content = sb.ToString();
                lbGameHistoryT4.Content = sb.ToString();
            }
        }
        /// <summary>
        /// Beenden des Event-updatens, da das Monitor-Fenster geschlossen wird
        /// </summary>
        private void EndWebUpdating()
        {
            // Tables that no longer resolve are skipped; GetTable is called twice per table, once
            // for the check and once for the write.
            for (int i = 0; i < selectedSoccerTableNo.Count; i++)
            {
                if (GetTable(i) != null)
                {
                    GetTable(i).webUpdating = false;
                }
            }
        }

        /// <summary>
        /// Binds one history label's Content to the chosen history string of the table at
        /// listItemNr; the source object is fixed when the binding is made, so a later change of
        /// selection needs a new binding.
        /// </summary>
        private void BindHistoryListType(int listItemNr, int typeNumber)
        {
            Binding binding = new Binding();

            // Indexes the selection directly, so listItemNr must be within the selected ids; the
            // constructor only calls this for filled slots.
            binding.Source = tblCommander.GetTableByFirmwareId(selectedSoccerTableNo[listItemNr]);
            // The converter receives the maximum number of history entries as its parameter.
            binding.Converter = new HistoryListToLabelSizeConverter();
            binding.ConverterParameter = monitorPackage.historyMaxValuesMultiple;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Type 1 binds the German string, type 2 the English one, and any other value the
            // short string, matching the preview templates in StyleWindow.
            switch (typeNumber)
            {
                case 1:
                    binding.Path = new PropertyPath("gameValues.gameStatisticsList.historyGermanString");
                    break;
                case 2:
                    binding.Path = new PropertyPath("gameValues.gameStatisticsList.historyEnglishString");
                    break;
                default:
                    binding.Path = new PropertyPath("gameValues.gameStatisticsList.historyShortString");
                    break;
            }

            // Indexes 1 to 3 bind boxes 2 to 4; index 0 and any other value fall back to box 1.
            switch (listItemNr)
            {
                case 1:
                    lbGameHistoryT2.SetBinding(Label.ContentProperty, binding);
                    break;
                case 2:
                    lbGameHistoryT3.SetBinding(Label.ContentProperty, binding);
                    break;
                case 3:
                    lbGameHistoryT4.SetBinding(Label.ContentProperty, binding);
                    break;
                default:
                    lbGameHistoryT1.SetBinding(Label.ContentProperty, binding);
                    break;
            }
        }

        /// <summary>
        /// Binds a table name's Foreground to the table's occupied flag, so the name color follows
        /// occupancy without code running on each change.
        /// </summary>
        private void BindTableNameFontColor(int tableIndex)
        {
            Binding binding = new Binding();

            binding.Source = tblCommander.GetTableByFirmwareId(selectedSoccerTableNo[tableIndex]);
            binding.Converter = new BoolToColorConverter();
            // The converter parameter joins the package's occupied color and a second fixed color
            // with a hyphen, and BoolToColorConverter chooses from the two by the flag.
            binding.ConverterParameter = monitorPackage.fontColorOccupied + "-00FF00";
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("gameValues.isOccupied");

            // Same index-to-box mapping as BindHistoryListType: 1 to 3 pick boxes 2 to 4,
            // everything else box 1.
            switch (tableIndex)
            {
                case 1:
                    lbT2Tablename.SetBinding(Label.ForegroundProperty, binding);
                    break;
                case 2:
                    lbT3Tablename.SetBinding(Label.ForegroundProperty, binding);
                    break;
                case 3:
                    lbT4Tablename.SetBinding(Label.ForegroundProperty, binding);
                    break;
                default:
                    lbT1Tablename.SetBinding(Label.ForegroundProperty, binding);
                    break;
            }
        }

        /// <summary>
        /// Each of the four buttons passes its zero-based box index to OpenWebRc.
        /// </summary>
        public void btRc1_Click(object sender, RoutedEventArgs e)
        {
            OpenWebRc(0);
        }

        public void btRc2_Click(object sender, RoutedEventArgs e)
        {
            OpenWebRc(1);
        }

        public void btRc3_Click(object sender, RoutedEventArgs e)
        {
            OpenWebRc(2);
        }

        public void btRc4_Click(object sender, RoutedEventArgs e)
        {
            OpenWebRc(3);
        }

        /// <summary>
        /// Opens the remote control viewer for the table in box no, only when the table exists, has
        /// remoteStreaming on and the server connection check passes; otherwise the click does
        /// nothing.
        /// </summary>
        public void OpenWebRc(int no)
        {
            var table = GetTable(no);

            // The connection check runs last, so it is skipped for missing or non-streaming
            // tables.
            if (table != null && table.remoteStreaming && 
                InternetHelper.CheckForServerConnection(true))
            {
                RemoteControlViewer rcv = new RemoteControlViewer();

                // The viewer is given the table's kickerNo, whereas remoteControl_Click passes the
                // firmware id from the selection.
                rcv.ShowRemoteControlWindow(table.kickerNo, tblCommander.globalSettings);
            }
        }

        /// <summary>
        /// Records the movement time that UpdateScoreColors compares against its 10 second limit,
        /// and shows the cursor again if it was hidden.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            lastMouseMove = DateTime.Now;
            // Only a cursor hidden by UpdateScoreColors is reset; any other cursor is left as it
            // is.
            if (Cursor != null && Cursor.Equals(Cursors.None))
            {
                Cursor = Cursors.Arrow;
            }
        }

        private void btSoundSettings_Click(object sender, RoutedEventArgs e)
        {
            // tblCommander is passed by ref, so the dialog can replace this window's field;
            // ShowDialog blocks until the dialog closes.
            SoundSettings soundSettings = new SoundSettings(ref tblCommander);
            soundSettings.ShowDialog();
        }

        private void videoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinding to the start and setting LoadedBehavior to Play makes the background video
            // loop.
            videoPlayer.Position = TimeSpan.Zero;
            videoPlayer.LoadedBehavior = MediaState.Play;
        }

        /// <summary>
        /// Builds a background brush from an image file; stretch false uses UniformToFill, stretch
        /// true keeps the ImageBrush default stretch.
        /// </summary>
        private ImageBrush getImage(string filepath, bool stretch)
        {
            Image tempImage = new Image();
            try
            {
                tempImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(filepath));
            }
            catch (Exception exc)
            {
                // A missing or invalid file is only logged; the method continues and returns a
                // brush with no image, so the background shows nothing instead of the solid color.
                log.Error("Monitor-Multiple Bilddatei nicht gefunden " + filepath, exc);
            }
            // tempImage only carries the loaded source to the brush and is never shown itself.
            ImageBrush image = new ImageBrush(tempImage.Source);
            if (!stretch)
            {
                image.Stretch = Stretch.UniformToFill;
            }
            return image;
        }
        #endregion
    }
}
