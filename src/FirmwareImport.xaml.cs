/*
 * Dialog that lets the user choose a firmware source and loads that firmware as a list of strings
 * for the caller. The constructor fills the version list from the web service and binds the
 * controls to the commander and its selected table. The update button checks the chosen source and
 * asks for confirmation. It then fills dataList from the latest online firmware, a chosen online
 * version or a local .hfw file. A non-null dataList closes the dialog with DialogResult true, so
 * the caller reads dataList only after ShowDialog returns true.
 */
using privaLia.Converter;
using privaLia.Global;
using privaLia.Utils;
using privaLia.WebServices;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using WFForms = System.Windows.Forms;

namespace privaLia
{
    /// <summary>
    /// Interaktionslogik für FirmwareImport.xaml
    /// </summary>
    public partial class FirmwareImport : Window
    {
        private List<string> firmwareVersions;
        private List<string> _dataList;
        /// <summary>
        /// Holds the firmware lines that btUpdate_Click produces and that the opener reads after
        /// the dialog closes; it stays null until an update branch has run.
        /// </summary>
        public List<string> dataList { get { return _dataList; } set { _dataList = value; } }

        public FirmwareImport(ref TableCommander tblCommander)
        {
            this.InitializeComponent();

            //fill version list
            FillVersionListBox(tblCommander.globalSettings.webTimeout, tblCommander.globalSettings.logTime);

            // The window binds to the commander, while the manual-update radio button and the
            // file-path panel bind to the selected table, so their bindings resolve against that
            // table's properties.
            this.DataContext = tblCommander;
            rbManualUpdate.DataContext = tblCommander.GetSelectedTable();
            spFilePath.DataContext = tblCommander.GetSelectedTable();
        }


        public void FormClose()
        {
            // A false result tells the opener that no firmware was loaded.
            this.DialogResult = false;
            this.Close();
        }
        private void FillVersionListBox(int timeoutMillies, bool logTime = false)
        {
            // The web service call runs synchronously on the calling thread with the given
            // timeout, and the versions are added to the list box in the order it returns them.
            firmwareVersions = FirmwareUpdateWebservice.GetFirmwareVersions(timeoutMillies, logTime);
            foreach (string item in firmwareVersions)
            {
                lbVersions.Items.Add(item);
            }
        }

        private void btOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            using (WFForms.OpenFileDialog openFileDialog = new WFForms.OpenFileDialog())
            {
                openFileDialog.Title = Translator.Get("header.import.firmware");
                // Filter entries are label and pattern pairs separated by '|': .hfw files come
                // first and are the preselected filter, followed by all files.
                openFileDialog.Filter = Translator.Get("importexport.lannolinfirmware") + " (*.hfw)|*.hfw|" + Translator.Get("importexport.allfiles") + " (*.*)|*.*";

                if (openFileDialog.ShowDialog() == WFForms.DialogResult.OK)
                {
                    // Only the path is stored here; the file is opened later in btUpdate_Click,
                    // after the user confirms.
                    tbFilePath.Text = openFileDialog.FileName;
                    tbFilePath.ToolTip = openFileDialog.FileName;
                }
            }
        }

        private void btUpdate_Click(object sender, RoutedEventArgs e)
        {
            //check filepath
            if (lbVersions.SelectedItem == null && (bool)rbOnlineUpdateVersion.IsChecked)
            {
                Translator.ShowNote("noversionselected");
                return;
            }

            // Each source is validated only while its radio button is checked, so an empty file
            // path does not block an online update.
            if ((tbFilePath.Text == null || !File.Exists(tbFilePath.Text)) && (bool)rbManualUpdate.IsChecked)
            {
                Translator.ShowNote("nofileselected");
                return;
            }

            // If the user declines, DialogResult is left unset and the dialog stays open.
            if (Translator.ShowConfirmation("confirmfirmware"))
            {
                // The first checked radio button picks the source. The online branches return
                // early when CheckForServerConnection fails, which leaves the dialog open and
                // dataList unchanged.
                if ((bool)rbOnlineUpdate.IsChecked)
                {
                    //check internet
                    if (!InternetHelper.CheckForServerConnection(true)) return;
                    dataList = FirmwareUpdateWebservice.GetLatestFirmwareList();
                }
                else if ((bool)rbOnlineUpdateVersion.IsChecked)
                {
                    //check internet
                    if (!InternetHelper.CheckForServerConnection(true)) return;
                    dataList = FirmwareUpdateWebservice.GetFirmwareList((string)lbVersions.SelectedItem);
                }
                else if ((bool)rbManualUpdate.IsChecked)
                {
                    // The reader is disposed as soon as the file has been converted into the list
                    // of lines.
                    using (StreamReader sr = new StreamReader(tbFilePath.Text))
                    {
                        dataList = StreamReaderStringListConverter.StreamReaderToList(sr);
                    }
                }

                // A null list from any source closes the dialog with false, so the opener treats
                // it as a failed import.
                if (dataList != null)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
        }
    }
}
