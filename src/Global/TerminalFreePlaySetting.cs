/*
 * Bindable free-play rule for a terminal, holding a booked amount, a free-play count and a
 * currency that defaults to EUR.
 */
using System;

namespace privaLia.Global
{
    public class TerminalFreePlaySetting : BasicNotifyPropertyChanged
    {
        private int _bookedAmount;
        public int bookedAmount
        {
            get { return _bookedAmount; }
            set { if (_bookedAmount != value) { _bookedAmount = value; NotifyPropertyChanged("bookedAmount"); } }
        }

        private int _freePlays;
        public int freePlays
        {
            get { return _freePlays; }
            set
            {
                // Out-of-range input is clamped rather than rejected, so 15 stores 10 and -3
                // stores 0. No notification fires when the clamped value equals the stored one.
                int clamped = Math.Max(0, Math.Min(10, value));   // 0..10
                if (_freePlays != clamped) { _freePlays = clamped; NotifyPropertyChanged("freePlays"); }
            }
        }

        private Currency _currency = CurrencyTable.EUR;
        public Currency currency
        {
            get { return _currency; }
            // Null falls back to EUR. Unlike the other setters, this one notifies on every
            // assignment, even when the value is unchanged.
            set { _currency = value ?? CurrencyTable.EUR; NotifyPropertyChanged("currency"); }
        }

        public TerminalFreePlaySetting() { }
    }
}
