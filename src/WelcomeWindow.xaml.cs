/*
 * Shows either a timed version splash or an about window, depending on withDetails. Without
 * details, the details grid is hidden, and a DispatcherTimer closes the window after five seconds.
 * If versioncheck was set, the client update check then starts. With details, the window gets a
 * border, grows by 40 units and fills its credit and info lines from Translator, collapsing lines
 * whose text is empty. No timer is started in that case, so the about window stays open until the
 * user closes it.
 */
using privaLia.Global;
using privaLia.Utils;
using System;
using System.Windows;
using System.Windows.Threading;

namespace privaLia
{
    public partial class WelcomeWindow : Window
    {
        private bool _versionCheck = false;

        public WelcomeWindow(bool withDetails, bool versioncheck)
        {
            InitializeComponent();
            this._versionCheck = versioncheck;
            const uint majorVersion = 4;
            const uint minorVersion = 8;
            // With the constants 4 and 8, this sets the text to "Version 4.8".
            tbVersion.Text = "Version " + majorVersion.ToString() + "." + minorVersion.ToString();

            if (withDetails)
            {
                this.WindowStyle = WindowStyle.SingleBorderWindow;
                this.Height += 40;
                gDetails.Visibility = Visibility.Visible;
                tbDeveloper.Text = Translator.Get("about.developer");
                // Next(0, 2) returns 0 or 1, so each order of the two developer credits appears
                // about half the time.
                if (new System.Random().Next(0, 2) == 0)
                {
                    tbDeveloperValue.Text = @"Jonas Beispiel &  Lukas Muster";
                }
                else { tbDeveloperValue.Text = @"Lukas Muster & Jonas Beispiel"; };

                tbLine1.Text = Translator.Get("about.line1");
                // An empty translation collapses the line instead of leaving a blank row.
                if (tbLine1.Text.Equals("")) { tbLine1.Visibility = Visibility.Collapsed; }
                tbLine1Value.Text = Translator.Get("about.line1Value");
                if (tbLine1Value.Text.Equals("")) { tbLine1.Visibility = Visibility.Collapsed; }

                tbLine2.Text = Translator.Get("about.line2");
                if (tbLine2.Text.Equals("")) { tbLine2.Visibility = Visibility.Collapsed; }
                tbLine2Value.Text = Translator.Get("about.line2Value");
                if (tbLine2Value.Text.Equals("")) { tbLine2.Visibility = Visibility.Collapsed; return; }
            }
            else
            {
                gDetails.Visibility = Visibility.Collapsed;
                // Only the plain splash closes itself; the detailed window never starts this
                // timer.
                StartCloseTimer();
            }
        }

        /// <summary>
        /// Schließt die Splashscreen
        /// </summary>
        private void StartCloseTimer()
        {
            DispatcherTimer closeTimer = new DispatcherTimer();
            closeTimer.Interval = TimeSpan.FromMilliseconds(5000);
            closeTimer.Tick += new EventHandler(this.TimerTick);
            closeTimer.Start();
        }

        /// <summary>
        /// Wird aufgerufen um den Timer anzuhalten, das Window zu schließen und den Versionscheck zu machen.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            // Stopping the timer and unhooking this handler makes the tick run once and drops the
            // timer's reference to this window.
            if (sender == null) { return; }
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            timer.Tick -= this.TimerTick;
            Close();
            if (this._versionCheck)
            {
                // The update check runs only after Close, so the splash is already gone when it
                // starts.
                InternetHelper.CheckForClientUpdate(3000, false);
            }
        }
    }
}
