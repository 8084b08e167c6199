/*
 * Edits one MoneyTimeContext exposed through the Values dependency property. Radio buttons push
 * Values back to its binding source. The time combo boxes recompute a translated duration note,
 * and an end time that is not after the start counts as the next day. The close button raises
 * MoneyTimeBoxClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using privaLia.Global;
using privaLia.Settings;
using NodaTime;

namespace privaLia.UserControls
{
    /// <summary>
    /// Interaction logic for MoneyTimeBox.xaml
    /// </summary>
    public partial class MoneyTimeBox : UserControl
    {
        /// <summary>
        /// The PropertyMetadata default is a single MoneyTimeContext shared by every MoneyTimeBox
        /// that has no value of its own.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(MoneyTimeContext), typeof(MoneyTimeBox), new PropertyMetadata(new MoneyTimeContext()));

        public MoneyTimeContext Values
        {
            get { return (MoneyTimeContext)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }
        public IList<String> hours { get; set; }
        public IList<String> mins { get; set; }
        
        public MoneyTimeBox()
        {
            // SetCurrentValue changes the value without replacing a binding or local value set on
            // Values.
            SetCurrentValue(ValuesProperty, new MoneyTimeContext()); // own context until a value is bound
            InitializeComponent();
            this.border.DataContext = this;
            hours = new List<string>();
            for (int i = 0; i < 24; i++)
            {
                // "D2" pads to two digits, so 7 becomes "07"; the minute loop below yields twelve
                // entries, "00" to "55".
                hours.Add(i.ToString("D2"));
            }


            mins = new List<string>();
            for (int i = 0; i < 60; i += 5)
            {
                mins.Add(i.ToString("D2"));
            }
        }

        public event EventHandler MoneyTimeBoxClosed;

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            if (MoneyTimeBoxClosed != null)
                this.MoneyTimeBoxClosed(this, new EventArgs());
        }

        private void ValuesUpdateSource(object sender, RoutedEventArgs e)
        {
            ValuesUpdateSource();
        }
        private void ValuesUpdateSource(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ValuesUpdateSource();
        }
        /// <summary>
        /// Does nothing when Values is not bound; otherwise it writes the current Values object
        /// back to the bound source. The two overloads above let click handlers and value-changed
        /// handlers share this method.
        /// </summary>
        private void ValuesUpdateSource()
        {
            if (this.GetBindingExpression(ValuesProperty) != null)
                this.GetBindingExpression(ValuesProperty).UpdateSource();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(rbSpecialPrice.IsChecked == true || rbBlock.IsChecked == true)
            {
                // Convert.ToInt32 turns a null selection into 0, so an unselected box counts as
                // 00.
                int fromH = Convert.ToInt32(cbTimeFromHour.SelectedValue);
                int fromM = Convert.ToInt32(cbTimeFromMinute.SelectedValue);
                int toH = Convert.ToInt32(cbTimeToHour.SelectedValue);
                int toM = Convert.ToInt32(cbTimeToMinute.SelectedValue);
                TimeSpan start = new TimeSpan(fromH, fromM, 0);
                TimeSpan end = new TimeSpan(toH, toM, 0);
                // Example: from 22:30 to 01:15, end is not after start, so a day is added: 25:15 −
                // 22:30 = 2:45, shown as "2" hours and "45" minutes. Equal start and end count as
                // 24 hours, and Days*24 below shows that case as "24" rather than "0".
                if (end <= start)
                {
                    end = end.Add(TimeSpan.FromDays(1));
                }
                TimeSpan duration = end - start;
                String h = (duration.Days * 24 + duration.Hours).ToString();
                String m = duration.ToString("%m");
                
                StringBuilder note = new StringBuilder(Translator.Get("duration")); note.Append(": ").Append(h).Append(' ').Append(Translator.Get("hours")).Append(' ').Append(m).Append(' ').Append(Translator.Get("minutes"));
                lbTimeNote.Content = note.ToString();
            }
        }

        private void rbFreeGame_Click(object sender, RoutedEventArgs e)
        {
            ValuesUpdateSource();
        }

        private void rbSpecialPrice_Click(object sender, RoutedEventArgs e)
        {
            // A price of exactly 65535 is replaced with the currency's maxSliderValue before the
            // update; any other price is kept as is.
            if(Values.moneyTimeValue.priceInCent == 65535)
            {
                Values.moneyTimeValue.priceInCent = Values.currency.maxSliderValue;
            }
            ValuesUpdateSource();
        }

        private void rbBlock_Click(object sender, RoutedEventArgs e)
        {
            ValuesUpdateSource();
        }
    }
}
