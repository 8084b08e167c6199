/*
 * Holds one table's money time contexts and rebuilds moneyTimePanel on the UI thread, adding one
 * MoneyTimeBox for each context.
 */
using privaLia.Settings;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace privaLia.UserControls
{
    /// <summary>
    /// The money time rules of a table as the main window shows them, one MoneyTimeBox each in moneyTimePanel
    /// </summary>
    public class MoneyTimeContextList : ObservableCollection<MoneyTimeContext>
    {
        /// <summary>
        /// The panel is stored as an object and cast back on access; hasPanel tells whether one was
        /// ever set.
        /// </summary>
        private object _moneyTimePanel;
        public Panel moneyTimePanel { get { return (Panel)_moneyTimePanel; } set { _moneyTimePanel = value; } }
        public Window mainWindow { get; set; }
        public bool hasPanel { get { return _moneyTimePanel != null; } }

        public void ShowBoxes()
        {
            // BeginInvoke runs the rebuild on the window's UI thread, so ShowBoxes can be called
            // from other threads.
            mainWindow.Dispatcher.BeginInvoke((Action)(() =>
            {
                SettingInterface shown = moneyTimePanel.DataContext as SettingInterface; // the selected table's
                // Skips the rebuild when the panel currently shows another table's list. A panel
                // whose DataContext is not a SettingInterface is still rebuilt.
                if (shown != null && shown.moneyTimeContextList != this)
                    return;
                moneyTimePanel.Children.Clear();
                foreach (MoneyTimeContext context in this)
                {
                    MoneyTimeBox box = new MoneyTimeBox();
                    box.Values = context;
                    context.moneyTimeBox = box;
                    // Closing a box disables that rule and removes only that box from the panel;
                    // the context stays in this collection.
                    box.MoneyTimeBoxClosed += (sender, e) => { context.moneyTimeValue.enabled = false; moneyTimePanel.Children.Remove(box); };
                    moneyTimePanel.Children.Add(box);
                }
            }));
        }
    }
}
