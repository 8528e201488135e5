/*
 * Keeps four shared, thread-safe lookup tables behind thin static accessors, and checks whether an
 * existing file begins with the byte signature expected for its image extension. All accessors
 * work on the same static dictionaries, so every caller reads and changes one common state, and
 * the Get methods return the live dictionary itself, not a copy. The image check needs no setup
 * call, because its signature table is filled when the type initialises.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Turnierverwaltung.Utilities
{
    /// <summary>
    /// Globale dictionaries die in der gesamten Anwendung verwendet werden können. 
    /// Thread-Sichere Dictionaries mit Nullreferenzüberprüfung.
    /// </summary>
    public static class GlobalData
    {
        // 🔹 Ligen und Saisons
        public static readonly ConcurrentDictionary<int, string> DictSeasons = new ConcurrentDictionary<int, string>();

        // 🔹 Monatseinträge
        public static readonly ConcurrentDictionary<int, string> DictMonths = new ConcurrentDictionary<int, string>();

        // 🔹 Turnierarten
        public static readonly ConcurrentDictionary<string, string> DictTournamentTypes = new ConcurrentDictionary<string, string>();

        // 🔹 Rangliste von Turnierplatzierungen
        public static readonly ConcurrentDictionary<int, int> DictRankingPoints = new ConcurrentDictionary<int, int>();

        #region Ligen - Public Methoden
        /// <summary>
        /// The indexer inserts or overwrites, so a duplicate key never throws: SetSeason(1, "A")
        /// followed by SetSeason(1, "B") leaves "B".
        /// </summary>
        public static void SetSeason(int _key, string _value) => DictSeasons[_key] = _value;
        public static ConcurrentDictionary<int, string> GetSeasons() => DictSeasons;
        public static bool TryGetSeason(int _key, out string _value) => DictSeasons.TryGetValue(_key, out _value);
        public static bool ContainsKeySeason(int _key) => DictSeasons.ContainsKey(_key);
        /// <summary>
        /// Returns false without throwing when the key is absent.
        /// </summary>
        public static bool RemoveSeason(int _key) => DictSeasons.TryRemove(_key, out _);
        #endregion

        #region Monate - Public Methoden
        public static void SetMonth(int _key, string _value) => DictMonths[_key] = _value;
        public static ConcurrentDictionary<int, string> GetMonths() => DictMonths;
        public static bool TryGetMonth(int _key, out string _value) => DictMonths.TryGetValue(_key, out _value);
        public static bool ContainsKeyMonth(int _key) => DictMonths.ContainsKey(_key);
        public static bool RemoveMont(int _key) => DictMonths.TryRemove(_key, out _);
        #endregion

        #region Turnierarten - Public Methoden
        public static void SetTournamentType(string _key, string _value) => DictTournamentTypes[_key] = _value;
        public static ConcurrentDictionary<string, string> GetTournamentTypes() => DictTournamentTypes;
        public static bool TryGetTournamentType(string _key, out string _value)
        {
            // A blank or whitespace key returns false before the lookup, which also keeps a null
            // key away from ConcurrentDictionary, which would throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(_key)) { _value = null; return false; }
            return DictTournamentTypes.TryGetValue(_key, out _value);
        }
        /// <summary>
        /// Unlike TryGetTournamentType, these pass a null key straight to the dictionary, which
        /// throws ArgumentNullException.
        /// </summary>
        public static bool ContainsKeyTournamentType(string _key) => DictTournamentTypes.ContainsKey(_key);
        public static bool RemoveTournamentType(string _key) => DictTournamentTypes.TryRemove(_key, out _);
        #endregion

        #region File-Utilities
        /// <summary>
        /// Keys are lowercase extensions with the leading dot, matched case-sensitively; .jpg/.jpeg
        /// and .tif/.tiff carry the same signatures.
        /// </summary>
        private static readonly Dictionary<string, byte[]> ImageSignatures = new Dictionary<string, byte[]>
        {
            { ".jpg", new byte[] { 0xFF, 0xD8, 0xFF } },
            { ".jpeg", new byte[] { 0xFF, 0xD8, 0xFF } },
            { ".png", new byte[] { 0x89, 0x50, 0x4E, 0x47 } },
            { ".gif", new byte[] { 0x47, 0x49, 0x46, 0x38 } },
            { ".bmp", new byte[] { 0x42, 0x4D } },
            { ".tiff", new byte[] { 0x49, 0x49, 0x2A, 0x00 } },
            { ".tif", new byte[] { 0x49, 0x49, 0x2A, 0x00 } },
        };

        /// <summary>
        /// Prüft ob eine Bilddatei existiert und die passende Dateisignatur besitzt. 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Boolean</returns>
        public static bool IsImageFile(string filePath)
        {
            // Any exception while checking or opening the file, such as denied access or a locked
            // file, yields false instead of propagating.
            try
            {
                if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
                    return false;

                // GetExtension includes the dot, and lowercasing lets "Photo.PNG" match ".png"; a
                // file without an extension yields an empty string that no key matches.
                string ext = Path.GetExtension(filePath).ToLowerInvariant();
                if (!ImageSignatures.ContainsKey(ext))
                    return false;

                byte[] expectedSignature = ImageSignatures[ext];
                byte[] fileSignature = new byte[expectedSignature.Length];

                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // Rejects files shorter than the signature before reading, e.g. a 1-byte file
                    // checked against the 2-byte .bmp entry.
                    if (fs.Length < expectedSignature.Length)
                        return false;

                    fs.Read(fileSignature, 0, expectedSignature.Length);
                }

                // TIFF steht auch in Big-Endian-Byte-Reihenfolge ("MM")
                if (ext.StartsWith(".tif") && fileSignature.SequenceEqual(new byte[] { 0x4D, 0x4D, 0x00, 0x2A }))
                    return true;

                // Compares byte by byte and returns false at the first mismatch.
                for (int i = 0; i < expectedSignature.Length; i++)
                {
                    if (fileSignature[i] != expectedSignature[i])
                        return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Rangliste - Public Methoden
        /// <summary>
        /// Same insert-or-overwrite behaviour as the other Set methods.
        /// </summary>
        public static void SetRankingPoints(int _key, int _value) => DictRankingPoints[_key] = _value;
        public static ConcurrentDictionary<int, int> GetRankingPoints() => DictRankingPoints;
        /// <summary>
        /// On a miss, _value is set to 0 and false is returned.
        /// </summary>
        public static bool TryGetRankingPoints(int _key, out int _value) => DictRankingPoints.TryGetValue(_key, out _value);
        public static bool ContainsKeyRankingPoints(int _key) => DictRankingPoints.ContainsKey(_key);
        public static bool RemoveRankingPoints(int _key) => DictRankingPoints.TryRemove(_key, out _);
        #endregion
    }
}
