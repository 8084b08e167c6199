/*
 * Carries one cashless payment record as exchanged with the web service, with value equality.
 * Equals and GetHashCode both cover every field except password, so two elements that differ only
 * in password are equal and hash alike. ToString lists every field except id, password included.
 * CashlessPaymentCommander advances status and compares transactionnumber, and
 * CashlessPaymentPasswordGenerator builds its check string from most fields.
 */
using System.Collections.Generic;
using System.Text;

namespace privaLia.CashlessPayment
{
    public class CashlessPaymentElement
    {
        public int id { get; set; }
        public int kickerFirmwareId { get; set; }
        public string bezeichnung { get; set; }
        public bool activated { get; set; }
        /// <summary>
        /// CashlessPaymentCommander reads newmoney, triggertablewriting, moneyontable and
        /// moneydeleted here, and changes the value locally as the payment advances.
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// A value larger than the last accepted one marks a new payment for the table.
        /// </summary>
        public int transactionnumber { get; set; }
        public int money { get; set; }
        public int tableAmount { get; set; }
        public string currencyCode { get; set; }
        public string lastWebsiteMoneyUpdate { get; set; }
        public string lastSoftwareMoneyUpdate { get; set; }
        /// <summary>
        /// These doubles are compared exactly, so a NaN value makes an element unequal even to
        /// itself.
        /// </summary>
        public double erstellt { get; set; }
        public double bearbeitet { get; set; }
        /// <summary>
        /// password is excluded from Equals and GetHashCode; CashlessPaymentPasswordGenerator.Check
        /// compares it against a value computed from the other fields.
        /// </summary>
        public string password { get; set; }

        public override bool Equals(object obj)
        {
            var element = obj as CashlessPaymentElement;
            // Strings compare ordinally and case-sensitively through ==, and two null strings
            // count as equal.
            return element != null &&
                   this.id == element.id &&
                   this.kickerFirmwareId == element.kickerFirmwareId &&
                   this.bezeichnung == element.bezeichnung &&
                   this.activated == element.activated &&
                   this.status == element.status &&
                   this.transactionnumber == element.transactionnumber &&
                   this.money == element.money &&
                   this.tableAmount == element.tableAmount &&
                   this.currencyCode == element.currencyCode &&
                   this.lastWebsiteMoneyUpdate == element.lastWebsiteMoneyUpdate &&
                   this.lastSoftwareMoneyUpdate == element.lastSoftwareMoneyUpdate &&
                   this.erstellt == element.erstellt &&
                   this.bearbeitet == element.bearbeitet;
        }

        public override int GetHashCode()
        {
            // Each field is folded in by multiply-then-add in int arithmetic, which wraps on
            // overflow in an unchecked context. Null strings contribute 0 through
            // EqualityComparer.
            var hashCode = -1509613128;
            const int multiplier = -1521134295;

            hashCode = hashCode * multiplier + id.GetHashCode();
            hashCode = hashCode * multiplier + kickerFirmwareId.GetHashCode();
            hashCode = hashCode * multiplier + EqualityComparer<string>.Default.GetHashCode(bezeichnung);
            hashCode = hashCode * multiplier + activated.GetHashCode();
            hashCode = hashCode * multiplier + EqualityComparer<string>.Default.GetHashCode(status);
            hashCode = hashCode * multiplier + transactionnumber.GetHashCode();
            hashCode = hashCode * multiplier + money.GetHashCode();
            hashCode = hashCode * multiplier + tableAmount.GetHashCode();
            hashCode = hashCode * multiplier + EqualityComparer<string>.Default.GetHashCode(currencyCode);
            hashCode = hashCode * multiplier + EqualityComparer<string>.Default.GetHashCode(lastWebsiteMoneyUpdate);
            hashCode = hashCode * multiplier + EqualityComparer<string>.Default.GetHashCode(lastSoftwareMoneyUpdate);
            hashCode = hashCode * multiplier + erstellt.GetHashCode();
            hashCode = hashCode * multiplier + bearbeitet.GetHashCode();

            return hashCode;
        }

        public override string ToString()
        {
            // Fields appear in a different order from their declarations.
            return new StringBuilder("CashlessPayment[")
                .Append("KickerFirmwareId:").Append(kickerFirmwareId)
                .Append("Bezeichnung:").Append(bezeichnung)
                .Append(", Activated:").Append(activated)
                .Append(", Status:").Append(status)
                .Append(", Transactionnumber:").Append(transactionnumber)
                .Append(", Money:").Append(money)
                .Append(", TableAmount:").Append(tableAmount)
                .Append(", CurrencyCode:").Append(currencyCode)
                .Append(", LastSoftwareMoneyUpdate:").Append(lastSoftwareMoneyUpdate)
                .Append(", LastWebsiteMoneyUpdate:").Append(lastWebsiteMoneyUpdate)
                .Append(", Bearbeitet:").Append(bearbeitet)
                .Append(", Erstellt:").Append(erstellt)
                .Append(", Password:").Append(password)
                .Append("]")
                .ToString();
        }
    }
}
