/*
 * Tests ProfileImportExport and Property. A Profile is written to folder/name.extension and read
 * back with its typed values intact. A repeated export replaces the file. Text lines without a
 * value are dropped. A copied Property is independent of its source. Failures come back as null or
 * false. Each test gets its own GUID folder under the temp path, which Dispose deletes if an
 * export created it. The last test covers Translator lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using privaLia.Converter;
using privaLia.Export;
using privaLia.Global;
using Xunit;

namespace privaLia.Tests
{
    public class ProfileImportExportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "privaLiaTests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ProfileFileIsWrittenAndReadBack()
        {
            Profile profile = new Profile("Tisch 1");
            profile.addProperty("tableName", "Kicker Bar");
            profile.addProperty("moneyPrice", 150);
            profile.addProperty(new Property("automaticMonitorStart", (bool?)true));
            profile.addProperty(new Property("goals", new List<int> { 7, 10, 5 }));
            Property colour = new Property("colorFieldA");
            // Colours are stored as HSV: hue 0 with saturation and value 255 reads back as pure
            // red, 255,0,0 in RGB.
            colour.AddValue(new ColorHSV(0, 255, 255));
            profile.addProperty(colour);
            profile.addProperty(new Property("start", new DateTime(2024, 5, 17, 21, 45, 3)));

            Assert.True(ProfileImportExport.exportToFile(profile, folder, "hhh"));
            Profile read = ProfileImportExport.importFile(Path.Combine(folder, "Tisch 1.hhh"));

            Assert.Equal("Tisch 1", read.name);
            // Property lists compare by value, so the whole list must match after the round trip.
            Assert.Equal(profile.properties, read.properties);
            Assert.Equal("Kicker Bar", read.getPropertyValue("tableName"));
            Assert.Equal(150, read.getPropertyIntValue("moneyPrice"));
            Assert.True(read.getPropertyBoolValue("automaticMonitorStart", false));
            // Reads index 2 of the stored list 7,10,5, which is 5.
            Assert.Equal(5, read.getPropertyIntValue("goals", 2, 0));
            Assert.Equal(new ColorRGB(255, 0, 0), read.getProperty("colorFieldA").GetPropColorHSVByIndex(0).RGBValue());
            // The DateTime survives the file down to the second.
            Assert.Equal(new DateTime(2024, 5, 17, 21, 45, 3), read.getProperty("start").GetPropDateTimeByIndex(0));
        }

        [Fact]
        public void ExportReplacesTheOldFile()
        {
            Profile first = new Profile("a/b");
            first.addProperty("moneyPrice", 100);
            Profile second = new Profile("a/b");
            second.addProperty("moneyPrice", 200);

            Assert.True(ProfileImportExport.exportToFile(first, folder, "ats"));
            Assert.True(ProfileImportExport.exportToFile(second, folder, "ats"));

            // The slash in the name "a/b" becomes an underscore in the file name. After two
            // exports only that single file exists, holding the later value 200.
            Assert.Equal(new[] { "a_b.ats" }, Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName));
            Assert.Equal(200, ProfileImportExport.importFile(Path.Combine(folder, "a_b.ats")).getPropertyIntValue("moneyPrice"));
        }

        [Fact]
        public void MissingValuesGiveDefaults()
        {
            // Only lines with a # become properties, so "noHash" is dropped and 2 remain.
            // "moneyPrice#abc" is kept but is not an integer, so the default 7 comes back, the
            // same as for a missing name.
            Profile read = ProfileImportExport.importFromString("moneyPrice#abc\nnoHash\nflag#1\n");

            Assert.Equal(2, read.properties.Count);
            Assert.Equal(7, read.getPropertyIntValue("moneyPrice", 7));
            Assert.Equal(7, read.getPropertyIntValue("missing", 7));
            // The text "1" counts as true.
            Assert.True(read.getPropertyBoolValue("flag"));
            Assert.True(read.getPropertyBoolValue("missing", true));
            // A text made only of a line without # still yields a profile, just without that
            // property.
            Assert.Null(ProfileImportExport.importFromString("noHash").getProperty("moneyPrice"));
        }

        [Fact]
        public void CopiedPropertyKeepsItsOwnValuesAndEqualOnesHashAlike()
        {
            Property original = new Property("goals", new List<int> { 7, 10 });
            Property copy = new Property(original);
            // Changing index 0 and appending on the copy must not reach the original. Its values
            // are still the strings "7" and "10".
            copy.SetPropByIndex(5, 0);
            copy.AddValue(3);

            Assert.Equal(new[] { "7", "10" }, original.propValues);
            // A new property with the same name and values is found in a HashSet, so its hash
            // agrees with its equality.
            Assert.Contains(new Property("goals", new List<int> { 7, 10 }), new HashSet<Property> { original });
        }

        [Fact]
        public void FailedImportOrExportReturnsNothing()
        {
            Assert.Null(ProfileImportExport.importFile(Path.Combine(folder, "none.hhh")));
            // An empty path returns null just like a missing file. A null profile makes
            // exportToFile return false.
            Assert.Null(ProfileImportExport.importFile(""));
            Assert.False(ProfileImportExport.exportToFile(null, folder, "hhh"));
        }

        // Translator reads the texts from the embedded Resources.resx
        [Fact]
        public void TranslationReplacesParam()
        {
            // The third argument is put into the resource text of message.foldermissing. An
            // unknown key comes back unchanged, and a null key comes back as an empty string.
            Assert.Equal("The folder C:\\sounds is missing.", Translator.Get("message.foldermissing", null, "C:\\sounds"));
            Assert.Equal("no.such.key", Translator.Get("no.such.key"));
            Assert.Equal("", Translator.Get(null));
        }
    }
}
