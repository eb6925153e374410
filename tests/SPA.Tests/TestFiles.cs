using System;
using System.Globalization;
using System.IO;
using Xunit;

// The document and the reader's counters are shared: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SPA.Tests
{
    /// <summary>
    /// Where the tests put the program's files, as shared/linux-tests.md describes.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// A fresh shared document in US units, with the working directory at the root so that the
        /// program's own paths to spa.in and spa.tst resolve.
        /// </summary>
        public static StaticPileAnalysisDocuments NewDocument()
        {
            Directory.SetCurrentDirectory("/");
            StaticPileAnalysisDocuments.SetInstance = null;
            InputDataReader.K = 0;
            InputDataReader.L = 0;
            StaticPileAnalysisDocuments doc = StaticPileAnalysisDocuments.Instance;
            doc.default_US_Units();
            return doc;
        }

        /// <summary>
        /// The path the program builds for a file beside SPA.exe, such as spa.in or spa.tst.
        /// </summary>
        public static string ProgramFile(string name)
        {
#pragma warning disable SYSLIB0044 // the program builds its paths from CodeBase
            string folder = Path.GetDirectoryName(typeof(StaticPileAnalysisDocuments).Assembly.GetName().CodeBase);
#pragma warning restore SYSLIB0044
            return folder.Substring(6, folder.Length - 6) + "\\" + name;
        }

        /// <summary>
        /// Runs the action under a locale that writes and reads numbers with a decimal comma.
        /// </summary>
        public static void WithDecimalComma(Action action)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "spa-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
