/*
 * Exercises .spa project files: InputDataReader parses sections headed by starred titles into the
 * shared document and its pile data, and InputDataWriter writes them back. The tests build files
 * from text blocks for the units, soil, job and pile sections, read them into a fresh document and
 * compare values. The round-trip test writes a file, drops the shared instance, reads the file
 * again and compares every public field of pile_data. A failed read throws an Exception whose
 * message names the section, and a later read must still fill its tables from the first slot.
 */
using System;
using System.IO;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// File > Open, Save and Save As: .spa files through InputDataReader and InputDataWriter.
    /// </summary>
    public class SpaFileTests
    {
        /// <summary>
        /// Eighteen unit lines, one for each code the open test compares in doc.Com.units[..18].
        /// </summary>
        private const string Units =
            "*****UNITS*****\n" +
            "Length Units = Ft\nRotation Units = Deg\nForce Units = K\nTemperature Units = F\n" +
            "Modulus Force Units = K\nModulus Length Units = In\nMass Force Units = T\nMass Length Units = Ft\n" +
            "Weight Density Force Units = Lb\nWeight Density Length Units = Ft\nPropertiese Length Units = In\n" +
            "Displacement Length Units = In\nDisplacement Rotation Units = Rad\nEnd Forces Force Units = K\n" +
            "End Forces Length Units = Ft\nStresses Force Units = K\nStresses Length Units = In\n" +
            "Velocity Length Units = mph\n";

        /// <summary>
        /// Ten SHEAR lines give 1 to 10, and ten SLIP lines give 0.05, 0.15 and so on up to 0.95,
        /// so slip[9] is 0.95 as the open test expects.
        /// </summary>
        private static string SoilData()
        {
            string text = "*****SOIL DATA*****\nHorizental Soil Data As = 0.5\nHorizental Soil Data Bs = 20.25\n" +
                "Exponent = 1\nPlastic Limit = 0.6\nPile Point = 50\n";
            for (int i = 0; i < 10; i++)
            {
                text += "SHEAR = " + (i + 1) + "\n";
            }
            for (int i = 0; i < 10; i++)
            {
                text += "SLIP = 0." + i + "5\n";
            }
            return text;
        }

        private const string JobAndPile =
            "*****JOB INFORMATION*****\nJob ID = J-7\nPile ID = P-3\nJob Discription = Pier four\nDesigned By = AB\n" +
            "*****PILE DATA*****\nPile No = 3\nAnalysis Type = 2\nFixed At Top? = Yes\nPile Length = 480\n" +
            "Pile Width = 12\nPeremeter = 48\nPile Area = 144\nArea Point = 113.1\nTip Distance = 24\n" +
            "Fixed At Bottom? = No\nModulus E = 4000000\nInertia I = 1728\nHorizontal Steps = 5\n" +
            "Max Horizontal = 20000\nVertical Load = -1000\nMoment At top = 500\nVertical Steps = 4\n" +
            "Max Vertical = -50000\nHorizontal Load = 250\n";

        /// <summary>
        /// Each call uses a new temporary folder, so two files written in one test never overwrite
        /// each other.
        /// </summary>
        private static string WriteFile(string text)
        {
            string path = Path.Combine(TestFiles.NewFolder(), "pile.spa");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Open_ReadsUnitsSoilJobAndPileData()
        {
            // Resets the shared document and the reader's counters; the read results are then
            // taken from StaticPileAnalysisDocuments.Instance.
            TestFiles.NewDocument();
            string path = WriteFile(Units + SoilData() + JobAndPile);

            Assert.True(new InputDataReader(path).ReadInputData());

            StaticPileAnalysisDocuments doc = StaticPileAnalysisDocuments.Instance;
            // Only the first 18 codes are compared, one for each line of Units.
            Assert.Equal(new short[] { 1, 13, 6, 14, 6, 0, 7, 1, 5, 1, 0, 0, 12, 6, 1, 6, 0, 18 }, doc.Com.units[..18]);
            Assert.Equal(12.0, doc.Conv0);
            Assert.Equal(1000.0, doc.Conv2);
            Assert.Equal("K", doc.ABBR13);
            Assert.Equal(20.25, doc.pile.Bs);
            Assert.Equal(0.6, doc.pile.xmax);
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, doc.pile.shear_transfer);
            Assert.Equal(0.95, doc.pile.slip[9]);
            Assert.Equal("Pier four", doc.pile.jobdiscription);
            // The file says Analysis Type = 2 but the document holds 1, so the stored value is one
            // less than the number in the file.
            Assert.Equal(1, doc.pile.analysis_type);
            Assert.Equal("Yes", doc.pile.fixed_top);
            Assert.Equal(113.1, doc.pile.area_point);
            Assert.Equal(-50000.0, doc.pile.max_vertical);
            // The counters are back at zero, so the next file fills the tables from slot 0.
            Assert.Equal(0, InputDataReader.K);
            Assert.Equal(0, InputDataReader.L);
        }

        [Fact]
        public void Save_WritesWhatOpenReadsBack()
        {
            StaticPileAnalysisDocuments doc = TestFiles.NewDocument();
            doc.default_Metric_Units();
            pile_data pile = doc.pile;
            pile.jobID = "J-9";
            pile.pileID = "P-1";
            pile.jobdiscription = "Abutment";
            pile.designedBy = "CD";
            pile.pileno = 12;
            pile.analysis_type = 0;
            pile.fixed_top = "No";
            pile.fixed_bot = "Yes";
            pile.As = 1.25;
            pile.Bs = 0.062;
            pile.Expo = 0.5;
            pile.xmax = 0.4;
            pile.point_submod = 75;
            for (int i = 0; i < 10; i++)
            {
                pile.shear_transfer[i] = 2.5 * i;
                pile.slip[i] = (i + 1) / 1000.0;
            }
            pile.pile_length = 393.701;
            pile.pile_width = 15.748;
            pile.pile_perimeter = 49.474;
            pile.pile_area = 194.779;
            pile.area_point = 194.779;
            pile.tip_distance = 0;
            pile.pile_emod = 4350000;
            pile.pile_ix = 3019.07;
            pile.horz_steps = 10;
            pile.max_horizontal = 44961.8;
            pile.vert_load = -2248.09;
            pile.moment_at_top = 0;
            pile.vert_steps = 3;
            pile.max_vertical = -1000;
            pile.horz_load = 12.5;
            // A copy of the units as they were written, to compare with the units the read
            // produces.
            short[] units = (short[])doc.Com.units.Clone();
            string path = Path.Combine(TestFiles.NewFolder(), "saved.spa");

            Assert.True(new InputDataWriter(path).WriteInputData());
            // Dropping the shared instance makes the reader fill a new document, so the comparison
            // can't pass by reading back the same object; NotSame checks this.
            StaticPileAnalysisDocuments.SetInstance = null;
            Assert.True(new InputDataReader(path).ReadInputData());

            StaticPileAnalysisDocuments read = StaticPileAnalysisDocuments.Instance;
            Assert.NotSame(doc, read);
            Assert.Equal(units[..18], read.Com.units[..18]);
            // Reflection compares every public field of pile_data, so a field added to that class
            // must also be written and read back for this test to pass.
            foreach (System.Reflection.FieldInfo field in typeof(pile_data).GetFields())
            {
                Assert.Equal(field.GetValue(pile), field.GetValue(read.pile));
            }
        }

        [Fact]
        public void Open_AfterAFileThatFailsToRead_ReadsTheNextFileFromTheFirstSlot()
        {
            TestFiles.NewDocument();
            // Blanking Pile Width makes the pile section fail after the soil section's lines,
            // which come earlier in the file; the valid file starts SHEAR at 7 so its first slot
            // can be told apart.
            string broken = WriteFile(Units + SoilData() + JobAndPile.Replace("Pile Width = 12", "Pile Width = "));
            string valid = WriteFile(Units + SoilData().Replace("SHEAR = 1\n", "SHEAR = 7\n") + JobAndPile);

            Exception error = Assert.Throws<Exception>(() => new InputDataReader(broken).ReadInputData());
            Assert.Equal("Pile Data is not in correct format", error.Message);
            Assert.True(new InputDataReader(valid).ReadInputData());

            // A 7 in slot 0 and a 10 in slot 9 show that the second read filled its table from the
            // first slot, not from where the failed read stopped.
            Assert.Equal(new double[] { 7, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, StaticPileAnalysisDocuments.Instance.pile.shear_transfer);
        }

        /// <summary>
        /// Each case holds one section with a value its format rejects, either a word where a
        /// number belongs or a unit name the reader doesn't know, and the expected message names
        /// that section.
        /// </summary>
        [Theory]
        [InlineData("*****PILE DATA*****\nPile No = 3\nPile Length = forty\n", "Pile Data is not in correct format")]
        [InlineData("*****UNITS*****\nLength Units = Furlong\n", "Unit Section not in correct format")]
        [InlineData("*****SOIL DATA*****\nExponent = one\n", "Pile Soil Data Data is not in correct format")]
        public void Open_RejectsAValueThatIsNotInItsSectionsFormat(string text, string message)
        {
            TestFiles.NewDocument();
            string path = WriteFile(text);

            Exception error = Assert.Throws<Exception>(() => new InputDataReader(path).ReadInputData());

            Assert.Equal(message, error.Message);
        }
    }
}
