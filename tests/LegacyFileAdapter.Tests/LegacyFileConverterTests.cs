/*
 * Checks that LegacyFileConverter returns error codes instead of results for legacy files it
 * cannot read. Each case sends the same pair of paths through OpenSetup, OpenData and
 * GetPreviewInfo. Every test instance gets its own uniquely named folder, which the constructor
 * creates and Dispose deletes recursively.
 */
using System;
using System.IO;
using LegacyFileAdapter;
using Minoza.Model.File;
using Xunit;

namespace LegacyFileAdapter.Tests
{
    public class LegacyFileConverterTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps tests from sharing files, since xUnit builds one instance
        /// per test.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "LegacyFileAdapter.Tests", Guid.NewGuid().ToString("N"));

        public LegacyFileConverterTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The legacy reader's stand-in reads no legacy format: a setup, a data file and a preview
        /// all come back with UnsupportedFile (nothing is converted, no temporary file is left), and
        /// a path with no file behind it with FileNotFound.
        /// </summary>
        [Fact]
        public void UnreadableLegacyFilesGiveTheUnsupportedCode_MissingOnesFileNotFound()
        {
            var converter = new LegacyFileConverter();
            string setupFile = Path.Combine(_folder, "setup.ops");
            string dataFile = Path.Combine(_folder, "data.opd");
            // The files exist but hold arbitrary bytes, which separates the UnsupportedFile case
            // from the FileNotFound one, whose paths are never created.
            System.IO.File.WriteAllBytes(setupFile, new byte[] { 1, 2, 3, 4 });
            System.IO.File.WriteAllBytes(dataFile, new byte[] { 5, 6, 7, 8 });

            var cases = new[]
            {
                (Setup: setupFile, Data: dataFile, Code: LegacyConversionErrorCode.UnsupportedFile),
                (Setup: Path.Combine(_folder, "missing.ous"), Data: Path.Combine(_folder, "missing.opd"), Code: LegacyConversionErrorCode.FileNotFound),
            };
            foreach (var c in cases)
            {
                var setup = converter.OpenSetup(c.Setup);
                Assert.Equal(c.Code, setup.ErrorCode);
                Assert.Null(setup.Setup);
                Assert.Empty(setup.Adjustments);

                // The temporary path comes from the data file name, for example data.opd gives
                // data.opd.odat, and it must not exist after a failed OpenData.
                string temporary = Path.Combine(_folder, Path.GetFileName(c.Data) + ".odat");
                var data = converter.OpenData(c.Data, temporary);
                Assert.Equal(c.Code, data.ErrorCode);
                Assert.Null(data.Setup);
                Assert.False(System.IO.File.Exists(temporary));

                // GetPreviewInfo signals failure by throwing ConversionException, whose
                // GetErrorCode carries the same code that the other two calls return in ErrorCode.
                var exception = Assert.Throws<ConversionException>(() => converter.GetPreviewInfo(c.Setup));
                Assert.Equal(c.Code, exception.GetErrorCode());
            }
        }
    }
}
