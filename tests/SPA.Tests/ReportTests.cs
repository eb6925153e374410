/*
 * Checks that solve.TxttoRtf reads the project's .out file from the shared temporary folder and
 * writes a balanced .rtf file beside it, with the lines between two rules of equals signs in bold.
 */
using System.IO;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Solve's report: the analysis report (.out) turned into RTF by solve.TxttoRtf.
    /// </summary>
    public class ReportTests
    {
        [Fact]
        public void TxttoRtf_WritesTheBlockBetweenRulesInBold()
        {
            StaticPileAnalysisDocuments doc = TestFiles.NewDocument();
            string folder = TestFiles.NewFolder();
            // TxttoRtf takes its folder from this static path and its file name from ProjectName,
            // so both are set before report.out is written.
            StaticPileAnalysisDocuments.temporaryfilepath = folder;
            doc.ProjectName = "report";
            File.WriteAllText(folder + "\\report.out",
                "Before the block\n" +
                "==================================\n" +
                "COMBINATION 1\n" +
                "Node 2 dx 0.5\n" +
                "==================================\n" +
                "After the block\n" +
                "Last line\n");

            new solve().TxttoRtf();

            string rtf = File.ReadAllText(folder + "\\report.rtf").Trim();
            Assert.StartsWith("{\\rtf1", rtf);
            Assert.EndsWith("}", rtf);
            // Equal counts of opening and closing braces mean every group the RTF opens is closed.
            Assert.Equal(rtf.Split('{').Length, rtf.Split('}').Length);
            Assert.Contains("{\\b\\par COMBINATION 1}", rtf);
            Assert.Contains("{\\b\\par Node 2 dx 0.5}", rtf);
            Assert.Contains("{\\par Before the block}", rtf);
            Assert.Contains("{\\pard After the block}", rtf);
            Assert.Contains("{\\par Last line}", rtf);
        }
    }
}
