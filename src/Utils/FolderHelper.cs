/*
 * Resolves the application's working folders below its base directory and opens them in the shell
 * once they are confirmed to exist. It also stores one level 2 password per kicker, each in its
 * own file next to the application. Each password is encrypted with Windows DPAPI for the current
 * user and then Base64 encoded. Two in-memory sets track the ids that have a file and the ids
 * whose password decrypted. Load fills these sets, Save and Delete keep them current, and the
 * status queries read them, all under one lock. ValidateResponse checks a response body's
 * HMAC-SHA256 signature, keyed with such a password.
 */
using log4net;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace privaLia.Utils {

    public class FolderHelper {

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These paths are computed once, when the type initializes, and each subfolder path ends
        /// in a backslash. Reassigning APP_FOLDER later does not change the derived paths.
        /// </summary>
        public static string APP_FOLDER = AppDomain.CurrentDomain.BaseDirectory;
        public static string SCREENS_FOLDER = APP_FOLDER + @"screens\";
        public static string SOUNDS_FOLDER = APP_FOLDER + @"sounds\";
        public static string HISTORY_FOLDER = APP_FOLDER + @"history\";
        public static string TOURNAMENT_FOLDER = APP_FOLDER + @"tournaments\";
        public static string LOG_FOLDER = APP_FOLDER + @"log\";
        public static string RECOVER_FOLDER = APP_FOLDER + @"recover\";
        public static string SOFTWARESETTINGS_FOLDER = APP_FOLDER + @"softwaresettings\";

        public static class Level2SecurityPasswordStore {
            public const string HeaderName = "level2securityPassword";

            private const string FilePrefix = "level2securityPassword";
            private const string FileExtension = ".txt";
            private static readonly object SyncRoot = new object();
            /// <summary>
            /// This entropy is passed to both Protect and Unprotect. Changing these bytes makes
            /// existing files undecryptable, and Load then reports them with Error status.
            /// </summary>
            private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("privaLia.Level2SecurityPassword");
            public enum Status {
                Inactive,
                Active,
                Error
            }

            /// <summary>
            /// Example: kicker 7 maps to "level2securityPassword_7.txt" in the application folder.
            /// The invariant culture keeps the number format independent of regional settings.
            /// </summary>
            private static string GetFilePath(int kickerId) {
                return Path.Combine(FolderHelper.APP_FOLDER, $"{FilePrefix}_{kickerId.ToString(CultureInfo.InvariantCulture)}{FileExtension}");
            }

            /// <summary>
            /// True for any file seen by Load or Save, including one that failed to decrypt.
            /// HasLoadedPassword counts only passwords that decrypted.
            /// </summary>
            public static bool HasPasswordFile(int kickerId) {
                lock (SyncRoot) {
                    return Files.Contains(kickerId);
                }
            }
            public const int NoKickerId = -1;

            public static bool HasAnyPasswordFile() {
                lock (SyncRoot) {
                    return Files.Count > 0;
                }
            }

            public static bool HasLoadedPassword(int kickerId) {
                lock (SyncRoot) {
                    return Passwords.ContainsKey(kickerId);
                }
            }

            /// <summary>
            /// Inactive when no file is known for the id, Active when its password loaded, and
            /// Error when the file exists but could not be loaded.
            /// </summary>
            public static Status GetStatus(int kickerId) {
                lock (SyncRoot) {
                    if (!Files.Contains(kickerId)) {
                        return Status.Inactive;
                    }
                    return Passwords.ContainsKey(kickerId) ? Status.Active : Status.Error;
                }
            }

            /// <summary>
            /// Rebuilds both sets from disk: it clears them, then loads every file that matches the
            /// prefix pattern. The text after "level2securityPassword_" must be plain digits,
            /// because NumberStyles.None rejects signs and spaces. Files with any other name are
            /// skipped entirely instead of being marked as Error.
            /// </summary>
            public static void Load() {
                lock (SyncRoot) {
                    Passwords.Clear();
                    Files.Clear();
                    foreach (string file in Directory.GetFiles(FolderHelper.APP_FOLDER, $"{FilePrefix}_*{FileExtension}")) {
                        if (int.TryParse(Path.GetFileNameWithoutExtension(file).Substring(FilePrefix.Length + 1),
                                         NumberStyles.None, CultureInfo.InvariantCulture, out int kickerId)) {
                            LoadFile(kickerId);
                        }
                    }
                }
            }

            /// <summary>
            /// Runs inside the lock taken by Load. The id is added to Files before decryption
            /// starts, so any failure leaves it in Error status. Failures include an unreadable
            /// file, bad Base64, data Unprotect rejects (for example, data written by another user)
            /// and a blank password. Each exception is logged and not rethrown.
            /// </summary>
            private static void LoadFile(int kickerId) {
                Files.Add(kickerId);
                Passwords.Remove(kickerId);
                try {
                    byte[] encryptedPassword = Convert.FromBase64String(File.ReadAllText(GetFilePath(kickerId), Encoding.UTF8));
                    byte[] password = ProtectedData.Unprotect(encryptedPassword, Entropy, DataProtectionScope.CurrentUser);
                    string passwordValue = Encoding.UTF8.GetString(password);
                    if (string.IsNullOrWhiteSpace(passwordValue)) {
                        throw new InvalidDataException("The level 2 security password file does not contain a password.");
                    }
                    Passwords[kickerId] = passwordValue;
                } catch (Exception exception) {
                    log.Error("Level-2-Sicherheitspasswortdatei konnte nicht geladen werden: " + GetFilePath(kickerId), exception);
                }
            }

            /// <summary>
            /// Returns false, with password set to null, when nothing was loaded for the id.
            /// </summary>
            public static bool TryGetPassword(int kickerId, out string password) {
                lock (SyncRoot) {
                    Passwords.TryGetValue(kickerId, out password);
                    return !string.IsNullOrEmpty(password);
                }
            }

            /// <summary>
            /// A blank password is rejected with ArgumentException before anything is written. The
            /// file is written outside the lock, and the sets change only after the write succeeds,
            /// so a failed write leaves them untouched. UTF8Encoding(false) writes no byte order
            /// mark.
            /// </summary>
            public static void Save(int kickerId, string password) {
                if (string.IsNullOrWhiteSpace(password)) {
                    throw new ArgumentException("A password is required.", nameof(password));
                }

                byte[] encryptedPassword = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), Entropy, DataProtectionScope.CurrentUser);
                File.WriteAllText(GetFilePath(kickerId), Convert.ToBase64String(encryptedPassword), new UTF8Encoding(false));
                lock (SyncRoot) {
                    Passwords[kickerId] = password;
                    Files.Add(kickerId);
                }
            }

            /// <summary>
            /// Deletes the file if present, then removes the id from both sets whether or not a
            /// file existed.
            /// </summary>
            public static void Delete(int kickerId) {
                string filePath = GetFilePath(kickerId);
                if (File.Exists(filePath)) {
                    File.Delete(filePath);
                }
                lock (SyncRoot) {
                    Passwords.Remove(kickerId);
                    Files.Remove(kickerId);
                }
            }

            /// <summary>
            /// Returns false if the password, body or signature is missing, or if the signature is
            /// not valid Base64. Otherwise it computes HMAC-SHA256 over the body, keyed with the
            /// password's UTF-8 bytes, and compares the result with the decoded signature.
            /// </summary>
            public static bool ValidateResponse(string password, byte[] responseBody, string signature) {
                if (string.IsNullOrEmpty(password) || responseBody == null || string.IsNullOrEmpty(signature)) {
                    return false;
                }

                byte[] expectedSignature;
                using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password))) {
                    expectedSignature = hmac.ComputeHash(responseBody);
                }

                byte[] providedSignature;
                try {
                    providedSignature = Convert.FromBase64String(signature);
                } catch (FormatException) {
                    return false;
                }

                // A length mismatch alone makes the difference nonzero; for example, 32 against 31
                // bytes gives 63. The loop then ORs in every byte difference across the longer
                // length, pads the shorter array with zeros, and does not stop at the first
                // mismatch.
                int difference = expectedSignature.Length ^ providedSignature.Length;
                int comparisonLength = Math.Max(expectedSignature.Length, providedSignature.Length);
                for (int position = 0; position < comparisonLength; position++) {
                    byte expectedByte = position < expectedSignature.Length ? expectedSignature[position] : (byte)0;
                    byte providedByte = position < providedSignature.Length ? providedSignature[position] : (byte)0;
                    difference |= expectedByte ^ providedByte;
                }
                return difference == 0;
            }
            /// <summary>
            /// Keyed by kicker id. Every read and write of these two collections happens while
            /// SyncRoot is held.
            /// </summary>
            private static readonly System.Collections.Generic.Dictionary<int, string> Passwords = new System.Collections.Generic.Dictionary<int, string>();
            private static readonly System.Collections.Generic.HashSet<int> Files = new System.Collections.Generic.HashSet<int>();
        }


        /// <summary>
        /// Each Open method passes the folder path to Process.Start only if the folder exists. A
        /// missing folder is logged and nothing is opened.
        /// </summary>
        public static void OpenAppFolder() {
            if (FolderExists(APP_FOLDER)) {
                Process.Start(APP_FOLDER);
            }
        }
        public static void OpenHistoryFolder() {
            if (FolderExists(HISTORY_FOLDER)) {
                Process.Start(HISTORY_FOLDER);
            }
        }
        public static void OpenSoundPackageFolder() {
            if (FolderExists(SOUNDS_FOLDER)) {
                Process.Start(SOUNDS_FOLDER);
            }
        }
        public static void OpenMonitorPackageFolder() {
            if (FolderExists(SCREENS_FOLDER)) {
                Process.Start(SCREENS_FOLDER);
            }
        }
        public static void OpenTournamentFolder() {
            if (FolderExists(TOURNAMENT_FOLDER)) {
                Process.Start(TOURNAMENT_FOLDER);
            }
        }
        public static void OpenLogFolder() {
            if (FolderExists(LOG_FOLDER)) {
                Process.Start(LOG_FOLDER);
            }
        }
        public static void OpenRecoverFolder() {
            if (FolderExists(RECOVER_FOLDER)) {
                Process.Start(RECOVER_FOLDER);
            }
        }
        private static bool FolderExists(string folder) {
            DirectoryInfo info = new DirectoryInfo(folder);
            if (!info.Exists) {
                log.Error("Ordner " + folder + " fehlt");
            }
            return info.Exists;
        }

    }
}
