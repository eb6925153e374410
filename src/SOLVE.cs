/*
 * Reads the results of a static pile analysis from spa.tst in the executable's folder and draws
 * them as a load-deflection curve or a moment-depth diagram, each with a grid and a panel of peak
 * values; it also turns the project's .out listing into RTF. Each plotting entry point starts with
 * ReadDataShear, which sets the combination count nc, sizes the dis and pfor arrays, and gathers
 * extents and peak moment, shear and reaction values into fields. ReadDataMoment and PlotMOM then
 * reuse nc, pfor, startnode and the unit divisors left in those fields. Axis limits are rounded
 * out to a power-of-ten step, grid draws the frame through the SPAGraphicsST singleton, and text
 * is placed at fractions of the workstation size that opnwk returns. Almost every working value is
 * an instance field, so the order of calls decides what each plot sees.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;

namespace SPA
{
    /// <summary>
    /// Keeps the parsed results and all working values of the plotting routines as fields rather
    /// than locals. Several methods read fields another method set, so calling them out of order
    /// draws from stale or unset data.
    /// </summary>
    class solve
    {
        /// <summary>
        /// Documents singleton holding the pile data, unit factors and labels; the entry points
        /// fetch it again before using it.
        /// </summary>
        StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// Only entries 279 and 280 are read here, as the prefixes of the job and run lines in the
        /// plot footer.
        /// </summary>
        string[] sysscn = new string[331];
        /// <summary>
        /// Scratch string shared by every label; each gtext call draws whatever buf holds at that
        /// moment, so a label is built right before its draw.
        /// </summary>
        string buf;
        int errflag;
        /// <summary>
        /// startnode is 1 when tip_distance is nonzero and 2 otherwise, and it shifts the block
        /// ranges read from the force section. i and lc are shared loop counters that keep their
        /// last value between methods. horiz and vert receive the workstation size from opnwk, and
        /// h1, v1, h2, v2 hold the viewport rectangle derived from them.
        /// </summary>
        int startnode, i, lc, horiz, vert, h1, v1, h2, v2, cnt, nc, ret = 0;
        /// <summary>
        /// Three rows of nc values, one column per load combination, filled from tokens 1 to 3 of
        /// each displacement line. Row 0 is plotted when analysis_type is 0, and row 1 is plotted
        /// otherwise.
        /// </summary>
        public double[][] dis;
        /// <summary>
        /// Twelve rows of nc values that hold only the block read most recently. Each new block
        /// overwrites them, so any peak has to be taken from a block before the next block is read.
        /// </summary>
        public double[][] pfor;
        long nrec;
        /// <summary>
        /// _xmax, _xmin, _ymax and _ymin are raw extents gathered while reading. Because they start
        /// from zero, every range includes zero. xmax, xmin, ymax and ymin are the same extents
        /// after dividing by a unit factor and rounding out to the step in xorder or yorder.
        /// maxmom, maxshear, soilreact and skinfrict are fed through Utils.absmax; ptreact keeps a
        /// minimum.
        /// </summary>
        double xmax = 0.0, xmin = 0.0, ymax = 0.0, ymin = 0.0, x0, y0, x1, y1,
                xorder, yorder, u, u1, u2, ud, n, _xmax, _xmin, _ymax, _ymin, xxmax, yymax,
                val, maxmom, maxshear, ptreact, skinfrict, soilreact;
        /// <summary>
        /// Stream and reader for spa.tst while a read is in progress. Each reader sets both to null
        /// after closing them, which is how the finally block in ReadDataShear tells whether the
        /// reader is still open.
        /// </summary>
        public FileStream m_DataStreamRead;
        public StreamReader m_DataReader;
        /// <summary>
        /// Graphics singleton. It is assigned only by pile_plot, PlotDefl and pile_plot_DXF, so
        /// grid and PlotMOM need one of those to have run first.
        /// </summary>
        SPAGraphicsST _SPAGraphics;

        private ninfo node;  /* Nodal information, common block "nodall"  */
        private elinfo elem; /* Element property set for spring and SB */
        private gp_mat mat;  /* Material property set for spring and SB */
        private gp_prop prop;   /* General property section for spring and SB */
        private nd_loads loads; /*Nodal load common block, blank for spring and SB */
        private options stopt;  /* Solution Option Switches, blank for spring and SB  */
        private jobs job;  /* Job Title information for all programs */
        private data com;  /* Complete Data Storage area for entire problem */
        private cntl_data cd; /* Control Data Common used by the post processor modules. */
        private FileStream file;
        private StreamReader sr;
        /// <summary>
        /// Rebuilt by every method that opens spa.tst, each time from the assembly's CodeBase.
        /// </summary>
        private string fileName;



        /// <summary>
        /// Fetches the documents singleton and allocates the property blocks. _SPAGraphics stays
        /// unset until an entry point assigns it.
        /// </summary>
        public solve()
        {
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            /*memory allocation*/
            node = new ninfo();
            elem = new elinfo();
            mat = new gp_mat();
            prop = new gp_prop();
            loads = new nd_loads();
            stopt = new options();
            job = new jobs();
            com = new data();
            cd = new cntl_data();
            /************/
        }
        /// <summary>
        /// Draws the frame in the world space that calc_sc has already mapped: a gridline at every
        /// step with a number, a solid border, a line at y = 0, and half-step ticks. The numbers
        /// are multiples of the step (x / xorder), so with xorder 0.1 the line at x = 0.3 is
        /// labelled 3. The callers' axis captions carry the "x step" factor that turns these
        /// numbers back into values.
        /// </summary>
        public  void grid(double xorder,double yorder,double x_min,double y_min,double x_max,double y_max)
        {
            string buf;
            double x, y, xend, yend, xh, yh;
            // cr is the larger magnitude of the two y limits and scales the gap between the x
            // numbers and the frame. For y from -30 to 1.5, cr is 30 and the numbers sit 1.8 units
            // below y_min.
            double cr = Math.Abs(y_max);
            if (Math.Abs(y_min) > cr)
                cr = Math.Abs(y_min);
            _SPAGraphics.m_SPAGraphics.alin_txt(4);//LEFT
            // Gridlines use line type 1; type 0 is restored before the border so the border and
            // the zero line are drawn in the base type.
            _SPAGraphics.m_SPAGraphics.settype(1);
            // The end is pushed a tenth of a step past x_max because adding the step repeatedly
            // can overshoot the true limit slightly. For example, 0.1 + 0.1 + 0.1 is
            // 0.30000000000000004, which is above 0.3, so without the margin the last gridline
            // would be lost.
            xend = x_max + (xorder / 10.0);
            for (x = x_min; x <= xend; x += xorder)
            {
                _SPAGraphics.m_SPAGraphics.pline(x, y_min, x, y_max);
                // Left-aligned in three characters with no decimals, so the rounding noise in x /
                // xorder disappears: 3.0000000000000004 prints as "3" padded to width 3.
                buf = String.Format("{0,-3:f0}", (x / xorder));
                _SPAGraphics.m_SPAGraphics.gtext(x, y_min - 0.06 * cr, buf, 0);

            }
            // Same margin as for x, so the top gridline survives rounding in y += yorder.
            yend = y_max + (yorder / 10.0);
            for (y = y_min; y <= yend; y += yorder)
            {
                _SPAGraphics.m_SPAGraphics.pline(x_min, y, x_max, y);
                // Right-aligned in three characters; the numbers are placed 1.5% of x_max beyond
                // the right edge, so the gap scales with x_max.
                buf = String.Format("{0,3:f0}", y / yorder);
                _SPAGraphics.m_SPAGraphics.gtext(x_max + (0.015 * x_max), y, buf, 0);
            }

            // Border and zero line in line type 0. The line at y = 0 is drawn across the full
            // width whatever the y range is.
            _SPAGraphics.m_SPAGraphics.settype(0);
            _SPAGraphics.m_SPAGraphics.pline(x_min, y_min, x_max, y_min);
            _SPAGraphics.m_SPAGraphics.pline(x_min, y_max, x_max, y_max);
            _SPAGraphics.m_SPAGraphics.pline(x_min, y_min, x_min, y_max);
            _SPAGraphics.m_SPAGraphics.pline(x_max, y_min, x_max, y_max);
            _SPAGraphics.m_SPAGraphics.pline(x_min, 0.0, x_max, 0.0);

            // Midpoint ticks on the top and bottom edges. Their length is 1.5% of y_max, so it
            // scales with the upper limit rather than with the whole range.
            xh = xorder / 2.0;
            for (x = x_min + xh; x < x_max; x += xorder)
            {
                _SPAGraphics.m_SPAGraphics.pline(x, y_min, x, y_min + 0.015 * y_max);
                _SPAGraphics.m_SPAGraphics.pline(x, y_max, x, y_max - 0.015 * y_max);
            }
            yh = yorder / 2;
            // Midpoint ticks on the side edges, 1.5% of x_max long, pointing inward from x_max and
            // starting 1.5% of x_max to the right of x_min.
            for (y = y_min + yh; y < y_max; y += yorder)
            {
                _SPAGraphics.m_SPAGraphics.pline(x_max - 0.015 * x_max, y, x_max, y);
                _SPAGraphics.m_SPAGraphics.pline(x_min + 0.015 * x_max, y, x_min, y);
            }

        }
        /// <summary>
        /// Parses spa.tst with one reader in a single pass. It first finds the combination count,
        /// then the displacement section, then the force section, and leaves arrays, extents and
        /// peaks in fields. It returns false when the file is missing or the count is not positive.
        /// It returns true once the force section has been read or the file ends. Only a missing
        /// file is caught; a bad number or a short line passes out through the finally block to the
        /// caller.
        /// </summary>
        public bool ReadDataShear()
        {
            try
            {
                /*Open the Data file*/
                //Decode the Application Directory from the CodeBase
                string b = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                // GetDirectoryName applied to the CodeBase URI leaves the "file:\" prefix in front
                // of the local path. Cutting the first six characters leaves a plain directory,
                // and spa.tst is joined to it with a backslash.
                b = b.Substring(6, b.Length - 6);
                fileName = b + "\\spa.tst";
                string sLine = "";
                //Stream input data for analysis from gui

                if (File.Exists(fileName))
                {
                    // Reached only when File.Exists held. A missing file is reported through
                    // ShowMessage and returns false before nc or any other field is touched.
                    m_DataStreamRead = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (m_DataStreamRead != null)
                    {
                        //Open an input stream 
                        m_DataReader = new System.IO.StreamReader(m_DataStreamRead);
                    }
                }
                else
                {
                    // Notify user that the file doesn't exist.
                    ShowMessage(fileName + " doesn't exist.");
                    return false;
                }
                // nc is reset before the scan. If the count marker never appears, nc stays 0 and
                // the check below closes the streams and returns false.
                nc = 0;
                while (m_DataReader.Peek() >= 0)
                {
                    sLine = m_DataReader.ReadLine();
                    // The first-character test filters lines cheaply before the full comparison.
                    // The count must stand alone on the following line as an integer, or
                    // Convert.ToInt32 throws.
                    if (sLine[0] == '~' && sLine == "~NO. COMBINATIONS")
                    {
                        nc = Convert.ToInt32(m_DataReader.ReadLine());
                        break;
                    }
                }
                if (nc <= 0)
                {
                    // Close the input stream.
                    m_DataReader.Close();
                    m_DataReader = null;
                    m_DataStreamRead.Close();
                    m_DataStreamRead = null;
                    return false;
                }
                // The arrays are sized by nc here and nowhere else. ReadDataMoment, PlotMOM and
                // pile_plot_DXF later index pfor[..][nc - 1] using the size left by this call.
                dis = new double[3][];
                for (lc = 0; lc < 3; lc++)
                    dis[lc] = new double[nc];
                pfor = new double[12][];
                for (lc = 0; lc < 12; lc++)
                    pfor[lc] = new double[nc];
                // Extents and peaks restart at zero on every read. With displacements from 0.2 to
                // 1.4, for example, _xmin stays 0, which keeps the origin on the plot.
                _xmax = _xmin = _ymax = _ymin = 0.0;
                maxmom = 0.0; maxshear = 0.0; ptreact = 0.0; skinfrict = 0.0; soilreact = 0.0;

                // Each section is found by the P-DELTA marker followed directly by its own title
                // line. The scan continues after the displacement section but stops with break
                // after the force section, so displacements are read only when they come first.
                while (m_DataReader.Peek() >= 0)
                {
                    /* Loading LC. displacements*/
                    sLine = m_DataReader.ReadLine();
                    if (sLine[0] == '~' && sLine == "~P-DELTA SECOND-ORDER")
                    {
                        sLine = m_DataReader.ReadLine();
                        if (sLine == "~COMBINATIONS-DISPLACEMENTS")
                        {
                            // Skips the column heading under the title; each of the next nc lines
                            // is one combination.
                            sLine = m_DataReader.ReadLine();
                            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                            {
                                // Lines are trimmed and split on single spaces, so columns must be
                                // separated by exactly one space or empty tokens shift the
                                // indexes. Token 0 is skipped, and tokens 1 to 3 fill dis rows 0
                                // to 2.
                                for (lc = 0; lc < nc; lc++)
                                {
                                    sLine = m_DataReader.ReadLine();
                                    sLine = sLine.Trim();
                                    string[] dum = sLine.Split(' ');
                                    dis[0][lc] = Convert.ToDouble(dum[1], CultureInfo.InvariantCulture);
                                    dis[1][lc] = Convert.ToDouble(dum[2], CultureInfo.InvariantCulture);
                                    dis[2][lc] = Convert.ToDouble(dum[3], CultureInfo.InvariantCulture);
                                    _xmin = Math.Min(_xmin, dis[0][lc]);
                                    _xmax = Math.Max(_xmax, dis[0][lc]);
                                }
                                // The load-axis extent comes from the maximum load in the pile
                                // data, not from the file. With max_horizontal 150, the y range
                                // becomes 0 to 150.
                                _ymax = Math.Max(_ymax, m_StaticPileAnalysisDocuments.pile.max_horizontal);
                                _ymin = Math.Min(_ymin, m_StaticPileAnalysisDocuments.pile.max_horizontal);
                            }
                            else
                            {
                                // For any analysis_type other than 0, the x extent follows dis[1]
                                // and the y extent follows max_vertical.
                                for (lc = 0; lc < nc; lc++)
                                {
                                    sLine = m_DataReader.ReadLine();
                                    sLine = sLine.Trim();
                                    string[] dum = sLine.Split(' ');
                                    dis[0][lc] = Convert.ToDouble(dum[1], CultureInfo.InvariantCulture);
                                    dis[1][lc] = Convert.ToDouble(dum[2], CultureInfo.InvariantCulture);
                                    dis[2][lc] = Convert.ToDouble(dum[3], CultureInfo.InvariantCulture);
                                    _xmin = Math.Min(_xmin, dis[1][lc]);
                                    _xmax = Math.Max(_xmax, dis[1][lc]);
                                }
                                _ymax = Math.Max(_ymax, m_StaticPileAnalysisDocuments.pile.max_vertical);
                                _ymin = Math.Min(_ymin, m_StaticPileAnalysisDocuments.pile.max_vertical);
                            }
                        }
                        else if (sLine == "~COMBINATIONS-FORCES")
                        {
                            // First group of blocks: i runs from 1 to 22 - startnode, which gives
                            // 21 blocks when startnode is 1 and 20 when it is 2. Each block starts
                            // with one lead line, or with "~GROUP" and two more lines, and then
                            // one further line before its nc pairs of data lines. All lead lines
                            // are discarded.
                            for (i = 1; i <= 22 - startnode; i++)
                            {
                                sLine = m_DataReader.ReadLine();
                                if (sLine == "~GROUP")
                                {
                                    /*INITIALISATION*/
                                    sLine = m_DataReader.ReadLine();
                                    sLine = m_DataReader.ReadLine();
                                }
                                sLine = m_DataReader.ReadLine();
                                // Each combination takes two lines. Every token index on the
                                // second line is one less than on the first line for the matching
                                // row (4/3, 8/7, 2/1, 9/8, 5/4, 3/2). So pfor[k] and pfor[k + 6]
                                // take the same column position from two lines, where the second
                                // line has one fewer leading token.
                                for (int ff = 0; ff < nc; ff++)
                                {
                                    string sLine1 = m_DataReader.ReadLine();
                                    string sLine2 = m_DataReader.ReadLine();
                                    sLine1 = sLine1.Trim();
                                    sLine2 = sLine2.Trim();
                                    string[] dum1 = sLine1.Split(' ');
                                    string[] dum2 = sLine2.Split(' ');

                                    pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                    pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                    pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                    pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                    pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                    pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                    pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                    pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                    pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                    pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                    pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                    pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);

                                }
                                // For every combination of every block in this group, rows 3 and 9
                                // go into maxmom and rows 1 and 7 into maxshear through
                                // Utils.absmax. This has to happen before the next block
                                // overwrites pfor.
                                for (lc = 0; lc < nc; lc++)
                                {
                                    Utils.absmax(ref maxmom, pfor[3][lc]);
                                    Utils.absmax(ref maxshear, pfor[1][lc]);
                                    Utils.absmax(ref maxmom, pfor[9][lc]);
                                    Utils.absmax(ref maxshear, pfor[7][lc]);
                                    // The last shaft block ends at the pile point. ptreact
                                    // starts at zero and keeps the minimum, so only negative
                                    // reactions are recorded; a positive one leaves it at zero.
                                    if (i == 22 - startnode) /* Point resistance at pile tip*/
                                        ptreact = Math.Min(ptreact, pfor[8][lc]);
                                }
                            }

                            // Second group: the 21 blocks from 23 - startnode to 43 - startnode.
                            // Only row 2 is kept, going into soilreact.
                            for (i = 23 - startnode; i <= 43 - startnode; i++)
                            {
                                sLine = m_DataReader.ReadLine();
                                if (sLine == "~GROUP")
                                {
                                    /*INITIALISATION*/
                                    sLine = m_DataReader.ReadLine();
                                    sLine = m_DataReader.ReadLine();
                                }
                                sLine = m_DataReader.ReadLine();
                                for (int ff = 0; ff < nc; ff++)
                                {
                                    string sLine1 = m_DataReader.ReadLine();
                                    string sLine2 = m_DataReader.ReadLine();
                                    sLine1 = sLine1.Trim();
                                    sLine2 = sLine2.Trim();
                                    string[] dum1 = sLine1.Split(' ');
                                    string[] dum2 = sLine2.Split(' ');

                                    pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                    pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                    pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                    pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                    pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                    pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                    pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                    pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                    pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                    pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                    pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                    pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);

                                }
                                for (lc = 0; lc < nc; lc++)
                                {
                                    Utils.absmax(ref soilreact, pfor[2][lc]);
                                }
                            }

                            // Third group: the 10 blocks from 44 - startnode to 53 - startnode,
                            // with row 2 going into skinfrict. The three groups read 53 -
                            // startnode blocks in all. The file must match these counts exactly,
                            // or later blocks are parsed from the wrong lines.
                            for (i = 44 - startnode; i <= 53 - startnode; i++)
                            {
                                sLine = m_DataReader.ReadLine();
                                if (sLine == "~GROUP")
                                {
                                    /*INITIALISATION*/
                                    sLine = m_DataReader.ReadLine();
                                    sLine = m_DataReader.ReadLine();
                                }
                                sLine = m_DataReader.ReadLine();
                                for (int ff = 0; ff < nc; ff++)
                                {
                                    string sLine1 = m_DataReader.ReadLine();
                                    string sLine2 = m_DataReader.ReadLine();
                                    sLine1 = sLine1.Trim();
                                    sLine2 = sLine2.Trim();
                                    string[] dum1 = sLine1.Split(' ');
                                    string[] dum2 = sLine2.Split(' ');

                                    pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                    pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                    pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                    pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                    pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                    pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                    pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                    pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                    pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                    pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                    pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                    pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);

                                }
                                for (lc = 0; lc < nc; lc++)
                                {
                                    Utils.absmax(ref skinfrict, pfor[2][lc]);
                                }
                            }
                            // The force section is the last thing read; anything after it in the
                            // file is ignored.
                            break;
                        }
                    }
                }

                // Close the input stream.
                m_DataReader.Close();
                // Nulling the fields after closing tells the finally block that nothing is left
                // open on the normal path.
                m_DataReader = null;
                m_DataStreamRead.Close();
                m_DataStreamRead = null;

                return true;


            }
            catch (System.IO.FileNotFoundException e)
            {
                // Only a missing file reaches this handler; it shows the message and falls through
                // to return false.
                ShowMessage(e.Message);
            }
            finally
            {
                // Still open only when a line failed to read.
                if (m_DataReader != null)
                    m_DataReader.Close();
            }
            return false;
        }



        /// <summary>
        /// Scans spa.tst again for the force section and reads only the first group of blocks. For
        /// each block it widens _xmin and _xmax with the two moment values of the last combination.
        /// It depends on nc and pfor from an earlier ReadDataShear and does not reset the extents
        /// itself, so its callers zero them first. Any exception ends in false.
        /// </summary>
        private bool ReadDataMoment()
        {
            try
            {
                /*Open the Data file*/
                //Decode the Application Directory from the CodeBase
                string b = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                // Same path construction as in ReadDataShear.
                b = b.Substring(6, b.Length - 6);
                fileName = b + "\\spa.tst";
                string sLine = "";
                //Stream input data for analysis from gui

                if (File.Exists(fileName))                    
                {
                    m_DataStreamRead = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (m_DataStreamRead != null)
                    {
                        //Open an input stream 
                        m_DataReader = new System.IO.StreamReader(m_DataStreamRead);
                    }
                }
                else
                {
                    // Notify user that the file doesn't exist.
                    ShowMessage(fileName + " doesn't exist.");
                    return false;
                }
            


                // A P-DELTA marker followed by the displacement title fails the inner test, and
                // the scan moves on to the next marker.
                while (m_DataReader.Peek() >= 0)
                {

                    sLine = m_DataReader.ReadLine();
                    if (sLine[0] == '~' && sLine == "~P-DELTA SECOND-ORDER")
                    {
                        sLine = m_DataReader.ReadLine();
                        if (sLine == "~COMBINATIONS-FORCES")
                        {
                            // Same block layout and loop bound as the first group in
                            // ReadDataShear, but the peak fields are not touched here.
                            for (i = 1; i <= 22 - startnode; i++)
                            {
                                sLine = m_DataReader.ReadLine();
                                if (sLine == "~GROUP")
                                {
                                    /*INITIALISATION*/
                                    sLine = m_DataReader.ReadLine();
                                    sLine = m_DataReader.ReadLine();
                                }
                                sLine = m_DataReader.ReadLine();
                                for (int ff = 0; ff < nc; ff++)
                                {
                                    string sLine1 = m_DataReader.ReadLine();
                                    string sLine2 = m_DataReader.ReadLine();
                                    sLine1 = sLine1.Trim();
                                    sLine2 = sLine2.Trim();
                                    string[] dum1 = sLine1.Split(' ');
                                    string[] dum2 = sLine2.Split(' ');

                                    pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                    pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                    pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                    pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                    pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                    pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                    pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                    pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                    pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                    pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                    pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                    pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);

                                }
                                // Only index nc - 1, the last combination, counts. Rows 3 and 9
                                // are the start and end moments that PlotMOM draws for each block.
                                // For example, moments of -12 and 30 in a block widen the extent
                                // to at least -12 to 30.
                                _xmin = Math.Min(_xmin, pfor[3][nc - 1]);
                                _xmin = Math.Min(_xmin, pfor[9][nc - 1]);
                                _xmax = Math.Max(_xmax, pfor[3][nc - 1]);
                                _xmax = Math.Max(_xmax, pfor[9][nc - 1]);
                            }
                            // Stops after the first group; the soil and skin blocks that follow
                            // are not read.
                            break;
                        }
                    }

                }
                // Close the input stream.
                m_DataReader.Close();
                m_DataReader = null;
                m_DataStreamRead.Close();
                m_DataStreamRead = null;

                return true;

            }
            catch (Exception)
            {

            }
            // Reached after any caught exception; the caller then skips its plot.
            return false;
        }

        /// <summary>
        /// Reads the results, scales and rounds the axes, and then hands off to PlotDefl or PlotMOM
        /// depending on the static PlotShear flag. PlotDefl repeats the read and scaling after
        /// opening the workstation. PlotMOM relies on the startnode, nc, pfor, peaks and u, u1, u2
        /// values this method leaves behind.
        /// </summary>
        public void pile_plot(int pileno)
        {
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            _SPAGraphics = SPAGraphicsST.Instance;

            // Convert.ToBoolean of a number is true when the number is nonzero, so any
            // tip_distance other than 0 selects startnode 1.
            startnode = Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance) ? 1 : 2;
            if (!ReadDataShear())
                return;
            // Unit divisors: ud for deflection, u for force, u1 = Conv13 * Conv14 for moment, and
            // u2 = Conv13 / Conv14 / Conv14 for pressure. Each divisor pairs with a label built
            // the same way, so moment / u1 is printed with ABBR13-ABBR14 and pressure / u2 with
            // ABBR13/ABBR14^2.
            ud = m_StaticPileAnalysisDocuments.Conv11;
            u = m_StaticPileAnalysisDocuments.Conv13;
            u1 = m_StaticPileAnalysisDocuments.Conv13 * m_StaticPileAnalysisDocuments.Conv14;
            u2 = (m_StaticPileAnalysisDocuments.Conv13 / m_StaticPileAnalysisDocuments.Conv14) / (m_StaticPileAnalysisDocuments.Conv14);
            xmax = _xmax;
            xmin = _xmin; ymax = _ymax; ymin = _ymin;
            xmax = xmax / ud; xmin = xmin / ud; ymax = ymax / u;
            ymin = ymin / (u);
            // Magnitudes of the larger limit on each axis; these pick the step size whatever the
            // sign.
            xxmax = Math.Max(Math.Abs(xmax), Math.Abs(xmin));
            yymax = Math.Max(Math.Abs(ymax), Math.Abs(ymin));
            // Step search: start at 0.0001 and multiply by ten until fewer than ten steps span the
            // extent. With yymax 3.7 the step goes 0.0001, 0.001, 0.01, 0.1, 1 and stops there
            // with val 3.7. An extent under 0.001, zero included, leaves the step at 0.0001.
            yorder = .0001; val = yymax / yorder;

            while (val >= 10)
            {
                yorder = yorder * 10;
                val = yymax / yorder;
            }
            // When the extent lies between one and two steps, the step drops a decade. yymax 1.5
            // stops at step 1 with val 1.5, so the step becomes 0.1 and fifteen gridlines span the
            // range.
            if (val >= 1 && val < 2)
                yorder = yorder / 10.0;
            // The limits are pushed outward to whole steps: with step 1, ymax 3.7 becomes 4 and
            // ymin -0.2 becomes -1.
            ymax = Math.Ceiling(ymax / yorder) * yorder;
            ymin = Math.Floor(ymin / yorder) * yorder;
            xorder = .0001; val = xxmax / xorder;
            while (val >= 10)
            {
                xorder = xorder * 10;
                val = xxmax / xorder;
            }
            if (val >= 1 && val < 2)
            {
                xorder = xorder / 10.0;
            }
            xmax = Math.Ceiling(xmax / xorder) * xorder;
            xmin = Math.Floor(xmin / xorder) * xorder;
            // The viewport spans 22% to 78% of the width and runs from 12% of the height to the
            // top, using whatever horiz and vert hold when this runs.
            h1 = Convert.ToInt32(0.22 * horiz); h2 = Convert.ToInt32(0.78 * horiz);
            v1 = Convert.ToInt32(0.12 * vert); v2 = vert;

            // PlotShear is a static flag on the documents class and is read at call time; both
            // branches return straight after drawing.
            if (StaticPileAnalysisDocuments.PlotShear)
            {
                PlotDefl(pileno);
                return;
            }
            else
            {
                PlotMOM(pileno);
                return;
            }
        }

        /// <summary>
        /// Draws the load-deflection curve as one segment per combination, then a text panel of
        /// loads and peak values and a footer strip. It performs its own read and axis scaling, so
        /// it also works when called directly, provided the documents singleton holds the pile
        /// data.
        /// </summary>
        public void PlotDefl(int pileno)
        {
            // Zeroes the extents before the read. ReadDataShear clears them as well, but only
            // after it has found a positive count.
            _xmax = 0.0; _xmin = 0.0; _ymax = 0.0; _ymin = 0.0;
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            _SPAGraphics = SPAGraphicsST.Instance;

            startnode = Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance) ? 1 : 2;
            if (!ReadDataShear())
                return;
            ud = m_StaticPileAnalysisDocuments.Conv11;
            u = m_StaticPileAnalysisDocuments.Conv13;
            u1 = m_StaticPileAnalysisDocuments.Conv13 * m_StaticPileAnalysisDocuments.Conv14;
            u2 = (m_StaticPileAnalysisDocuments.Conv13 / m_StaticPileAnalysisDocuments.Conv14) / (m_StaticPileAnalysisDocuments.Conv14);
            // opnwk writes the workstation size into horiz and vert; every viewport and text
            // position below is a fraction of these two values.
            _SPAGraphics.m_SPAGraphics.opnwk(ref horiz, ref vert);
            _SPAGraphics.m_SPAGraphics._setmode(1);
            xmax = _xmax;
            xmin = _xmin; ymax = _ymax; ymin = _ymin; xmax = xmax / ud; xmin = xmin / ud; ymax = ymax / u;
            ymin = ymin / (u);
            xxmax = Math.Max(Math.Abs(xmax), Math.Abs(xmin));
            yymax = Math.Max(Math.Abs(ymax), Math.Abs(ymin));
            yorder = .0001; val = yymax / yorder;
            while (val >= 10)
            {
                yorder = yorder * 10; val = yymax / yorder;
            }
            if (val >= 1 && val < 2)
                yorder = yorder / 10.0;
            ymax = Math.Ceiling(ymax / yorder) * yorder;
            ymin = Math.Floor(ymin / yorder) * yorder;
            xorder = .0001; val = xxmax / xorder;
            while (val >= 10)
            {
                xorder = xorder * 10; val = xxmax / xorder;
            }
            if (val >= 1 && val < 2)
            {
                xorder = xorder / 10.0;
            }
            xmax = Math.Ceiling(xmax / xorder) * xorder;
            xmin = Math.Floor(xmin / xorder) * xorder;
            h1 = Convert.ToInt32(0.22 * horiz); h2 = Convert.ToInt32(0.78 * horiz);
            v1 = Convert.ToInt32(0.12 * vert); v2 = vert;
            // show sets the viewport, then calc_sc maps the rounded world limits onto it. grid and
            // the curve draw in that world space, while gtext positions are fractions of the
            // workstation size.
            _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
            _SPAGraphics.m_SPAGraphics.calc_sc(xmin, ymin, xmax, ymax);
            // ctext is set to a different value for the grid, the captions and the curve, and is
            // returned to 5 for the text panel.
            _SPAGraphics.m_SPAGraphics.ctext = 6;
            grid(xorder, yorder, xmin, ymin, xmax, ymax);/* uses the global variables */
            _SPAGraphics.m_SPAGraphics.ctext = 5;
            x1 = .8 * horiz; y1 = .55 * vert;
            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                buf = "H LOAD";
            else
                buf = "V LOAD";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            x1 = .8 * horiz; y1 = .51 * vert;
            // Caption for the load axis: ABBR13 followed by the step with two decimals. With
            // yorder 10, the grid numbers 1 to 15 stand for 10 to 150.
            buf = String.Format("{0} x {1:f}", m_StaticPileAnalysisDocuments.ABBR13, yorder);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            // Deflection caption below the plot, giving the deflection unit and the x step in the
            // same form.
            x1 = .45 * horiz; y1 = .11 * vert;
            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                buf = String.Format("{0} ({1} x {2:f})", "    H DEFL", m_StaticPileAnalysisDocuments.ABBR11, xorder);
            else
                buf = String.Format("{0} ({1} x {2:f})", "    V DEFL", m_StaticPileAnalysisDocuments.ABBR11, xorder);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            _SPAGraphics.m_SPAGraphics.settype(0);
            _SPAGraphics.m_SPAGraphics.ctext = 2;
            // The curve starts at load 0 and the first combination's deflection. At i = 0 the
            // first segment has zero length, and each later segment joins step i - 1 to step i.
            y0 = 0.0;
            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                x0 = dis[0][0];
            else
                x0 = dis[1][0];
            for (i = 0; i < nc; i++)
            {
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    x1 = dis[0][i];
                    // The load at combination i is the maximum load spread evenly over horz_steps.
                    // For example, max_horizontal 150 and horz_steps 10 give 60 at i = 4, so
                    // combination i is drawn at load step i.
                    y1 = m_StaticPileAnalysisDocuments.pile.max_horizontal * i / m_StaticPileAnalysisDocuments.pile.horz_steps;
                }
                else
                {
                    x1 = dis[1][i];
                    y1 = m_StaticPileAnalysisDocuments.pile.max_vertical * i / m_StaticPileAnalysisDocuments.pile.vert_steps;
                }

                // The curve uses line type 100, separate from the grid's 1 and the border's 0.
                _SPAGraphics.m_SPAGraphics.settype(100);
                // Both ends are divided by ud and u, the same divisors used for the limits given
                // to calc_sc, so the curve lines up with the grid.
                _SPAGraphics.m_SPAGraphics.pline(x0 / ud, y0 / u, x1 / ud, y1 / u);
                x0 = x1;
                y0 = y1;

            }
            _SPAGraphics.m_SPAGraphics.settype(0);
            _SPAGraphics.m_SPAGraphics.ctext = 5;
            // The panel sits at 10% of the width; titles and values alternate down from 90% of the
            // height.
            x1 = .1 * horiz; y1 = .9 * vert;
            buf = String.Format("  Pile Number {0:d}", m_StaticPileAnalysisDocuments.pile.pileno);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.8 * vert;
            // The panel shows the load in the other direction: analysis_type 0 lists the vertical
            // load, and any other type lists the horizontal load.
            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
            {
                buf = "  Vertical Load";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.vert_load / u, m_StaticPileAnalysisDocuments.ABBR13);
            }
            else
            {
                buf = "  Horizontal Load";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                buf = String.Format("    {0:f}  {1}", m_StaticPileAnalysisDocuments.pile.horz_load / u, m_StaticPileAnalysisDocuments.ABBR13);
            }
            // buf from whichever branch ran is drawn here, one line below its title.
            y1 = 0.75 * (vert);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.7 * (vert);
            buf = "  Maximum Moment";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.65 * (vert);
            // maxmom and maxshear are printed as stored, with their sign, after dividing by u1 and
            // u.
            buf = String.Format("    {0:f} {1}-{2}", maxmom / u1, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.6 * vert;
            buf = "  Maximum Shear";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.55 * vert;
            buf = String.Format("    {0:f} {1}", maxshear / u, m_StaticPileAnalysisDocuments.ABBR13);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            // The optional entries stack downward from half the height in steps of 5%, two lines
            // each. With no point pressure but both other entries present, soil pressure takes
            // 0.50 and 0.45 and skin friction takes 0.40 and 0.35.
            cnt = 0;
            // Shown only when ptreact is below -DTOL. Negating it prints a positive value, divided
            // by area_point and u2.
            if (ptreact < -GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Point Pressure";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -ptreact / m_StaticPileAnalysisDocuments.pile.area_point / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            // -soilreact * 20 / pile_width / pile_length divides by pile_width times pile_length /
            // 20, the depth that PlotMOM gives each block. Example: soilreact -6, width 0.5 and
            // length 20 give 6 / (0.5 * 1) = 12 before u2.
            if (Math.Abs(soilreact) > GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Max. Hor. Soil Press.";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -soilreact * 20 / m_StaticPileAnalysisDocuments.pile.pile_width / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            // -skinfrict * 10 / pile_perimeter / pile_length divides by the perimeter times
            // pile_length / 10. Example: skinfrict -4, perimeter 2 and length 20 give 4 * 10 / 2 /
            // 20 = 1 before u2.
            if (Math.Abs(skinfrict) > GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Max. Skin Friction";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -skinfrict * 10 / m_StaticPileAnalysisDocuments.pile.pile_perimeter / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            // Footer viewport: the full width and the bottom 10% of the height.
            _SPAGraphics.m_SPAGraphics.ctext = 0;
            h1 = 0; v1 = 0;
            h2 = horiz; v2 = Convert.ToInt32(0.1 * vert);
            _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);

            _SPAGraphics.m_SPAGraphics.ctext = 0;
            // Drawn only when cd.g_dev is nonzero. y1 is reassigned to 0.04 before the first
            // gtext, so the job line lands at 4% of the height and the run line at 1%.
            if (cd.g_dev != 0)
            {
                x1 = 0.03 * horiz;
                y1 = 0.07 * vert;
                buf = String.Format("{0}{1}", sysscn[279], job.data.job_id.ToString());

                y1 = 0.04 * vert;

                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                buf = String.Format("{0}{1}", sysscn[280], job.data.run_id.ToString());
                y1 = 0.01 * vert;

                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);



            }

        }
        /// <summary>
        /// Draws the bending moment along the pile for the last combination, then the same text
        /// panel as PlotDefl. It expects pile_plot to have run first, for _SPAGraphics, startnode,
        /// nc, pfor, u, u1, u2 and the peaks. It reads the force section twice: once through
        /// ReadDataMoment for the moment extent, and once below to draw.
        /// </summary>
        public void PlotMOM(int pileno)
        {
            _xmax = 0.0; _xmin = 0.0; _ymin = 0.0;
            // The depth extent starts as pile_length plus tip_distance; it only decides yorder and
            // the lower limit.
            _ymax = m_StaticPileAnalysisDocuments.pile.pile_length + m_StaticPileAnalysisDocuments.pile.tip_distance;


            // Unlike the deflection path, this path does not call ReadDataShear, so nc and pfor
            // must already be set.
            if (!ReadDataMoment())
                return;
            _SPAGraphics.m_SPAGraphics.opnwk(ref horiz, ref vert);
            xmax = _xmax;
            xmin = _xmin; ymax = _ymax; ymin = _ymin;
            // Moments are divided by u1 and depths by Conv0; the curve below divides by the same
            // values.
            xmax = xmax / u1; xmin = xmin / u1; ymax = ymax / m_StaticPileAnalysisDocuments.Conv0;
            ymin = ymin / m_StaticPileAnalysisDocuments.Conv0;
            xxmax = Math.Max(Math.Abs(xmax), Math.Abs(xmin));
            // Example: pile_length 20, tip_distance 1.5 and Conv0 1 give 21.5. The step search
            // ends at 10 with val 2.15, so the depth rounds out to 30.
            yorder = .0001; val = ymax / yorder;
            while (val >= 10)
            {
                yorder = yorder * 10; val = ymax / yorder;
            }
            if (val >= 1 && val < 2)
                yorder = yorder / 10.0;
            ymax = Math.Ceiling(ymax / yorder) * yorder;
            // The rounded depth becomes the lower, negative edge. The upper edge is tip_distance
            // in the same units, so the plot runs from minus the depth up to tip_distance.
            ymin =-ymax;
            ymax = m_StaticPileAnalysisDocuments.pile.tip_distance / m_StaticPileAnalysisDocuments.Conv0;
            // The step for the moment axis comes from the larger magnitude of the two moment
            // limits, as on the deflection plots.
            xorder = .0001; val = xxmax / xorder;
            while (val >= 10)
            {
                xorder = xorder * 10; val = xxmax / xorder;
            }
            if (val >= 1 && val < 2)
            {
                xorder = xorder / 10.0;
            }
            xmax = Math.Ceiling(xmax / xorder) * xorder;
            xmin = Math.Floor(xmin / xorder) * xorder;
            h1 = Convert.ToInt32(0.22 * horiz); h2 = Convert.ToInt32(0.78 * horiz);
            // Here the viewport starts at 5% of the height; the other horizontal bounds match
            // pile_plot.
            v1 = Convert.ToInt32(0.05 * vert); v2 = vert;
            _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
            _SPAGraphics.m_SPAGraphics.calc_sc(xmin, ymin, xmax, ymax);
            _SPAGraphics.m_SPAGraphics.ctext = 6;
            grid(xorder, yorder, xmin, ymin, xmax, ymax);/*uses the global varaiables*/
            _SPAGraphics.m_SPAGraphics.ctext = 5;
            x1 = .8 * horiz; y1 = .55 * vert;
            buf = " DEPTH";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            x1 = .8 * horiz; y1 = .51 * vert;
            buf = String.Format("{0} x {1:f}", m_StaticPileAnalysisDocuments.ABBR0, yorder);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            // Moment caption with the ABBR13-ABBR14 unit and the x step.
            x1 = .37 * horiz; y1 = .11 * vert;
            buf = String.Format("{0} {1}-{2} x {3:f}", " MOMENT", m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14, xorder);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            _SPAGraphics.m_SPAGraphics.settype(0);
            _SPAGraphics.m_SPAGraphics.ctext = 2;
            // Starting point for the drawing loop; each block then sets its own ends.
            x0 = 0.0; y0 = 0.0;
            /*Open the Data file*/
            //Decode the Application Directory from the CodeBase
            string b = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            b = b.Substring(6, b.Length - 6);
            fileName = b + "\\spa.tst";
            string sLine = "";
            //Stream input data for analysis from gui

            if (File.Exists(fileName))
            {
                m_DataStreamRead = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                if (m_DataStreamRead != null)
                {
                    //Open an input stream 
                    m_DataReader = new System.IO.StreamReader(m_DataStreamRead);
                }
            }
            else
            {
                // Notify user that the file doesn't exist.
                ShowMessage(fileName + " doesn't exist.");
                return;
            }

            // Same scan and block layout as ReadDataMoment, but each block is drawn as soon as its
            // values are read.
            while (m_DataReader.Peek() >= 0)
            {

                sLine = m_DataReader.ReadLine();
                if (sLine[0] == '~' && sLine == "~P-DELTA SECOND-ORDER")
                {
                    sLine = m_DataReader.ReadLine();
                    if (sLine == "~COMBINATIONS-FORCES")
                    {
                        // One segment per block of the first group, 22 - startnode in all.
                        for (i = 1; i <= 22 - startnode; i++)
                        {
                            sLine = m_DataReader.ReadLine();
                            if (sLine == "~GROUP")
                            {
                                /*INITIALISATION*/
                                sLine = m_DataReader.ReadLine();
                                sLine = m_DataReader.ReadLine();
                            }
                            sLine = m_DataReader.ReadLine();
                            for (int ff = 0; ff < nc; ff++)
                            {
                                string sLine1 = m_DataReader.ReadLine();
                                string sLine2 = m_DataReader.ReadLine();
                                sLine1 = sLine1.Trim();
                                sLine2 = sLine2.Trim();
                                string[] dum1 = sLine1.Split(' ');
                                string[] dum2 = sLine2.Split(' ');

                                pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);
                              
                            }
                            // With a nonzero tip_distance, the first block is the part between
                            // tip_distance and depth 0.
                            if (i == 1 && Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance))
                            {
                                y0 = m_StaticPileAnalysisDocuments.pile.tip_distance;
                                y1 = 0.0;

                            }
                            else
                            {
                                // Every other block is pile_length / 20 deep. With startnode 1,
                                // block 2 spans 0 to -L/20 and block 21 spans -19L/20 to -L. With
                                // startnode 2, block 1 spans 0 to -L/20 and block 20 ends at -L.
                                // Both settings therefore end at the full length.
                                y0 = -(m_StaticPileAnalysisDocuments.pile.pile_length / 20.0) * (i - 3 + startnode);
                                y1 = -(m_StaticPileAnalysisDocuments.pile.pile_length / 20.0) * (i - 2 + startnode);

                            }
                            // Each block becomes one segment from its row-3 moment to its row-9
                            // moment for the last combination. Neighbouring segments are drawn on
                            // their own and meet only if those moments agree.
                            x0 = pfor[3][nc - 1];
                            x1 = pfor[9][nc - 1];
                           
                            _SPAGraphics.m_SPAGraphics.settype(100);
                            // Depth values are divided by Conv0, including tip_distance in the
                            // first block, so they match the limits given to calc_sc.
                            _SPAGraphics.m_SPAGraphics.pline(x0 / u1, y0 / m_StaticPileAnalysisDocuments.Conv0, x1 / u1, y1 / m_StaticPileAnalysisDocuments.Conv0);
                        }
                        break;
                    }
                }

            }
            // Close the input stream.
            m_DataReader.Close();
            m_DataReader = null;
            m_DataStreamRead.Close();
            m_DataStreamRead = null;
            _SPAGraphics.m_SPAGraphics.settype(0);
            _SPAGraphics.m_SPAGraphics.ctext = 5;
            // Same panel as PlotDefl; its peak values come from the ReadDataShear run made before
            // this method.
            x1 = .1 * horiz; y1 = .9 * vert;
            buf = String.Format("  Pile Number {0:d}", m_StaticPileAnalysisDocuments.pile.pileno);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);

            y1 = 0.8 * vert;
            if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
            {
                buf = "  Vertical Load";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                buf = String.Format("    {0:f}{1}", m_StaticPileAnalysisDocuments.pile.vert_load / u, m_StaticPileAnalysisDocuments.ABBR13);
            }
            else
            {
                buf = "  Horizontal Load";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.horz_load / u, m_StaticPileAnalysisDocuments.ABBR13);
            }
            y1 = 0.75 * (vert);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.7 * (vert);
            buf = "  Maximum Moment";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.65 * (vert);
            buf = String.Format("    {0:f} {1}-{2}", maxmom / u1, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.6 * vert;
            buf = "  Maximum Shear";
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            y1 = 0.55 * vert;
            buf = String.Format("    {0:f} {1}", maxshear / u, m_StaticPileAnalysisDocuments.ABBR13);
            _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            cnt = 0;
            if (ptreact < -GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Point Pressure";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -ptreact / m_StaticPileAnalysisDocuments.pile.area_point / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            if (Math.Abs(soilreact) > GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Max. Hor. Soil Press.";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -soilreact * 20 / m_StaticPileAnalysisDocuments.pile.pile_width / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            if (Math.Abs(skinfrict) > GlobalData.DTOL)
            {
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = "  Max. Skin Friction";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = (0.5 - 0.05 * (cnt++)) * vert;
                buf = String.Format("    {0,5:f3} {1}/{2}^2", -skinfrict * 10 / m_StaticPileAnalysisDocuments.pile.pile_perimeter / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
            }
            _SPAGraphics.m_SPAGraphics.ctext = 0;
            h1 = 0; v1 = 0;
            h2 = horiz; v2 = Convert.ToInt32(0.1 * vert);
            _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
            _SPAGraphics.m_SPAGraphics.ctext = 0;
            // Unlike PlotDefl, a frame is drawn before the footer text when g_dev is nonzero.
            if (cd.g_dev != 0)
            {
                _SPAGraphics.m_SPAGraphics.frame();
                x1 = 0.03 * horiz;
                y1 = 0.07 * vert;
                buf = String.Format("{0}{1:d}", sysscn[279], job.data.job_id);

                y1 = 0.04 * vert;
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);

                buf = String.Format("{0}{1:d}", sysscn[280], job.data.run_id);
                y1 = 0.01 * vert;

                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);



            }
        }


        /// <summary>
        /// Draws the deflection plot, the moment plot, or both in one workstation session, as
        /// chosen by PlotShear_DXF and PlotMoment_DXF, then ends the session with clswk. The
        /// deflection part follows PlotDefl with the text panel at the left edge. The moment part
        /// follows PlotMOM, but its viewport starts at 12% of the height. Both parts use the nc,
        /// pfor and peaks from the ReadDataShear call at the top.
        /// </summary>
        public void pile_plot_DXF(int pileno)
        {
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            _SPAGraphics = SPAGraphicsST.Instance;
            // Same nonzero test on tip_distance as pile_plot.
            startnode = Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance) ? 1 : 2;
            if (!ReadDataShear())
                return;


            // Same unit divisors as pile_plot; the moment part below reuses u1.
            ud = m_StaticPileAnalysisDocuments.Conv11;
            u = m_StaticPileAnalysisDocuments.Conv13;
            u1 = m_StaticPileAnalysisDocuments.Conv13 * m_StaticPileAnalysisDocuments.Conv14;
            u2 = (m_StaticPileAnalysisDocuments.Conv13 / m_StaticPileAnalysisDocuments.Conv14) / (m_StaticPileAnalysisDocuments.Conv14);

            // The moment branch opens its own workstation, so one is opened here only when the
            // deflection plot is drawn or that branch will not run.
            if (StaticPileAnalysisDocuments.PlotMoment_DXF == false || StaticPileAnalysisDocuments.PlotShear_DXF == true)
                _SPAGraphics.m_SPAGraphics.opnwk(ref horiz, ref vert);

            // _setmode(1) is called only for the deflection part, as in PlotDefl.
            if (StaticPileAnalysisDocuments.PlotShear_DXF == true)
                _SPAGraphics.m_SPAGraphics._setmode(1);

            // The extents here are the ones ReadDataShear just gathered; the moment part replaces
            // them later.
            xmax = _xmax;
            xmin = _xmin; ymax = _ymax; ymin = _ymin; xmax = xmax / ud; xmin = xmin / ud; ymax = ymax / u;
            ymin = ymin / (u);
            xxmax = Math.Max(Math.Abs(xmax), Math.Abs(xmin));
            yymax = Math.Max(Math.Abs(ymax), Math.Abs(ymin));
            yorder = .0001; val = yymax / yorder;
            while (val >= 10)
            {
                yorder = yorder * 10; val = yymax / yorder;
            }
            if (val >= 1 && val < 2)
                yorder = yorder / 10.0;
            ymax = Math.Ceiling(ymax / yorder) * yorder;
            ymin = Math.Floor(ymin / yorder) * yorder;
            xorder = .0001; val = xxmax / xorder;
            while (val >= 10)
            {
                xorder = xorder * 10; val = xxmax / xorder;
            }
            if (val >= 1 && val < 2)
            {
                xorder = xorder / 10.0;
            }
            xmax = Math.Ceiling(xmax / xorder) * xorder;
            xmin = Math.Floor(xmin / xorder) * xorder;
            h1 = Convert.ToInt32(0.22 * horiz); h2 = Convert.ToInt32(0.78 * horiz);
            v1 = Convert.ToInt32(0.12 * vert); v2 = vert;

            // The deflection part: the same viewport, grid, captions and curve as PlotDefl.
            if (StaticPileAnalysisDocuments.PlotShear_DXF == true)
            {
                _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
                _SPAGraphics.m_SPAGraphics.calc_sc(xmin, ymin, xmax, ymax);
                _SPAGraphics.m_SPAGraphics.ctext = 6;
                grid(xorder, yorder, xmin, ymin, xmax, ymax);/* uses the global variables */
                _SPAGraphics.m_SPAGraphics.ctext = 5;
                x1 = .8 * horiz; y1 = .55 * vert;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                    buf = "H LOAD";
                else
                    buf = "V LOAD";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                x1 = .8 * horiz; y1 = .51 * vert;
                buf = String.Format("{0} x {1:f}", m_StaticPileAnalysisDocuments.ABBR13, yorder);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                // The deflection caption starts at 37% of the width here, against 45% in PlotDefl.
                x1 = .37 * horiz; y1 = .11 * vert;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                    buf = String.Format("{0} ({1} x {2:f})", "    H DEFL", m_StaticPileAnalysisDocuments.ABBR11, xorder);
                else
                    buf = String.Format("{0} ({1} x {2:f})", "    V DEFL", m_StaticPileAnalysisDocuments.ABBR11, xorder);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                _SPAGraphics.m_SPAGraphics.settype(0);
                _SPAGraphics.m_SPAGraphics.ctext = 2;
                // The curve starts at load 0 and the first deflection, joining step i - 1 to step
                // i as in PlotDefl.
                y0 = 0.0;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                    x0 = dis[0][0];
                else
                    x0 = dis[1][0];
                for (i = 0; i < nc; i++)
                {
                    if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                    {
                        x1 = dis[0][i];
                        y1 = m_StaticPileAnalysisDocuments.pile.max_horizontal * i / m_StaticPileAnalysisDocuments.pile.horz_steps;
                    }
                    else
                    {
                        x1 = dis[1][i];
                        y1 = m_StaticPileAnalysisDocuments.pile.max_vertical * i / m_StaticPileAnalysisDocuments.pile.vert_steps;
                    }

                    _SPAGraphics.m_SPAGraphics.settype(100);
                    _SPAGraphics.m_SPAGraphics.pline(x0 / ud, y0 / u, x1 / ud, y1 / u);
                    x0 = x1;
                    y0 = y1;

                }
                _SPAGraphics.m_SPAGraphics.settype(0);
                _SPAGraphics.m_SPAGraphics.ctext = 5;
                // The panel starts at the left edge (x1 = 0) rather than at 10% of the width.
                x1 = 0; y1 = .9 * vert;
                buf = String.Format("  Pile Number {0:d}", m_StaticPileAnalysisDocuments.pile.pileno);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.8 * vert;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    buf = "  Vertical Load";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.vert_load / u, m_StaticPileAnalysisDocuments.ABBR13);
                }
                else
                {
                    buf = "  Horizontal Load";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.horz_load / u, m_StaticPileAnalysisDocuments.ABBR13);
                }
                y1 = 0.75 * (vert);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.7 * (vert);
                buf = "  Maximum Moment";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.65 * (vert);
                buf = String.Format("    {0:f} {1}-{2}", maxmom / u1, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.6 * vert;
                buf = "  Maximum Shear";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.55 * vert;
                buf = String.Format("    {0:f} {1}", maxshear / u, m_StaticPileAnalysisDocuments.ABBR13);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                cnt = 0;
                if (ptreact < -GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Point Pressure";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -ptreact / m_StaticPileAnalysisDocuments.pile.area_point / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                if (Math.Abs(soilreact) > GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Max. Hor. Soil Press.";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -soilreact * 20 / m_StaticPileAnalysisDocuments.pile.pile_width / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                if (Math.Abs(skinfrict) > GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Max. Skin Friction";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -skinfrict * 10 / m_StaticPileAnalysisDocuments.pile.pile_perimeter / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                // Footer strip in the bottom 10% of the height, as in the other plots.
                _SPAGraphics.m_SPAGraphics.ctext = 0;
                h1 = 0; v1 = 0;
                h2 = horiz; v2 = Convert.ToInt32(0.1 * vert);
                _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);

                _SPAGraphics.m_SPAGraphics.ctext = 0;
                // Frame and footer lines drawn only when g_dev is nonzero; the job line lands at
                // 4% of the height because y1 is reassigned before the draw.
                if (cd.g_dev != 0)
                {
                    _SPAGraphics.m_SPAGraphics.frame();
                    x1 = 0.03 * horiz;
                    y1 = 0.07 * vert;
                    buf = String.Format("{0} {1}", sysscn[279], job.data.job_id.ToString());

                    y1 = 0.04 * vert;

                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    buf = String.Format("{0} {1}", sysscn[280], job.data.run_id.ToString());
                    y1 = 0.01 * vert;

                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);



                }
            }
            // When both flags are set, this runs after the deflection part. It resets the extents
            // before ReadDataMoment but reuses the nc, pfor and peaks from the top of the method.
            if (StaticPileAnalysisDocuments.PlotMoment_DXF == true)
            {
                // _ymax starts at pile_length plus tip_distance, as in PlotMOM.
                _xmax = 0.0; _xmin = 0.0; _ymin = 0.0;
                _ymax = m_StaticPileAnalysisDocuments.pile.pile_length + m_StaticPileAnalysisDocuments.pile.tip_distance;


                if (!ReadDataMoment())
                    return;
                // A second opnwk call refreshes horiz and vert before this part's viewport is
                // computed.
                _SPAGraphics.m_SPAGraphics.opnwk(ref horiz, ref vert);
                xmax = _xmax;
                xmin = _xmin; ymax = _ymax; ymin = _ymin;
                xmax = xmax / u1; xmin = xmin / u1; ymax = ymax / m_StaticPileAnalysisDocuments.Conv0;
                ymin = ymin / m_StaticPileAnalysisDocuments.Conv0;
                xxmax = Math.Max(Math.Abs(xmax), Math.Abs(xmin));
                yorder = .0001; val = ymax / yorder;
                while (val >= 10)
                {
                    yorder = yorder * 10; val = ymax / yorder;
                }
                if (val >= 1 && val < 2)
                    yorder = yorder / 10.0;
                ymax = Math.Ceiling(ymax / yorder) * yorder;
                // The rounded depth becomes the negative lower limit, and the upper limit is
                // tip_distance in display units, as in PlotMOM.
                ymin = -ymax;
                ymax = m_StaticPileAnalysisDocuments.pile.tip_distance / m_StaticPileAnalysisDocuments.Conv0;
                xorder = .0001; val = xxmax / xorder;
                while (val >= 10)
                {
                    xorder = xorder * 10; val = xxmax / xorder;
                }
                if (val >= 1 && val < 2)
                {
                    xorder = xorder / 10.0;
                }
                xmax = Math.Ceiling(xmax / xorder) * xorder;
                xmin = Math.Floor(xmin / xorder) * xorder;
                h1 = Convert.ToInt32(0.22 * horiz); h2 = Convert.ToInt32(0.78 * horiz);
                // The viewport starts at 12% of the height in this part.
                v1 = Convert.ToInt32(0.12 * vert); v2 = vert;
                _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
                _SPAGraphics.m_SPAGraphics.calc_sc(xmin, ymin, xmax, ymax);
                _SPAGraphics.m_SPAGraphics.ctext = 6;
                grid(xorder, yorder, xmin, ymin, xmax, ymax);/*uses the global varaiables*/
                _SPAGraphics.m_SPAGraphics.ctext = 5;
                x1 = .8 * horiz; y1 = .55 * vert;
                buf = " DEPTH";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                x1 = .8 * horiz; y1 = .51 * vert;
                buf = String.Format("{0} x {1:f}", m_StaticPileAnalysisDocuments.ABBR0, yorder);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                x1 = .37 * horiz; y1 = .11 * vert;
                buf = String.Format("{0} {1}-{2} x {3:f}", " MOMENT", m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14, xorder);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                _SPAGraphics.m_SPAGraphics.settype(0);
                _SPAGraphics.m_SPAGraphics.ctext = 2;
                // The file is opened a second time in this method, to draw the moment segments.
                x0 = 0.0; y0 = 0.0;
                /*Open the Data file*/
                //Decode the Application Directory from the CodeBase
                string b = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                b = b.Substring(6, b.Length - 6);
                fileName = b + "\\spa.tst";
                string sLine = "";
                //Stream input data for analysis from gui

                if (File.Exists(fileName))
                {
                    m_DataStreamRead = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    if (m_DataStreamRead != null)
                    {
                        //Open an input stream 
                        m_DataReader = new System.IO.StreamReader(m_DataStreamRead);
                    }
                }
                else
                {
                    // Notify user that the file doesn't exist.
                    ShowMessage(fileName + " doesn't exist.");
                    return;
                }

                while (m_DataReader.Peek() >= 0)
                {

                    sLine = m_DataReader.ReadLine();
                    if (sLine[0] == '~' && sLine == "~P-DELTA SECOND-ORDER")
                    {
                        sLine = m_DataReader.ReadLine();
                        if (sLine == "~COMBINATIONS-FORCES")
                        {
                            // Same block loop as PlotMOM: each block is drawn as a segment from
                            // its row-3 to its row-9 moment for the last combination.
                            for (i = 1; i <= 22 - startnode; i++)
                            {
                                sLine = m_DataReader.ReadLine();
                                if (sLine == "~GROUP")
                                {
                                    /*INITIALISATION*/
                                    sLine = m_DataReader.ReadLine();
                                    sLine = m_DataReader.ReadLine();
                                }
                                sLine = m_DataReader.ReadLine();
                                for (int ff = 0; ff < nc; ff++)
                                {
                                    string sLine1 = m_DataReader.ReadLine();
                                    string sLine2 = m_DataReader.ReadLine();
                                    sLine1 = sLine1.Trim();
                                    sLine2 = sLine2.Trim();
                                    string[] dum1 = sLine1.Split(' ');
                                    string[] dum2 = sLine2.Split(' ');

                                    pfor[0][ff] = Convert.ToDouble(dum1[4], CultureInfo.InvariantCulture);
                                    pfor[1][ff] = Convert.ToDouble(dum1[8], CultureInfo.InvariantCulture);
                                    pfor[2][ff] = Convert.ToDouble(dum1[2], CultureInfo.InvariantCulture);
                                    pfor[3][ff] = Convert.ToDouble(dum1[9], CultureInfo.InvariantCulture);
                                    pfor[4][ff] = Convert.ToDouble(dum1[5], CultureInfo.InvariantCulture);
                                    pfor[5][ff] = Convert.ToDouble(dum1[3], CultureInfo.InvariantCulture);

                                    pfor[6][ff] = Convert.ToDouble(dum2[3], CultureInfo.InvariantCulture);
                                    pfor[7][ff] = Convert.ToDouble(dum2[7], CultureInfo.InvariantCulture);
                                    pfor[8][ff] = Convert.ToDouble(dum2[1], CultureInfo.InvariantCulture);
                                    pfor[9][ff] = Convert.ToDouble(dum2[8], CultureInfo.InvariantCulture);
                                    pfor[10][ff] = Convert.ToDouble(dum2[4], CultureInfo.InvariantCulture);
                                    pfor[11][ff] = Convert.ToDouble(dum2[2], CultureInfo.InvariantCulture);

                                }
                                // The first block runs from tip_distance to 0 when tip_distance is
                                // nonzero; every other block is pile_length / 20 deep.
                                if (i == 1 && Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance))
                                {
                                    y0 = m_StaticPileAnalysisDocuments.pile.tip_distance;
                                    y1 = 0.0;

                                }
                                else
                                {
                                    y0 = -(m_StaticPileAnalysisDocuments.pile.pile_length / 20.0) * (i - 3 + startnode);
                                    y1 = -(m_StaticPileAnalysisDocuments.pile.pile_length / 20.0) * (i - 2 + startnode);

                                }
                                x0 = pfor[3][nc - 1];
                                x1 = pfor[9][nc - 1];
                                _SPAGraphics.m_SPAGraphics.settype(100);
                                _SPAGraphics.m_SPAGraphics.pline(x0 / u1, y0 / m_StaticPileAnalysisDocuments.Conv0, x1 / u1, y1 / m_StaticPileAnalysisDocuments.Conv0);
                            }
                            break;
                        }
                    }

                }
                // Close the input stream.
                m_DataReader.Close();
                m_DataReader = null;
                m_DataStreamRead.Close();
                m_DataStreamRead = null;
                _SPAGraphics.m_SPAGraphics.settype(0);
                _SPAGraphics.m_SPAGraphics.ctext = 5;
                // The panel is at the left edge, as in the deflection part.
                x1 = 0; y1 = .9 * vert;
                buf = String.Format("  Pile Number {0:d}", m_StaticPileAnalysisDocuments.pile.pileno);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);

                y1 = 0.8 * vert;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    buf = "  Vertical Load";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.vert_load / u, m_StaticPileAnalysisDocuments.ABBR13);
                }
                else
                {
                    buf = "  Horizontal Load";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    buf = String.Format("    {0:f} {1}", m_StaticPileAnalysisDocuments.pile.horz_load / u, m_StaticPileAnalysisDocuments.ABBR13);
                }
                y1 = 0.75 * (vert);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.7 * (vert);
                buf = "  Maximum Moment";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.65 * (vert);
                buf = String.Format("    {0:f} {1}-{2}", maxmom / u1, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.6 * vert;
                buf = "  Maximum Shear";
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                y1 = 0.55 * vert;
                buf = String.Format("    {0:f} {1}", maxshear / u, m_StaticPileAnalysisDocuments.ABBR13);
                _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                cnt = 0;
                if (ptreact < -GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Point Pressure";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -ptreact / m_StaticPileAnalysisDocuments.pile.area_point / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                if (Math.Abs(soilreact) > GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Max. Hor. Soil Press.";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -soilreact * 20 / m_StaticPileAnalysisDocuments.pile.pile_width / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                if (Math.Abs(skinfrict) > GlobalData.DTOL)
                {
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = "  Max. Skin Friction";
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                    y1 = (0.5 - 0.05 * (cnt++)) * vert;
                    buf = String.Format("    {0,5:f3} {1}/{2}^2", -skinfrict * 10 / m_StaticPileAnalysisDocuments.pile.pile_perimeter / m_StaticPileAnalysisDocuments.pile.pile_length / u2, m_StaticPileAnalysisDocuments.ABBR13, m_StaticPileAnalysisDocuments.ABBR14);
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);
                }
                _SPAGraphics.m_SPAGraphics.ctext = 0;
                h1 = 0; v1 = 0;
                h2 = horiz; v2 = Convert.ToInt32(0.1 * vert);
                _SPAGraphics.m_SPAGraphics.show(h1, v1, h2, v2);
                _SPAGraphics.m_SPAGraphics.ctext = 0;
                if (cd.g_dev != 0)
                {
                    _SPAGraphics.m_SPAGraphics.frame();
                    x1 = 0.03 * horiz;
                    y1 = 0.07 * vert;
                    buf = String.Format("{0} {1:d}", sysscn[279], job.data.job_id);

                    y1 = 0.04 * vert;
                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);

                    buf = String.Format("{0} {1:d}", sysscn[280], job.data.run_id);
                    y1 = 0.01 * vert;

                    _SPAGraphics.m_SPAGraphics.gtext(x1, y1, buf, 1);



                }
            }

            // Ends the session that opnwk opened, after whichever plots the flags selected.
            _SPAGraphics.m_SPAGraphics.clswk();
        }


        /// <summary>
        /// Keeps in a whichever of the two values has the larger magnitude, sign included. a = 3, b
        /// = -5 leaves a at -5; a = -5, b = 5 leaves a unchanged, because only a strictly larger
        /// magnitude replaces it.
        /// </summary>
        public void absmax(ref double a,double b)
        {
            double n = Math.Abs(a);
            double m = Math.Abs(b);
            
            if (m > n)
                a = b;
            
        }

        public void copyData()
        {
        }
        /// <summary>
        /// The readers and plots show their messages through here rather than naming MessageBox
        /// themselves, so that they compile where the window libraries are missing, as under the
        /// tests on Linux.
        /// </summary>
        private static void ShowMessage(string message)
        {
            System.Windows.MessageBox.Show(message);
        }
        /// <summary>
        /// Converts the project's .out listing in the temporary folder to RTF through CFnPrint,
        /// line by line. Text between a pair of "=" rule lines becomes a subheader followed by bold
        /// lines. A closing rule draws a bottom border, and other lines become plain paragraphs.
        /// The local stream and reader shadow the fields of the same name, so the plot readers'
        /// fields are not touched.
        /// </summary>
        public void TxttoRtf()
        {

            CFnPrint _fnprint;
            FileStream m_DataStreamRead;
            StreamReader m_DataReader;
            string sLine;
            // toggle flips between 0 and 1 on each rule line; a value of 1 means the lines being
            // read are inside a heading block.
            int toggle = 0;

            // Set after a border or a bold line, so that the next plain line starts with \pard,
            // which resets paragraph formatting before plain text resumes.
            bool bold = false;

            /****/
            string SourceFile = StaticPileAnalysisDocuments.temporaryfilepath + "\\" + m_StaticPileAnalysisDocuments.ProjectName + ".out";

            // The .out path is built from the static temporaryfilepath and the project name, with
            // a backslash separator.
            m_DataStreamRead = new FileStream(SourceFile, FileMode.Open, FileAccess.Read);
            //Open an input stream 
            m_DataReader = new System.IO.StreamReader(m_DataStreamRead);
            /****/

            sLine = m_DataReader.ReadLine();
            // The RTF document is created and started before any line is written, and it is ended
            // only after the last line.
            _fnprint = CFnPrint.Create();
            _fnprint.WriteRTF();


            // ReadLine returns null at the end of the listing, which ends the loop.
            while (sLine != null)
            {
                // The escaped text is what gets written; the raw sLine is still used for the rule
                // tests below.
                string text = CFnPrint.Escape(sLine);
                if(sLine.Contains("=================="))
                {
                    // Flips toggle and tests it in one step. Trace: a rule line, "TITLE", a rule
                    // line, then "body". TITLE becomes the subheader, the second rule draws a
                    // border, and "body" is written as a \pard paragraph.
                    if((toggle = (toggle ^ 1)) == 1)
                    {
                        // An opening rule that does not start with "=" is followed by lines that
                        // are skipped up to the next line containing a rule. That rule is consumed
                        // without flipping toggle, and the line after it becomes the subheader.
                        if(sLine[0] != '=')
                        {
                            sLine = m_DataReader.ReadLine();
                            while(!(sLine.Contains("==================")))
                            {
                                sLine = m_DataReader.ReadLine();
                            }
                            
                        }
                        // The subheader is taken straight from the reader and passed to
                        // PrintSubHeaders without the Escape applied to other lines.
                        string subhd = m_DataReader.ReadLine();
                        _fnprint.PrintSubHeaders(subhd);
                        
                    }
                    else
                    {
                        // \brdrb with \brdrs and \brdrw15 draws a single bottom border 15 twips
                        // wide, and \brsp14 keeps 14 twips between the border and the text, all on
                        // an empty paragraph.
                        _fnprint.fnprint("{\\brdrb\\brdrs\\brdrw15\\brsp14{\\par}}");
                        bold = true;
                    }

                }
                else if(toggle != 0)
                {
                    // Inside a heading block, each line is written bold in its own group, so the
                    // bold ends when the group closes.
                    _fnprint.fnprint("{\\b\\par " + text  + "}{}");
                    bold = true;
                }
                else if(bold)
                {
                    bold = false;
                    // Only the first plain line after a border or bold line gets \pard; bold is
                    // cleared so the following lines use \par.
                    _fnprint.fnprint("{\\pard " + text + "}{}");
                }
                else
                {
                    // An ordinary line outside any heading block, written as a new paragraph.
                    _fnprint.fnprint("{\\par " + text + "}{}");
                }

                sLine = m_DataReader.ReadLine();

            }


            // Order of the closing steps: EndRTF, then fclose, then release the listing, and only
            // then OpenRTF.
            _fnprint.EndRTF();
            
           
          
            _fnprint.fclose();

            m_DataReader.Close();
            m_DataStreamRead.Close();
            // OpenRTF runs last, after the RTF has been ended, the print file closed and the
            // source listing released.
            _fnprint.OpenRTF();


        }
    }
}
