/*
 * View model for one money-time entry. Most setters store the value and raise PropertyChanged for
 * that property, and freeGame and block also raise MoneyTimeContextChanged afterwards. Equality
 * and hashing use only number, moneyTimeValue, freeGame and block, and ignore moneyTimeBox and
 * currency.
 */
using privaLia.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace privaLia.UserControls
{
    public class MoneyTimeContext : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays -1 until assigned, which makes elementCaption "0".
        /// </summary>
        private int _number = -1;
        private MoneyTimeValue _moneyTimeValue = new MoneyTimeValue(false);
        private bool _freeGame = false;
        private bool _block = false;
        private MoneyTimeBox _moneyTimeBox = null;
        private Currency _currency = new Currency();

        public MoneyTimeContext()
        {
           
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler MoneyTimeContextChanged;
        public int number
        {
            get { return this._number; }
            set { this._number = value; NotifyPropertyChanged("number"); }
        }
        public MoneyTimeValue moneyTimeValue
        {
            get { return this._moneyTimeValue; }
            set { this._moneyTimeValue = value; NotifyPropertyChanged("moneyTimeValue"); }
        }
        public bool freeGame
        {
            get { return this._freeGame; }
            // There is no check for an unchanged value, so assigning the same bool still raises
            // both events.
            set { this._freeGame = value; NotifyPropertyChanged("freeGame"); ContextChanged(); }
        }
        public bool block
        {
            get { return this._block; }
            set { this._block = value; NotifyPropertyChanged("block"); ContextChanged(); }
        }
        public MoneyTimeBox moneyTimeBox
        {
            get { return this._moneyTimeBox; }
            set { this._moneyTimeBox = value; NotifyPropertyChanged("moneyTimeBox"); }
        }
        public Currency currency
        {
            get { return this._currency; }
            // Setting currency raises no PropertyChanged.
            set { this._currency = value; }
        }
        /// <summary>
        /// One-based label from the zero-based number: number 2 shows "3".
        /// </summary>
        public string elementCaption { get { return (number + 1).ToString(); } }
        
        public void NotifyPropertyChanged(string propName)
        {
            // When there are no subscribers, nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public override bool Equals(object obj)
        {
            MoneyTimeContext item = obj as MoneyTimeContext;
            if (item == null)
            {
                return false;
            }

            // moneyTimeValue is compared through its own Equals.
            return this.number == item.number && this.moneyTimeValue.Equals(item.moneyTimeValue) && this.freeGame == item.freeGame && this.block == item.block;
        }

        private void ContextChanged()
        {
            if (this.MoneyTimeContextChanged != null)
                this.MoneyTimeContextChanged(this, new EventArgs());
        }

        public override int GetHashCode()
        {
            int hashCode = -400152232;
            hashCode = hashCode * -1521134295 + _number.GetHashCode();
            // EqualityComparer.Default yields 0 for a null moneyTimeValue. The same four values as
            // in Equals are mixed, so equal contexts hash alike.
            hashCode = hashCode * -1521134295 + EqualityComparer<MoneyTimeValue>.Default.GetHashCode(_moneyTimeValue);
            hashCode = hashCode * -1521134295 + _freeGame.GetHashCode();
            hashCode = hashCode * -1521134295 + _block.GetHashCode();
            return hashCode;
        }
    }
}
