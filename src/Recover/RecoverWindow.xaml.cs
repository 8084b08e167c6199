/*
 * Shows the recovery prompt in the current language. After confirmation it restores the newest
 * saved snapshot into the table, then logs in once and saves all three settings blocks. Any
 * failure shows an error box, and the window closes either way.
 */
using privaLia.Global;
using privaLia.Settings;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace privaLia.Recover
{
    /// <summary>
    /// Interaction logic for RecoverWindow.xaml
    /// </summary>
    public partial class RecoverWindow : Window
    {

        private TableCommander tblCommander;
        private SoccerTable table;

        public RecoverWindow(TableCommander tblCommander, SoccerTable readtable)
        {
            InitializeComponent();

            this.tblCommander = tblCommander;
            this.table = readtable;
            tbRecovermessage.Text = Translator.Get("recover.message");
            btAbort.Content = Translator.Get("recover.abort");
            btRecover.Content = Translator.Get("recover.restore");
        }
        private void btAbort_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btRecover_Click(object sender, RoutedEventArgs e)
        {
            if (Translator.ShowConfirmation("areusure"))
            {
                bool result = RecoverHelper.RecoverData(table);
                // Any safety level above 9 marks the recovery as failed. RecoverData has already
                // run at this point, so its snapshot stays marked as used.
                if (Math.Max(table.safetySettings.getParamSetting0.level ,
                    Math.Max(table.safetySettings.getParamSetting1.level, 
                    table.safetySettings.getParamSetting2.level)) > 9) result = false;

                // Because of &&, the login is attempted only when recovery succeeded. The combined
                // delegate calls SaveSettings0, SaveSettings1 and SaveSettings2 in that order.
                result = result && tblCommander.LoginAndAutoChange(
                    new TableCommander.DelAutoChange(tblCommander.SaveSettings0) + tblCommander.SaveSettings1 + tblCommander.SaveSettings2,
                    table);

                if (!result)
                {
                    Translator.ShowBox("Error", Translator.Get("recover.error"));
                }

                this.Close();
            }

        }
    }
}
