/*
 * Modal dialog with a title, a text and an optional input box. Callers construct it and then call
 * one Show method, which labels the buttons through Translator and blocks in ShowDialog until a
 * button click sets returnValue and closes the window.
 */
using privaLia.Global;
using System.Windows;

namespace privaLia
{
    public partial class CustomMessageBox : Window
    {
        public bool returnValue { get; private set; }

        public CustomMessageBox(string title, string text, string input)
        {
            InitializeComponent();
            Title = title;
            tbText.Text = text;
            tbInput.Text = input;
        }

        public void ShowOk()
        {
            btYes.Content = Translator.Get("ok");
            btNo.Visibility = Visibility.Collapsed;
            ShowDialog();
        }

        public void ShowInfo()
        {
            ShowOk();
        }

        public void ShowYesNo()
        {
            btYes.Content = Translator.Get("yes");
            btNo.Content = Translator.Get("no");
            ShowDialog();
        }

        public string ShowInput(int maxLength)
        {
            tbInput.MaxLength = maxLength;
            tbInput.Visibility = Visibility.Visible;
            btYes.Content = Translator.Get("ok");
            btNo.Content = Translator.Get("cancel");
            ShowDialog();
            // returnValue is only true after btYes, so Cancel or closing the window any other way
            // returns the literal "ERROR" instead of the typed text.
            return returnValue ? tbInput.Text : "ERROR";
        }

        private void btYes_Click(object sender, RoutedEventArgs e)
        {
            returnValue = true;
            Close();
        }

        private void btNo_Click(object sender, RoutedEventArgs e)
        {
            returnValue = false;
            Close();
        }
    }
}
