/*
 * xUnit tests for saving the store to a file and reading it back, and for field validation. Each
 * test uses a path inside its own GUID-named temp folder, so test runs never share data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SafirAppFramework;
using Xunit;

namespace SafirKuyum.Tests
{
    public class SafirAppFrameworkTests
    {
        private static string TempFile()
        {
            // The folder does not exist yet; the store's Save creates it.
            return Path.Combine(Path.GetTempPath(), "SafirKuyumTests-" + Guid.NewGuid().ToString("N"), "safirkuyum.json");
        }

        [Fact]
        public void RecordsOfTwoModulesComeBackFromANewStoreOnTheSameFile()
        {
            string path = TempFile();
            SafirDataStore store = new SafirDataStore(path);
            store.GetRecords("products").Add(new Dictionary<string, string> { { "UrunAdi", "Çeyrek Altın Küpe" }, { "Ayar", "22 Ayar" } });
            store.GetRecords("customers").Add(new Dictionary<string, string> { { "AdSoyad", "Şükrü Güneş" }, { "MusteriTipi", "Toptancı (Atölye)" } });
            store.Save();

            // A second store on the same path has to read from disk, which proves that both
            // modules and their Turkish text survive the UTF-8 JSON round trip.
            SafirDataStore reopened = new SafirDataStore(path);
            Assert.Equal("Çeyrek Altın Küpe", reopened.GetRecords("products")[0]["UrunAdi"]);
            Assert.Equal("22 Ayar", reopened.GetRecords("products")[0]["Ayar"]);
            Assert.Equal("Şükrü Güneş", reopened.GetRecords("customers")[0]["AdSoyad"]);
            Assert.Single(reopened.GetRecords("customers"));
            // The cleanup runs only when every assertion passes.
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        [Fact]
        public void MissingFileGivesNoRecords()
        {
            // No Save is called, so this test leaves no folder or file behind.
            Assert.Empty(new SafirDataStore(TempFile()).GetRecords("products"));
        }

        [Fact]
        public void FieldCheckWarnsOnEmptyRequiredAndNonNumericMoney()
        {
            SafirFieldDefinition gramaj = new SafirFieldDefinition { Key = "Gramaj", Label = "Ağırlık (Gram)", Type = "text", Required = true };
            SafirFieldDefinition iscilik = new SafirFieldDefinition { Key = "Iscilik", Label = "İşçilik Bedeli", Type = "money" };

            // Whitespace only counts as empty for a required field.
            Assert.Contains("Ağırlık (Gram)", gramaj.Validate("  "));
            Assert.Contains("İşçilik Bedeli", iscilik.Validate("bin lira"));
            // "12,5" passes because a text field has no number check.
            Assert.Null(gramaj.Validate("12,5"));
            Assert.Null(iscilik.Validate("1250"));
            Assert.Null(iscilik.Validate(""));
        }
    }
}
