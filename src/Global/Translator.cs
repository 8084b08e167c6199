using System;
using System.Globalization;
using System.Text;

namespace privaLia.Global
{
    /// <summary>
    ///     simple static class which translates Strings
    ///     the languages are located in resources\Resources.resx and privaLia.Properties
    ///     each language has an own language file named Resources.<LANGUAGE>.resx
    ///     e.g. Resources.de.resx, Resources.gr.resx
    ///     if the language is not set the application language will be loaded
    /// </summary>
    public class Translator
    {
        /// <summary>
        ///     Translates a given String
        /// </summary>
        /// <param name="key">the key you want to be translated</param>
        /// <param name="cultureInfo">language als cultureinfo:CultureInfo.CreateSpecificCulture("de-DE")</param>
        /// <param name="param">param, can't be used for all keys</param>
        /// <returns>translated string, key if the string is not exisiting, "" if key is null</returns>
        public static String Get(String key, CultureInfo cultureInfo = null, String param = null)
        {
            // A null key gives an empty string instead of an exception.
            if (key == null)
            {
                return "";
            }

            string translation;
            if (cultureInfo == null)
            {
                // Without a culture, ResourceManager uses the current UI culture of the calling
                // thread.
                translation = privaLia.Properties.Resources.ResourceManager.GetString(key);
            }
            else
            {
                translation = privaLia.Properties.Resources.ResourceManager.GetString(key, cultureInfo);
            }

            if (translation == null)
            {
                // A missing key returns the key itself, so the raw key text appears on screen
                // instead of an empty label.
                return key;
            }

            if(param != null)
            {
                // Every occurrence of "PARAM" is replaced. A null param leaves the placeholder
                // visible.
                translation = translation.Replace("PARAM", param);
            }
            return translation;
        }

        public static void ShowNote(String key)
        {
            // Keys get the "message." prefix. A missing key therefore shows "message.<key>".
            CustomMessageBox cmb = new CustomMessageBox(Get("message.note"),
                Get("message." + key), "");
            cmb.ShowOk();
        }

        public static void ShowNote(String key, String param)
        {
            string translation = Get("message." + key);
            // Unlike Get, this calls Replace directly. A null param removes "PARAM" here instead
            // of leaving it visible.
            translation = translation.Replace("PARAM", param);

            CustomMessageBox cmb = new CustomMessageBox(Get("message.note"),
                    translation, "");
            cmb.ShowOk();
        }

        /// <summary>
        /// Shows CustomMessageBox with the title confirmation and the text message with the yes and the no button
        /// </summary>
        /// <param name="key">the key you want to be translated</param>
        /// <param name="param">param for the text, if not needed set "" else big fail</param>
        /// <returns>true if yes is pressed</returns>
        public static Boolean ShowConfirmation(String key, String param)
        {
            CustomMessageBox cmb = new CustomMessageBox(Get("message.confirmation"),
                Get("message." + key).Replace("PARAM", param), "");
            cmb.ShowYesNo();
            return cmb.returnValue;
        }

        /// <summary>
        /// Shows CustomMessageBox with the title input, the text message and a textbox
        /// </summary>
        /// <param name="key">the key you want to be translated</param>
        /// <param name="maxLength">Maximum input length for the textbox</param>
        /// <param name="param">param for the text, if not needed set "" else big fail</param>
        /// <param name="inputtext">preset text of the textbox</param>
        /// <returns>[input] if yes is pressed</returns>
        public static String ShowInput(String key, int maxLength, String param = "", String inputtext = "")
        {
            CustomMessageBox cmb = new CustomMessageBox(Get("message.input"),
                Get("message." + key).Replace("PARAM", param), inputtext);
            // Returns "ERROR" when cancelled, which callers test for (see miErrorReport_Click).
            return cmb.ShowInput(maxLength);
        }


        /// <summary>
        /// Shows CustomMessageBox with the title confirmation and the text message with the yes and the no button
        /// </summary>
        /// <param name="key">the key you want to be translated</param>
        /// <returns>true if yes is pressed</returns>
        public static Boolean ShowConfirmation(String key)
        {
            CustomMessageBox cmb = new CustomMessageBox(Get("message.confirmation"),
               Get("message." + key), "");
            cmb.ShowYesNo();
            return cmb.returnValue;
        }

        /// <summary>
        /// Shows CustomMessageBox with the title information and the text question
        /// </summary>
        /// <param name="key">index in question (e.g. question.statisticsFailed)</param>
        public static void ShowInformation(String key)
        {
            // Uses the "question." prefix, not "message.", for the text. The title still comes
            // from "message.information".
            CustomMessageBox cmb = new CustomMessageBox(Get("message.information"),
               Get("question." + key), "");
            cmb.ShowInfo();
        }

        public static void ShowBox(String header,String text)
        {
            CustomMessageBox cmb = new CustomMessageBox(header,
               text, "");
            cmb.ShowInfo();
        }
    }
}
