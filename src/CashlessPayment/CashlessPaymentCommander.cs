/*
 * Moves cashless payments from a web service onto tables and then asks the service to delete them,
 * tracking each table by kickerNo. Update serialises calls with a lock and runs UpdateInternal.
 * UpdateInternal polls the service, but only while nothing is cached or the cached status is
 * moneydeleted or moneyontable; it keeps the latest element per table and then advances its status
 * locally. newmoney becomes triggertablewriting, which writes the amount to
 * settings2.moneyCashless until the table's cashless sum changes. The status then becomes
 * moneyontable, which sends a delete request. A currency mismatch sets a flag that stops all
 * further processing for every table in this instance.
 */
using privaLia.Global;
using privaLia.Settings;
using privaLia.WebServices;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace privaLia.CashlessPayment
{
    public class CashlessPaymentCommander
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private TableCommander tblCommander;

        /// <summary>
        /// This is the minimum number of seconds between polls, but it only applies while the
        /// cached status is moneydeleted; a null element or moneyontable polls on every call.
        /// </summary>
        private const int WARTEZEIT_IN_SEK = 4;

        /// <summary>
        /// A missing entry reads as DateTime.MinValue, so the first poll for a table is always due.
        /// </summary>
        private readonly Dictionary<int, DateTime> lastUpdate = new Dictionary<int, DateTime>();

        /// <summary>
        /// Holds the highest accepted transaction number per table, or 0 when absent; only larger
        /// numbers are taken up.
        /// </summary>
        private readonly Dictionary<int, int> currentTransactionNumber = new Dictionary<int, int>();

        /// <summary>
        /// Holds the table's moneySumCashless plus moneyCurCashless, captured when writing is
        /// triggered. A later difference from it shows the write took effect, and it is then reset
        /// to 0.
        /// </summary>
        private readonly Dictionary<int, int> currentCashlessPayment = new Dictionary<int, int>();

        /// <summary>
        /// Once a currency mismatch sets this, UpdateInternal returns at once for every table;
        /// nothing in this class resets it.
        /// </summary>
        private bool errorNoRepeat = false;

        /// <summary>
        /// Guards all the per-table dictionaries, since every access goes through Update.
        /// </summary>
        private readonly object _cashlessPaymentLock = new object();
        private readonly Dictionary<int, CashlessPaymentElement> _cashlessPaymentElements = new Dictionary<int, CashlessPaymentElement>();

        public CashlessPaymentCommander(TableCommander tableCommander)
        {
            tblCommander = tableCommander;
        }

        public void Update(SoccerTable soccerTable)
        {
            lock (_cashlessPaymentLock)
            {
                UpdateInternal(soccerTable);
            }
        }

        private void UpdateInternal(SoccerTable soccerTable)
        {
            if (soccerTable == null || errorNoRepeat || tblCommander?.globalSettings == null || soccerTable.gameValues == null)
            {
                return;
            }

            // Missing entries give null, MinValue, 0 and 0 respectively.
            _cashlessPaymentElements.TryGetValue(soccerTable.kickerNo, out CashlessPaymentElement cashlessPaymentElement);
            lastUpdate.TryGetValue(soccerTable.kickerNo, out DateTime tableLastUpdate);
            currentTransactionNumber.TryGetValue(soccerTable.kickerNo, out int tableTransactionNumber);
            currentCashlessPayment.TryGetValue(soccerTable.kickerNo, out int tableCashlessPayment);

            if (cashlessPaymentElement == null || "moneydeleted".Equals(cashlessPaymentElement.status) || "moneyontable".Equals(cashlessPaymentElement.status))
            {
                if (tableLastUpdate.AddSeconds(WARTEZEIT_IN_SEK) < DateTime.Now || cashlessPaymentElement == null || cashlessPaymentElement.status.Equals("moneyontable"))
                {
                    CashlessPaymentElement cashlessPaymentElementUpdate = CashlessPaymentWebService.GetCashlessPaymentMoney(soccerTable.kickerNo, tblCommander.globalSettings.webTimeout, tblCommander.globalSettings.logTime);
                    // A fetched element replaces the cached one only if its transaction number is
                    // higher, or if nothing was cached. A refetch of the same transaction keeps
                    // the cached object and its locally advanced status.
                    if ((cashlessPaymentElementUpdate != null && cashlessPaymentElementUpdate.transactionnumber > tableTransactionNumber)
                        || cashlessPaymentElement == null)
                    {
                        cashlessPaymentElement = cashlessPaymentElementUpdate;
                        if (cashlessPaymentElement == null)
                        {
                            // With nothing cached and nothing fetched, this returns without
                            // touching lastUpdate, so the next call polls again.
                            return;
                        }

                        try
                        {
                            if (_cashlessPaymentElements.ContainsKey(soccerTable.kickerNo))
                            {
                                _cashlessPaymentElements.Remove(soccerTable.kickerNo);
                            }
                            _cashlessPaymentElements.Add(soccerTable.kickerNo, cashlessPaymentElement);
                        }
                        catch (Exception exc)
                        {
                            log.Error("Threading Problem im CashlessPaymentCommander, Abbruch des Prüfvorrgangs für Bargeldlose Zahlung.", exc);
                            return;
                        }

                        log.Debug("Neues Update von Webseite für Transaktionsnummer: " + cashlessPaymentElement.transactionnumber);
                    }
                    // This is set even when the fetched element was not newer, so the wait
                    // interval restarts.
                    lastUpdate[soccerTable.kickerNo] = DateTime.Now;
                }
            }

            if (cashlessPaymentElement == null || !cashlessPaymentElement.activated || "moneydeleted".Equals(cashlessPaymentElement.status))
            {
                log.Debug("Abbruch, da entweder null, nicht aktiviert oder status moneydeleted");
                return;
            }

            // A missing currency code on either side counts as a mismatch, just like differing
            // codes.
            if (cashlessPaymentElement.currencyCode == null
                || soccerTable.settings0 == null
                || soccerTable.settings0.currency == null
                || soccerTable.settings0.currency.currencyCode == null
                || cashlessPaymentElement.currencyCode != soccerTable.settings0.currency.currencyCode)
            {
                string softwareCurrencyCode = soccerTable.settings0?.currency?.currencyCode ?? "(nicht gesetzt)";
                log.Info("CurrencyCode von Webseite und Software stimmt nicht überein. Webseite:" + cashlessPaymentElement.currencyCode + ", Software:" + softwareCurrencyCode);
                errorNoRepeat = true;
                return;
            }

            if ("newmoney".Equals(cashlessPaymentElement.status) && cashlessPaymentElement.money > 0 && cashlessPaymentElement.transactionnumber > tableTransactionNumber)
            {
                currentTransactionNumber[soccerTable.kickerNo] = cashlessPaymentElement.transactionnumber;
                // Example: a sum of 500 and a current amount of 0 at trigger time store a baseline
                // of 500. The status moves on only when the table reports a different total.
                currentCashlessPayment[soccerTable.kickerNo] = tableCashlessPayment = soccerTable.gameValues.moneySumCashless + soccerTable.gameValues.moneyCurCashless;
                cashlessPaymentElement.status = "triggertablewriting";
                log.Debug("Auf Kicker ID " + cashlessPaymentElement.kickerFirmwareId + " schreiben wird getriggert.");
            }

            if ("triggertablewriting".Equals(cashlessPaymentElement.status))
            {
                // While the total still equals the baseline, the amount is written again on every
                // call.
                if (tableCashlessPayment == soccerTable.gameValues.moneySumCashless + soccerTable.gameValues.moneyCurCashless)
                {
                    log.Info("Schreibeversuch auf Kicker ID " + cashlessPaymentElement.kickerFirmwareId + "(Aktuell: " + soccerTable.gameValues.moneySumCashless + ", Vor Schreibversuch:" + tableCashlessPayment + ")...");
                    //Write on soccer table
                    if (soccerTable.settings2 != null)
                    {
                        soccerTable.settings2.moneyCashless = cashlessPaymentElement.money;
                    }
                }
                else
                {
                    cashlessPaymentElement.status = "moneyontable";
                    currentCashlessPayment[soccerTable.kickerNo] = 0;
                    log.Info("Neues Geld wurde auf Kicker geschrieben. Id: " + soccerTable.kickerNo);
                }
            }

            // This runs in the same call right after the switch to moneyontable. The status stays
            // moneyontable locally after the request, so later calls poll and repeat the request
            // until the service returns a newer transaction.
            if ("moneyontable".Equals(cashlessPaymentElement.status))
            {
                log.Info("Geld-Löschauftrag-Versuch für Kicker ID " + cashlessPaymentElement.kickerFirmwareId);
                if (CashlessPaymentWebService.DeleteCashlessPaymentMoney(cashlessPaymentElement, tblCommander.globalSettings.webTimeout, false))
                {
                    log.Info("Löschvorgang für Kicker ID " + cashlessPaymentElement.kickerFirmwareId + " gesendet");
                }
            }

        }

    }
}
