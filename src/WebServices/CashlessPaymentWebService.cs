/*
 * Reads and deletes a table's cashless-payment balance on the manufacturer server, both with
 * level-2 security for the table's firmware id. CashlessPaymentPasswordGenerator supplies the
 * value appended to the delete URL and also checks the fetched element before it is returned.
 */
using privaLia.CashlessPayment;
using privaLia.Utils;
using log4net;
using Newtonsoft.Json;
using System.Text;

namespace privaLia.WebServices
{
    public class CashlessPaymentWebService
    {
        private static string GETMONEY_URL => GeneralWebService.serverUrl + "/api/cashlesspayment/public/getmoney/";
        private static string DELETEMONEY_URL => GeneralWebService.serverUrl + "/api/cashlesspayment/public/deletemoney/";
        private readonly static ILog log = LogManager.GetLogger(typeof(App));

        static public bool DeleteCashlessPaymentMoney(CashlessPaymentElement cashlessPayment, int timeoutMillies, bool logTime = false)
        {
            if (cashlessPayment == null)
            {
                log.Error("Es wurde versucht ein null-CashlessPayment an den Server zu schicken.");
                return false;
            }
            // A null or empty bezeichnung is replaced on the caller's own object with the firmware
            // id as text, before the element is passed to the password generator and serialized.
            if(cashlessPayment.bezeichnung == null || cashlessPayment.bezeichnung == "")
            {
                cashlessPayment.bezeichnung = cashlessPayment.kickerFirmwareId.ToString();
            }

            StringBuilder url = new StringBuilder(DELETEMONEY_URL);
            url.Append(CashlessPaymentPasswordGenerator.generate(cashlessPayment));

            string jsonContent = JsonConvert.SerializeObject(cashlessPayment);

            return GeneralWebService.Post(url.ToString(), jsonContent, timeoutMillies, true, logTime, cashlessPayment.kickerFirmwareId);
        }

        static public CashlessPaymentElement GetCashlessPaymentMoney(int firmwareId, int timeoutMillies, bool logTime = false)
        {
            StringBuilder url = new StringBuilder(GETMONEY_URL);
            url.Append(firmwareId);
            // GetJson gives an empty new element after a failed download or an empty body, and
            // null after a rejected signature or unreadable JSON. In every case Check decides
            // whether the element is returned or replaced by null.
            CashlessPaymentElement cashlessPaymentElement = GeneralWebService.GetJson<CashlessPaymentElement>(url.ToString(), true, logTime, firmwareId);
            if (CashlessPaymentPasswordGenerator.Check(cashlessPaymentElement))
            {
                return cashlessPaymentElement;
            }
            return null;
        }
    }
}
