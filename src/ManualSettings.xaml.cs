/*
 * Dialog for editing the idle-monitor instruction text, QR text, font size and the automatic-text
 * and show-QR flags in tblCommander.globalSettings. Stored text marks line breaks with the token
 * UMBRUCH, which becomes Environment.NewLine for editing and is turned back on save. While
 * automatic text is on, the text boxes show a placeholder and the preset buttons are disabled; the
 * constructor and cbAutoManual_Click apply the same switch. Nothing is written to the settings
 * until btSave_Click has validated the input.
 */
using privaLia.Global;
using privaLia.Tournament;
using privaLia.Utils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace privaLia
{

    public partial class ManualSettings : Window
    {
        private TableCommander tblCommander;

        public ManualSettings(ref TableCommander tblCommander)
        {            
            this.InitializeComponent();
            this.tblCommander = tblCommander;
            // Fields are filled from the stored settings first, and the automatic-text branch
            // below may then overwrite them with the placeholder.
            tbInput.Text = tblCommander.globalSettings.monitorIdleVideoInstructions.Replace("UMBRUCH", Environment.NewLine);
            tbQr.Text = tblCommander.globalSettings.monitorIdleVideoQrText;
            tbFontSize.Text = tblCommander.globalSettings.monitorIdleFontSize.ToString();
            this.cbAutoManual.IsChecked = tblCommander.globalSettings.monitorIdleAutotext;
            this.cbShowQrCode.IsChecked = tblCommander.globalSettings.monitorShowQrCode;

            // The font size box and the show-QR check box stay editable in automatic mode.
            if (tblCommander.globalSettings.monitorIdleAutotext == true)
            {
                tbInput.Text = "[Automatisch]";
                tbQr.Text = "[Automatisch]";
                tbInput.IsEnabled = false;
                btManualCard.IsEnabled = false;
                btManualCoin.IsEnabled = false;
                btManualQr.IsEnabled = false;
                btManualToken.IsEnabled = false;
                btManualFree.IsEnabled = false;
                tbQr.IsEnabled = false;
            }
        }

        private void btManualCoin_Click(object sender, RoutedEventArgs e)
        {
            // Each preset button loads a translated template in the current language culture. The
            // coin preset picks a different key when paymentType is "coinleft". Presets change
            // only the text box, not the settings.
            string text = tblCommander.globalSettings.paymentType == "coinleft" ? "manual.coinleft.text" : "manual.coin.text";
            tbInput.Text = Translator.Get(text, tblCommander.globalSettings.langCulture).Replace("UMBRUCH", Environment.NewLine);
        }
        private void btManualCard_Click(object sender, RoutedEventArgs e)
        {
            tbInput.Text = Translator.Get("manual.card.text", tblCommander.globalSettings.langCulture).Replace("UMBRUCH", Environment.NewLine);
        }
        private void btManualFree_Click(object sender, RoutedEventArgs e)
        {
            tbInput.Text = Translator.Get("manual.free.text", tblCommander.globalSettings.langCulture).Replace("UMBRUCH", Environment.NewLine);
        }
        private void btManualQr_Click(object sender, RoutedEventArgs e)
        {
            tbInput.Text = Translator.Get("manual.qrcode.text", tblCommander.globalSettings.langCulture).Replace("UMBRUCH", Environment.NewLine);
        }
        private void btManualToken_Click(object sender, RoutedEventArgs e)
        {
            tbInput.Text = Translator.Get("manual.token.text", tblCommander.globalSettings.langCulture).Replace("UMBRUCH", Environment.NewLine);
        }

        private void cbAutoManual_Click(object sender, RoutedEventArgs e)
        {
            if (cbAutoManual.IsChecked == true)
            {
                tbInput.Text = "[Automatisch]";
                tbQr.Text = "[Automatisch]";
                tbInput.IsEnabled = false;
                btManualCard.IsEnabled = false;
                btManualCoin.IsEnabled = false;
                btManualQr.IsEnabled = false;
                btManualToken.IsEnabled = false;
                btManualFree.IsEnabled = false;
                tbQr.IsEnabled = false;
            }
            else
            {
                // Turning automatic mode off restores the last stored texts and replaces the
                // placeholder.
                tbInput.Text = tblCommander.globalSettings.monitorIdleVideoInstructions.Replace("UMBRUCH", Environment.NewLine);
                tbQr.Text = tblCommander.globalSettings.monitorIdleVideoQrText;
                tbInput.IsEnabled = true;
                btManualCard.IsEnabled = true;
                btManualCoin.IsEnabled = true;
                btManualQr.IsEnabled = true;
                btManualToken.IsEnabled = true;
                btManualFree.IsEnabled = true;
                tbQr.IsEnabled = true;
            }
        }

        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            // In automatic mode the box holds the placeholder, so this check only rejects an empty
            // manual text.
            if (tbInput.Text == "")
            {
                Translator.ShowNote("manual.wrongmanual");
                return;
            }
            if (!Int32.TryParse(tbFontSize.Text, out Int32 fontSize))
            {
                Translator.ShowNote("manual.wrongfontsize");
                return;
            }
            // Font size is written before the mode branch, so it is kept in both modes.
            tblCommander.globalSettings.monitorIdleFontSize = fontSize;
            if (cbAutoManual.IsChecked == true)
            {
                // Automatic mode sets only the flag. The stored manual and QR texts stay as they
                // were, and the placeholder never reaches the settings.
                tblCommander.globalSettings.monitorIdleAutotext = true;
            }
            else
            {
                tblCommander.globalSettings.monitorIdleVideoInstructions = tbInput.Text.Replace(Environment.NewLine, "UMBRUCH");
                tblCommander.globalSettings.monitorIdleAutotext = false;
                tblCommander.globalSettings.monitorIdleVideoQrText = tbQr.Text;
            }
            tblCommander.globalSettings.monitorShowQrCode = this.cbShowQrCode.IsChecked;
            // Saves the whole settings object and then closes. An early return above leaves the
            // window open and the settings untouched.
            GlobalSettingsImportExport.Save(tblCommander.globalSettings);
            this.Close();
        }
    }
}
