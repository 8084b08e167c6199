using System;
using System.Globalization;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace privaLia.Converter
{
    /// <summary>
    /// Conversions here log failures at Debug level and return "" or 0 instead of throwing.
    /// </summary>
    public class HexConverter
    {
        // get the logger
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        /// <summary>
        /// Konvertiert den übergebenen int-Wert in die jeweilige non-OrderChanged Hexadezimalenentsprechung.
        /// </summary>
        /// <param name="number">der int-Wert, der in einen Hex-String umgewandelt werden soll</param>
        /// <param name="byteNr">Anzahl der Bytes, die der Hex-String mindestens umfassen soll</param>
        /// <returns>
        ///        Hex-String mit mindestens byteNr * 2 Stellen, bei negativen Werten ein leerer String
        /// </returns>
        public static string DecimalToHex(int number, int byteNr)
        {
            try
            {
                // Umwandlung von int in einen hex-String
                if (number >= 0)
                {
                    // The format pads to at least byteNr * 2 digits but never cuts: 300 with
                    // byteNr 1 gives "12C". Negative numbers fall through to "".
                    return number.ToString("X" + (byteNr * 2));
                }
            }
            catch (FormatException ex)
            {
                log.Debug("Nummer konnte nicht in hex-String gewandelt werden", ex);
            }
            return "";
        }

        // convert a number to a 1 byte hex string output
        public static string DecimalToHex(int number)
        {
            try
            {
                // Umwandlung von int in einen hex-String
                if (number >= 0 && number < 256)
                {
                    return number.ToString("X2");
                }
            }
            catch (FormatException ex)
            {
                log.Debug("int konnte nicht in hex-String gewandelt werden", ex);
            }
            return "";
        }

        /// <summary>
        /// wandelt einen übergebenen Hex-String in einen int-Wert
        /// </summary>
        /// <param name="hex"></param>
        /// <returns>der int-Wert des Hex-Strings, bei Fehlern 0</returns>
        public static int HexToDecimal(string hex)
        {
            if (hex != null)
            {
                try
                {
                    // Convert a hexadecimal number to int
                    return Int32.Parse(hex, NumberStyles.HexNumber);
                }
                catch (Exception ex)
                {
                    log.Debug("Hexwert" + hex + "konnte nicht in int gewandelt werden", ex);
                }
            }
            return 0;
        }

        // Konvertiert einen übergebenen Hex-String in einen byte-Wert
        public static byte HexToDecimalByte(string hex)
        {
            if (hex != null)
            {
                try
                {
                    // Umwandlung des Hex-Strings in ein byte
                    return byte.Parse(hex, NumberStyles.HexNumber);
                }
                catch (Exception ex)
                {
                    log.Debug("Hexwert" + hex + "konnte nicht in byte gewandelt werden", ex);
                }
            }
            return 0;
        }
    }
}
