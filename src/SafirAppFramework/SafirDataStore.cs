/*
 * Reads the whole file into memory once, when the store is built, and writes all of it back on
 * Save. Callers change the lists that GetRecords hands out, and those changes last only after Save
 * runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace SafirAppFramework
{
    // Tüm modüllerin kayıtlarını modül anahtarına göre gruplayarak tek bir JSON dosyasında tutar.
    public class SafirDataStore
    {
        private readonly string filePath;
        private readonly Dictionary<string, List<Dictionary<string, string>>> records;

        public SafirDataStore(string filePath)
        {
            this.filePath = filePath;
            records = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, string>>>>(File.ReadAllText(filePath, Encoding.UTF8))
                : new Dictionary<string, List<Dictionary<string, string>>>();
        }

        /// <summary>
        /// An unknown key gets a new empty list that is stored in the map, so that list is shared
        /// with the caller and written by the next Save, for example as "products": [].
        /// </summary>
        public List<Dictionary<string, string>> GetRecords(string moduleKey)
        {
            List<Dictionary<string, string>> moduleRecords;
            if (!records.TryGetValue(moduleKey, out moduleRecords))
            {
                moduleRecords = new List<Dictionary<string, string>>();
                records[moduleKey] = moduleRecords;
            }
            return moduleRecords;
        }

        public void Save()
        {
            // The folder is created first because the first Save can happen before the AppData
            // subfolder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, JsonConvert.SerializeObject(records, Formatting.Indented), Encoding.UTF8);
        }
    }
}
