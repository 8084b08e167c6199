/*
 * Shows a window for editing the program-wide settings held by a shared table commander. The
 * constructor points data bindings at the commander's globalSettings object, and one panel at the
 * commander itself, so edits go straight into those shared objects. Whether cashback can be edited
 * is decided once, when the window is built, from a lock flag and the developer login. Each help
 * button shows a translated information text chosen by a fixed key. The payment type combo box is
 * kept in step with the settings by hand in both directions.
 */
using privaLia.Global;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace privaLia
{
    public partial class GeneralSettings : Window
    {
        /// <summary>
        /// Kept so the selection handler can write the payment type back after the constructor has
        /// run.
        /// </summary>
        private Global.TableCommander tblCommander;
        public GeneralSettings(ref privaLia.Global.TableCommander tblCommander)
        {
            this.tblCommander = tblCommander;
            // Must come before the DataContext assignments below, since the named controls they
            // use are created here and would still be null.
            InitializeComponent();
            SizeToContent = SizeToContent.WidthAndHeight;
            DataContext = tblCommander.globalSettings;
            // This panel binds against the commander itself, so its bindings resolve to commander
            // members rather than settings members.
            spAppTournament.DataContext = tblCommander;
            cbAppTournWebInterface.DataContext = tblCommander.globalSettings;
            dpAppTournWebInterfaceIn.DataContext = tblCommander.globalSettings;
            dpAppTournWebInterfaceOut.DataContext = tblCommander.globalSettings;

            // Lock set and no developer logged in disables the checkbox; if either is false it
            // stays enabled. This is not checked again if the login changes while the window is
            // open.
            if (tblCommander.globalSettings.cashBackLock && !tblCommander.isDevLoggedIn)
            {
                cbAutomaticCashback.IsEnabled = false;
            }
            else
            {
                cbAutomaticCashback.IsEnabled = true;
            }
            // Payment type is set by code, not by binding; if this changes the selection, the
            // handler below fires and writes the same value back.
            cbPaymentTypeSelect.SelectedValue = tblCommander.globalSettings.paymentType;

        }

        /// <summary>
        /// Each help button passes its own key to Translator.ShowInformation.
        /// </summary>
        private void btQuestionLm_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticlivematch");
        }

        private void btQuestionRc_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticremotecontrol");
        }

        private void btQuestionLog_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("loggamehistory");
        }

        private void btQuestionMonitor_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticmonitorstart");
        }

        private void btCashlessPayment_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticcashlesspayment");
        }

        private void btTimeSync_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automatictimesync");
        }

        private void btVersionWarning_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("suppressversionwarning");
        }

        private void btTimeWarning_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("suppresstimewarning");
        }

        private void btUserWebInterface_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("userwebinterface");
        }

        private void btMonitorSkinChange_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("monitorskinchange");
        }

        private void btCashBack_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticcashback");
        }

        private void btStandardColors_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("automaticstandardcolors");
        }

        private void btPaymentType_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("paymenttype");
        }

        private void btQuestionMonitorFastStart_Click(object sender, RoutedEventArgs e)
        {
            Global.Translator.ShowInformation("monitorfaststart");
        }

        private void cbPaymentTypeSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The as cast yields null when nothing is selected or the value is not a string, and
            // then the stored setting is left unchanged.
            string paymentType = cbPaymentTypeSelect.SelectedValue as string;    
            if (paymentType != null)
            {
                tblCommander.globalSettings.paymentType = paymentType;
            }

        }
    }
}
