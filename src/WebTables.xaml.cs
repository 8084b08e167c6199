/*
 * Lets the user manage web tables held by a shared TableCommander. The window binds to the
 * commander as its DataContext. It adds a table by looking up a typed numeric id through the
 * commander's live-match webservice, and it removes one by the id stored in a button's Tag. Adding
 * and removing each touch both the commander's table list and the global table settings, so each
 * table and its settings entry share one id.
 */
using privaLia.Global;
using privaLia.Utils;
using System.Windows;

namespace privaLia
{
    public partial class WebTables : Window
    {
        private TableCommander tblCommander;

        public WebTables(ref TableCommander tblCommander)
        {
            InitializeComponent();
            this.tblCommander = tblCommander;
            // Setting DataContext makes the XAML bindings resolve against the shared commander
            // instance.
            this.DataContext = tblCommander;
        }
        private void btOnlineScore_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the address to open, and Process.Start hands it to the
            // shell.
            System.Diagnostics.Process.Start(((System.Windows.Controls.Button)sender).Tag as string);
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must hold a boxed int, or this cast throws.
            int tableId = (int)((System.Windows.Controls.Button)sender).Tag;
            tblCommander.RemoveWebTableById(tableId);
            // The settings entry is removed with the same id as the table, so the two stay paired.
            tblCommander.globalSettings.RemoveTableSettingsElementById(tableId);
        }

        private void btOnlineTableAdd_Click(object sender, RoutedEventArgs e)
        {
            // Returns early, before any parsing or lookup, when no server connection is available.
            if (!InternetHelper.CheckForServerConnection(true)) { return; }
            int tableId;
            if (int.TryParse(tbNewId.Text, out tableId))
            {
                // Online Match abrufen
                LiveMatch.LiveMatchElement onlineMatch = tblCommander.liveMatchWebservice.GetLiveMatch(tableId, tblCommander.globalSettings.logTime);
                // A null result or a firmwareId of 0 or below counts as not found; for example,
                // typing 42 for an unknown match shows the webtablenotfound note with "42".
                if (onlineMatch != null && onlineMatch.firmwareId > 0)
                {
                    if (!TableCommanderUtils.TableExists(tblCommander, onlineMatch.firmwareId, true, true))
                    {
                        tblCommander.AddWebTable(LiveMatch.LiveMatchSoccerTableMapper.getSoccerTable(onlineMatch, tblCommander.globalSettings.logGameHistory));
                        // The settings entry is keyed by firmwareId rather than the typed id, the
                        // same key the existence check uses. The text box is cleared only after a
                        // successful add.
                        tblCommander.globalSettings.AddTableSettingsElement(new TableSettingElement(onlineMatch.firmwareId, false, null));
                        tbNewId.Text = "";
                    }
                    else { Translator.ShowNote("tableidalreadyexisting"); }
                }
                else { Translator.ShowNote("webtablenotfound", tbNewId.Text); }
            }
            else { Translator.ShowNote("isnotnumeric"); }
        }

        private void btStart_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btQuestion_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowInformation("webtable");
        }
    }
}
