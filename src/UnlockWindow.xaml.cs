/*
 * Shows a dialog for one table, titled with its name and number, whose button asks the
 * TableCommander to set the table's automatic death count; the window closes only once
 * table.settings0.deathCount is above zero, so it stays open while the count is zero or below.
 */
using privaLia.Global;
using privaLia.Settings;
using System.Windows;

namespace privaLia
{
    public partial class UnlockWindow : Window
    {
        private TableCommander tblCommander;
        private SoccerTable table;

        public UnlockWindow(TableCommander tblCommander, SoccerTable table)
        {
            InitializeComponent();
            this.tblCommander = tblCommander;
            this.table = table;
            Title = table.kickerNameString + " (" + table.kickerNo + ")";
            tbText.Text = Translator.Get("unlock.text");
            btUnlock.Content = Translator.Get("unlock.button");
        }

        private void btUnlock_Click(object sender, RoutedEventArgs e)
        {
            tblCommander.setAutoDeathCount(table);
            if (table.settings0.deathCount > 0)
            {
                Close();
            }
        }
    }
}
