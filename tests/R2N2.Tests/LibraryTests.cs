/*
 * Round-trips two helpers: EncryptionSvc with the key that Globals.GetCryKey returns, and Globals
 * saving factoids to and reading them back from a data folder under the base directory.
 */
using NudgeLeaf.Library;
using R2N2.Models;
using Xunit;
using ZalreNia.Library;

namespace R2N2.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void EncryptionSvcDecryptsWhatItEncrypts()
        {
            string cipher = EncryptionSvc.EncryptString(Globals.GetCryKey(), "Ada Lovelace");

            Assert.NotEqual("Ada Lovelace", cipher);
            Assert.Equal("Ada Lovelace", EncryptionSvc.DecryptString(Globals.GetCryKey(), cipher));
        }

        [Fact]
        public void GlobalsSavesAndReadsFactoids()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            // Removing the data folder first makes the read start from nothing, and the empty
            // result shows that having no saved factoids gives an empty list rather than an error.
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Assert.Empty(Globals.GetFactoidsFromFile());

            Globals.SaveFactoidsToFile(new List<Factoid> { new Factoid { Id = 7, Question = "Q?", Answer = "A.", Link = "https://example.org" } });

            var fact = Assert.Single(Globals.GetFactoidsFromFile());
            Assert.Equal((7, "Q?", "A.", "https://example.org"), (fact.Id, fact.Question, fact.Answer, fact.Link));
            Directory.Delete(data, true);
        }
    }
}
