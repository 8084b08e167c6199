/*
 * Keeps a list of usage keys in memory, writes it to keys.log in the log folder, and reads that
 * file back either as raw keys or as readable text. The constructor loads the existing keys
 * through ImportKeys. Each AddKey appends one key and then rewrites the file through Save, which
 * puts a check value ahead of the keys. GetClearValuesFromFile reads the file on its own, without
 * the in-memory list. It decodes each key through SoftwareUseKeygenerator and checks the check
 * value against the file's line count.
 */
using privaLia.Export;
using privaLia.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace privaLia.SoftwareUseLogger
{
    public class SoftwareUseHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Keys in insertion order, oldest first; Save trims from index 0.
        /// </summary>
        private List<string> keys;

        /// <summary>
        /// If the file is missing or unreadable, ImportKeys returns null, and the handler starts
        /// with an empty list instead of failing.
        /// </summary>
        public SoftwareUseHandler()
        {
            keys = new List<string>();
            List<string> importedKeys = ImportKeys();
            if (importedKeys != null)
            {
                keys.AddRange(importedKeys);
            }
        }

        public bool AddKey(int firmwareId, DateTime dt, int gameCountSinceReset)
        {
            return AddKey(SoftwareUseKeygenerator.generateKey(firmwareId, dt, gameCountSinceReset));
        }

        public bool AddKey(string key)
        {
            keys.Add(key);
            return Save();
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller alter what the next
        /// Save writes.
        /// </summary>
        public List<string> GetKeys()
        {
            return keys;
        }

        /// <summary>
        /// Returns false without writing when keys.log does not exist yet, even though AddKey has
        /// already added the key to memory.
        /// </summary>
        private bool Save()
        {

            if (!File.Exists(FolderHelper.LOG_FOLDER + "keys.log"))
            {
                return false;
            }

            // Drops only the single oldest entry per call, so with one key added per save the list
            // holds at 1000.
            if (keys.Count > 1000)
            {
                keys.RemoveAt(0);
            }

            Profile prof = new Profile("keys");

            // The check value is count × 132 + 47; for 3 keys it is 443, which
            // GetClearValuesFromFile turns back into 3.
            prof.addProperty(new Property("a", keys.Count * (12 + 120) + 47));

            foreach (string key in keys)
            {
                prof.addProperty(new Property("key", key));
            }

            return ProfileImportExport.exportToFile(prof, FolderHelper.LOG_FOLDER, "log");

        }

        /// <summary>
        /// Any exception, a missing file included, is logged and turned into null.
        /// </summary>
        private List<string> ImportKeys()
        {
            try
            {
                var lines = File.ReadAllLines(FolderHelper.LOG_FOLDER + "keys.log");
                List<string> returnList = new List<string>();

                foreach (var line in lines)
                {
                    if (line.StartsWith("key#"))
                    {
                        returnList.Add(line.Replace("key#", ""));
                    }
                }
                return returnList;
            }
            catch (Exception ex)
            {
                log.Error("Import von keys.log nicht erfolgreich", ex);
                return null;
            }

        }

        /// <summary>
        /// Returns null if reading the file or decoding any key throws.
        /// </summary>
        public List<string> GetClearValuesFromFile()
        {
            try
            {
                var lines = File.ReadAllLines(FolderHelper.LOG_FOLDER + "keys.log");
                List<string> returnList = new List<string>();

                foreach (var line in lines)
                {
                    if (line.StartsWith("key#"))
                    {
                        returnList.Add(SoftwareUseKeygenerator.decodeKey(line.Replace("key#", "")));
                    }
                    else if (line.StartsWith("a#"))
                    {
                        int count;
                        int.TryParse(line.Replace("a#", ""), out count);

                        if (count == 0)
                        {
                            returnList.Add("ACHTUNG MANIPULATION!!! CHECKWERT-ZEILE FEHLT!");
                        }

                        // Reverses the formula from Save: (443 − 47) / 132 = 3. A zero count gives
                        // (0 − 47) / 132, which integer division truncates to 0.
                        count = (count - (12 + 35)) / (12 + 120);

                        // Compares against all lines but one, so it assumes the file holds exactly
                        // one non-key line besides the keys.
                        if (count == (lines.Length - 1))
                        {
                            returnList.Add("CHECKWERT OK! Keyanzahl und Checkwert:" + count);
                        }
                        else
                        {
                            returnList.Add("ACHTUNG MANIPULATION!!! Keyanzahl:" + (lines.Length - 1) + ", Checkwert:" + count);
                        }
                    }
                    else
                    {
                        // Lines of any other form are passed through unchanged.
                        returnList.Add(line);
                    }
                }
                return returnList;
            }
            catch (Exception ex)
            {
                log.Error("Import von Cleartext-keys.log nicht erfolgreich", ex);
                return null;
            }

        }

    }
}
