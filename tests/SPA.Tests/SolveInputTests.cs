using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Output > Solve, its first half: the analysis input spa.in that CreateInputFile writes.
    /// </summary>
    public class SolveInputTests
    {
        private static StaticPileAnalysisDocuments NewPile()
        {
            StaticPileAnalysisDocuments doc = TestFiles.NewDocument();
            doc.ProjectName = "pile";
            pile_data pile = doc.pile;
            pile.fixed_top = "Yes";
            pile.fixed_bot = "No";
            pile.pile_length = 480;
            pile.pile_width = 12;
            pile.pile_perimeter = 48;
            pile.pile_area = 144;
            pile.area_point = 144;
            pile.pile_emod = 4000000;
            pile.pile_ix = 1728;
            pile.As = 0;
            pile.Bs = 20;
            pile.Expo = 1;
            pile.xmax = 0.5;
            pile.point_submod = 50;
            for (int i = 0; i < 10; i++)
            {
                pile.shear_transfer[i] = 5;
                pile.slip[i] = 0.2;
            }
            return doc;
        }

        /// <summary>
        /// Writes spa.in and gives each section's lines, comments left out.
        /// </summary>
        private static Dictionary<string, List<string>> CreateFile()
        {
            new CreateInputFile().CreateFile();
            Dictionary<string, List<string>> sections = new Dictionary<string, List<string>>();
            string section = "";
            foreach (string line in File.ReadAllLines(TestFiles.ProgramFile("spa.in")))
            {
                if (line.StartsWith("~"))
                {
                    section = line;
                    sections[section] = new List<string>();
                }
                else if (!line.StartsWith("#"))
                {
                    sections[section].Add(line);
                }
            }
            return sections;
        }

        [Fact]
        public void CreateFile_WritesTheLateralModelWithATipNodeAndAFixedHead()
        {
            StaticPileAnalysisDocuments doc = NewPile();
            doc.pile.analysis_type = 0;
            doc.pile.tip_distance = 24;
            doc.pile.horz_steps = 5;
            doc.pile.max_horizontal = 20000;

            // The solver reads a decimal point whatever the machine's locale.
            Dictionary<string, List<string>> spa = null;
            TestFiles.WithDecimalComma(() => spa = CreateFile());

            // The tip node above the shaft, 21 shaft nodes, 21 anchors beside them and 10 below.
            List<string> nodes = spa["~NODE"];
            Assert.Equal(53, nodes.Count);
            Assert.Equal("1 0 24 0", nodes[0]);
            Assert.Equal("22 0 -480 0", nodes[21]);
            Assert.Equal("23 10 0 0", nodes[22]);
            Assert.Equal("44 0 -10 0 ", nodes[43]);
            // 21 beams from the tip node down, then 21 horizontal and 10 vertical springs.
            List<string> elements = spa["~ELEM"];
            Assert.Equal(52, elements.Count);
            Assert.Equal("1 1 1 2 1 1", elements[0]);
            Assert.Equal("21 1 21 22 1 1", elements[20]);
            Assert.Equal("22 8 2 23 2 2", elements[21]);
            Assert.Equal("43 8 2 44 2 23", elements[42]);
            // The head's rotation is fixed on the tip node; the point has no spring.
            List<string> supports = spa["~SUPPORT"];
            Assert.Equal(new[] { "1", "0 0 -1 -1 -1 1 0 0 0 0 0 0" }, supports.Take(2));
            Assert.Equal("0 0 -1 -1 -1 0 0 0 0 0 0 0", supports[supports.IndexOf("22") + 1]);
            // Steps + 1 load cases on the tip node, rising to the maximum load.
            List<string> loads = spa["~NLOAD"];
            Assert.Equal(6 * 5, loads.Count);
            Assert.Equal("1", loads[3]);
            Assert.Equal(new[] { "0", "4000", "8000", "12000", "16000", "20000" },
                Enumerable.Range(0, 6).Select(i => loads[5 * i + 4].Split(' ')[0]));
            Assert.Equal(3 * 6, spa["~COMB"].Count);
            // The top spring, like the one at the point, has half a segment of soil: with the
            // modulus rising from 0 by 1 a segment, (6 * 1 - 2) / 24 over 24 in and 12 in wide.
            List<string> props = spa["~PROP"];
            Assert.Equal("0.00048 24 1E+60 24 1E+60 2 2 0", props[props.IndexOf("Horiz Spring 1") + 2]);
            Assert.Equal("0.00288 144 1E+60 144 1E+60 2 2 0", props[props.IndexOf("Horiz Spring 2") + 2]);
        }

        [Fact]
        public void CreateFile_PassesOnAnErrorWithSpaInClosed()
        {
            StaticPileAnalysisDocuments doc = NewPile();
            doc.pile.tip_distance = 24;
            // A file whose head fixity was left empty.
            doc.pile.fixed_top = "";

            Assert.Throws<IndexOutOfRangeException>(() => new CreateInputFile().CreateFile());

            string written = File.ReadAllText(TestFiles.ProgramFile("spa.in"));
            Assert.EndsWith("~SUPPORT" + Environment.NewLine, written);
        }

        [Fact]
        public void CreateFile_GivesADownwardVerticalLoadAPointSpring()
        {
            StaticPileAnalysisDocuments doc = NewPile();
            doc.pile.fixed_top = "No";
            doc.pile.analysis_type = 1;
            doc.pile.tip_distance = 0;
            doc.pile.vert_steps = 4;
            doc.pile.max_vertical = -50000;
            doc.pile.horz_load = 250;

            Dictionary<string, List<string>> spa = CreateFile();

            Assert.Equal(52, spa["~NODE"].Count);
            Assert.Equal("1 1 2 3 1 1", spa["~ELEM"][0]);
            List<string> supports = spa["~SUPPORT"];
            Assert.Equal("0 0 -1 -1 -1 0 0 7200 0 0 0 0", supports[supports.IndexOf("22") + 1]);
            List<string> loads = spa["~NLOAD"];
            Assert.Equal("2", loads[3]);
            Assert.Equal("250 -50000 0 0 0 0 0 0 0", loads[5 * 4 + 4]);
        }
    }
}
