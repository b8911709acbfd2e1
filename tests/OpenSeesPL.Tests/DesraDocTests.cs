/*
 * Checks that DesraDoc.ReadDesraOutputFiles loads a .PL2 file into its time step and three-index
 * array, and that it returns false for a file that ends early. Each test writes the file into its
 * own temporary folder, which is made the current directory.
 */
using System;
using System.IO;
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    // Compare with Desra reads DESRA's output NAME.PL2 from the working folder (the current one).
    public class DesraDocTests : IDisposable
    {
        /// <summary>
        /// This is saved so Dispose can restore it; the current directory is shared by the whole
        /// process, so leaving the temporary folder current would affect later tests.
        /// </summary>
        private readonly string previousFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// Each test gets a new empty folder made current, because the reader looks for NAME.PL2 in
        /// the current directory.
        /// </summary>
        public DesraDocTests()
        {
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousFolder);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The rows go step by step with the points inside. The third row holds point 0 at step 1,
        /// so [0, 1, 2] is 12, and the last row holds point 1 at step 1, so [1, 1, 6] is 116. The
        /// header's last value, 1, is expected as m_dbDt.
        /// </summary>
        [Fact]
        public void OutputIsReadByPointStepAndQuantity()
        {
            // 2 points, 2 steps, 7 quantities; each value is 100 * point + 10 * step + quantity
            File.WriteAllLines("Model.PL2", new[]
            {
                "2 2 7 1",
                "0 1 2 3 4 5 6",
                "100 101 102 103 104 105 106",
                "10 11 12 13 14 15 16",
                "110 111 112 113 114 115 116"
            });
            var desraDoc = new DesraDoc { m_strFileName = "Model" };

            Assert.True(desraDoc.ReadDesraOutputFiles());
            Assert.Equal(1, desraDoc.m_dbDt);
            Assert.Equal(116, desraDoc.m_dbPL2[1, 1, 6]);
            Assert.Equal(12, desraDoc.m_dbPL2[0, 1, 2]);
        }

        /// <summary>
        /// The header calls for four data rows but only one follows, so the reader must refuse the
        /// file and return false.
        /// </summary>
        [Fact]
        public void TruncatedOutputIsRefused()
        {
            File.WriteAllLines("Model.PL2", new[] { "2 2 7 1", "0 1 2 3 4 5 6" });
            var desraDoc = new DesraDoc { m_strFileName = "Model" };

            Assert.False(desraDoc.ReadDesraOutputFiles());
        }
    }
}
