using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Output > Save Load Deflection DXF and Save Moment DXF, driven as SPAUserControl drives them,
    /// on a spa.tst whose figures each come from one block.
    /// </summary>
    public class PlotDxfTests
    {
        /// <summary>
        /// The shaft blocks (20, or 21 with a tip distance), 21 horizontal and 10 vertical
        /// springs; combination 1 is all zero, combination 2 holds the values.
        /// </summary>
        private static void WriteResults(int shaft)
        {
            StringBuilder tst = new StringBuilder();
            tst.Append("~NO. COMBINATIONS\n2\n~P-DELTA SECOND-ORDER\n~COMBINATIONS-DISPLACEMENTS\n~NODE 2\n");
            tst.Append("1 0 0 0\n2 0.5 -0.01 0.001\n~P-DELTA SECOND-ORDER\n~COMBINATIONS-FORCES\n");
            for (int block = 1; block <= shaft + 31; block++)
            {
                if (block == 1 || block == shaft + 1)
                {
                    tst.Append("~GROUP\n" + (block == 1 ? "BEAMS" : "FUSES") + "\n");
                }
                tst.Append("~ELEMENT " + block + "\nCOMB NODE AXIAL FX FY MZ V4 V5 SHEAR MOMENT\n");
                tst.Append("1 1 0 0 0 0 0 0 0 0\n2 0 0 0 0 0 0 0 0\n");
                double axial1 = 0, axial2 = 0, shear = 0, moment1 = 0, moment2 = 0;
                if (block <= shaft)
                {
                    // The axial force grows with depth to 144000 at the pile point; the largest
                    // shear is in block 7 and the largest moment at the end of block 5.
                    axial1 = -144000 * (block - 1) / shaft;
                    axial2 = -144000 * block / shaft;
                    shear = block == 7 ? 3000 : 1000;
                    moment1 = block == 6 ? 120000 : 5000 * (block - 1);
                    moment2 = block == 5 ? 120000 : 5000 * block;
                }
                else
                {
                    axial1 = axial2 = block == 30 ? -1200 : block > shaft + 21 ? -300 : -500;
                }
                tst.Append(string.Format("2 {0} {1} 0 0 0 0 0 {2} {3}\n", block, axial1, shear, moment1));
                tst.Append(string.Format("{0} {1} 0 0 0 0 0 {2} {3}\n", block + 1, axial2, shear, moment2));
            }
            File.WriteAllText(TestFiles.ProgramFile("spa.tst"), tst.ToString());
        }

        private static StaticPileAnalysisDocuments NewPile(double tipDistance)
        {
            StaticPileAnalysisDocuments doc = TestFiles.NewDocument();
            doc.pile.pileno = 1;
            doc.pile.analysis_type = 0;
            doc.pile.pile_length = 480;
            doc.pile.pile_width = 12;
            doc.pile.pile_perimeter = 48;
            doc.pile.area_point = 144;
            doc.pile.tip_distance = tipDistance;
            doc.pile.horz_steps = 1;
            doc.pile.max_horizontal = 20000;
            return doc;
        }

        /// <summary>
        /// The export as the Save ... DXF buttons run it; gives the file's lines, none when no file
        /// was written.
        /// </summary>
        private static string[] Export(bool shear, bool moment)
        {
            string file = Path.Combine(TestFiles.NewFolder(), "plot.dxf");
            StaticPileAnalysisDocuments.PlotShear_DXF = shear;
            StaticPileAnalysisDocuments.PlotMoment_DXF = moment;

            SPAGraphicsST graphics = SPAGraphicsST.DXFInstance(file);
            new solve().pile_plot_DXF(1);
            graphics.m_SPAGraphics.Destructor();
            SPAGraphicsST.InstanceNull();

            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        /// <summary>
        /// The export of the results for a pile with the tip distance given; gives the texts and
        /// the curve's lines.
        /// </summary>
        private static void Export(bool shear, bool moment, double tipDistance, out List<string> texts, out List<double[]> curve)
        {
            NewPile(tipDistance);
            WriteResults(tipDistance == 0 ? 20 : 21);
            string[] lines = Export(shear, moment);

            Assert.Equal(new[] { "0", "SECTION", "2", "ENTITIES" }, lines.Take(4));
            Assert.Equal(new[] { "0", "ENDSEC", "0", "EOF" }, lines.Skip(lines.Length - 4));
            // Each entity as its group codes and values.
            List<Dictionary<string, string>> entities = new List<Dictionary<string, string>>();
            for (int i = 4; i < lines.Length - 4; i += 2)
            {
                if (lines[i] == "0")
                {
                    entities.Add(new Dictionary<string, string>());
                }
                entities[entities.Count - 1][lines[i]] = lines[i + 1];
            }
            texts = entities.Where(e => e["0"] == "TEXT").Select(e => e["1"]).ToList();
            // The curve is drawn in colour 1, the grid and frame in 8 and 7.
            curve = entities.Where(e => e["0"] == "LINE" && e["62"] == "1")
                .Select(e => new[] { "10", "20", "11", "21" }.Select(k => double.Parse(e[k], CultureInfo.InvariantCulture)).ToArray()).ToList();
        }

        private static void AssertPanel(List<string> texts)
        {
            Assert.Contains("    10.00 K-Ft", texts);
            Assert.Contains("    3.00 K", texts);
            // The point pressure comes from the pile point: 144000 lb over 144 in^2 is 144 K/Ft^2.
            Assert.Contains("    144.000 K/Ft^2", texts);
            Assert.Contains("    0.600 K/Ft^2", texts);
        }

        [Fact]
        public void SaveLoadDeflectionDxf_DrawsTheCurveAndThePeakValues()
        {
            Export(true, false, 0, out List<string> texts, out List<double[]> curve);

            AssertPanel(texts);
            Assert.Contains("H LOAD", texts);
            // One segment a combination; the last ends at the top right corner of the viewport.
            Assert.Equal(2, curve.Count);
            Assert.Equal(new double[] { 220, 90, 780, 750 }, curve[1]);
        }

        [Fact]
        public void SaveMomentDxf_DrawsOneSegmentAShaftBlockDownThePile()
        {
            // A tip distance of 24 in, 2 ft above the ground: 21 shaft blocks.
            Export(false, true, 24, out List<string> texts, out List<double[]> curve);

            AssertPanel(texts);
            Assert.Contains(" DEPTH", texts);
            Assert.Equal(21, curve.Count);
            // The moment line starts at the tip, on the upper edge, and runs unbroken down the pile.
            Assert.Equal(750, curve[0][1]);
            Assert.Equal(curve[0][3], curve[1][1]);
            Assert.Equal(curve[5][2], curve[6][0]);
        }

        [Fact]
        public void SaveDxf_DrawsBothPlotsInOneDrawing()
        {
            Export(true, true, 0, out List<string> texts, out List<double[]> curve);

            Assert.Contains("H LOAD", texts);
            Assert.Contains(" DEPTH", texts);
            Assert.Equal(2 + 20, curve.Count);
            Assert.Equal(new double[] { 220, 90, 780, 750 }, curve[1]);
        }

        [Fact]
        public void SaveLoadDeflectionDxf_ReadsTheResultsWithADecimalPointUnderAnyLocale()
        {
            List<string> texts = null;
            TestFiles.WithDecimalComma(() => Export(true, false, 0, out texts, out _));

            // The largest deflection, 0.5 in, gives steps of 0.1 in, shown in the user's locale.
            Assert.Contains("    H DEFL (In x 0,10)", texts);
        }

        [Fact]
        public void SaveLoadDeflectionDxf_WritesNoDrawingFromResultsWithoutACombinationCount()
        {
            NewPile(0);
            File.WriteAllText(TestFiles.ProgramFile("spa.tst"), "~P-DELTA SECOND-ORDER\n~COMBINATIONS-DISPLACEMENTS\n");

            Assert.Empty(Export(true, false));
        }
    }
}
