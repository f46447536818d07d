/*
 * Holds fixed application settings: the customer id and the key passed to EncryptionSvc. It also
 * caches factoid lists as JSON in a data folder under the application's base directory.
 * SaveFactoidsToFile and GetFactoidsFromFile build the same path, so one reads what the other
 * wrote.
 */
using R2N2.Models;
using Newtonsoft.Json;

namespace ZalreNia.Library
{
    public static class Globals
    {
        private static readonly int CustomerId = 1;
        private static readonly string JsonPath = AppDomain.CurrentDomain.BaseDirectory ?? "";
        private static readonly string Key = "REPLACE_WITH_32_CHAR_SECRET_KEY!";

        public static int GetCustomerId()
        {
            return CustomerId;
        }

        public static bool WriteFactoids()
        {

            return false;
        }
        public static bool SaveFactoidsToFile(List<Factoid> facts)
        {
            string path = JsonPath + "/data/";
            string fileName = path + "facts.json";

            // A null list writes nothing and returns false; an empty list still writes "[]" and
            // returns true.
            if (facts != null)
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                // Overwrites any earlier cache file.
                System.IO.File.WriteAllText(fileName, JsonConvert.SerializeObject(facts));
            }

            return facts != null;
        }

        public static List<Factoid> GetFactoidsFromFile()
        {
            List<Factoid> factoids = new List<Factoid>();

            string path = JsonPath + "/data/";
            string fileName = path + "facts.json";

            // A missing folder, a missing file, or empty file text returns an empty list.
            if (System.IO.Directory.Exists(path) && File.Exists(fileName))
            {
                string json = System.IO.File.ReadAllText(fileName);

                if (json != "") {
                    factoids = JsonConvert.DeserializeObject<List<Factoid>>(json);
                }
                
            }

            return factoids;
        }

        /// <summary>
        /// Its UTF-8 bytes become the AES key in EncryptionSvc, so their length must be one AES
        /// accepts.
        /// </summary>
        public static string GetCryKey()
        {
            return Key;
        }
    }
}
