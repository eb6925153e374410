/*
 * Builds the text input file for an external frame solver that models one pile on soil springs,
 * then runs that solver through a native library. The constructor opens spa.in in the executing
 * assembly's directory. CreateFile fills it from the shared StaticPileAnalysisDocuments pile data
 * and closes the stream. CreateOutputFile then loads straad.dll and calls its Analysis export with
 * that directory and the base name spa. The model has a fixed shape: a 21-node beam pile, an
 * optional tip node, 21 horizontal and 10 vertical spring elements each running 10 units to an
 * anchor node, and one load case per load step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows;

namespace SPA
{
    /// <summary>
    /// Holds one output stream and a set of scratch records for a single write of spa.in. Because
    /// CreateFile closes the stream, an instance can write the file only once.
    /// </summary>
    public class CreateInputFile
    {

        /// <summary>
        /// Kernel32 imports used by CreateOutputFile to load straad.dll at run time, look up its
        /// Analysis export and release the library. A zero handle or address from the first two
        /// means failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        internal static extern IntPtr LoadLibrary(string dllname);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procname);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Opened by the constructor and closed, together with sw, in the finally block of
        /// CreateFile.
        /// </summary>
        private FileStream file;
        private StreamWriter sw;
        /// <summary>
        /// Source of every pile, unit and project value written. It is taken from the shared
        /// Instance when the object is built.
        /// </summary>
        private StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// node, elem, mat, prop and loads are scratch records. Each entry is staged in one,
        /// written as a line, and the fields it set are cleared or reassigned before the next
        /// entry.
        /// </summary>
        private ninfo node;
        private elinfo elem;
        private gp_mat mat;
        private gp_prop prop;
        private nd_loads loads;

        public CreateInputFile()
        {
            // CodeBase is a file URI. After GetDirectoryName, the first six characters are the
            // leftover scheme prefix, and Substring(6) drops them to leave a local directory path.
            string currentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            currentDirectory = currentDirectory.Substring(6, currentDirectory.Length - 6);
            // FileMode.Create truncates any existing spa.in, so the file holds only what
            // CreateFile writes.
            file = new FileStream(currentDirectory + "\\spa.in", FileMode.Create, FileAccess.Write);
            sw = new StreamWriter(file);

            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            node = new ninfo();
            elem = new elinfo();
            mat = new gp_mat();
            prop = new gp_prop();
            loads = new nd_loads();
        }

        /// <summary>
        /// Writes every section in the fixed order the solver reads them: UNITS, NODE, SUPPORT,
        /// ELEM, MAT, PROP, NLOAD, COND, COMB, SETUP, OPTION. Numbers are written with a decimal
        /// point whatever the locale. An exception closes spa.in and goes on to the caller, which
        /// then does not run the analysis.
        /// </summary>
        public void CreateFile()
        {
            // The caller's culture is saved so the finally block can put it back after the switch
            // to the invariant culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                double dxvec, dyvec, spring, slip;
                // Soil modulus at each of the 21 pile nodes, filled in the PROP section.
                double[] as1 = new double[21];

                // dxvec and dyvec are the pile's direction components. With 1 and 0, every term
                // scaled by dyvec vanishes, and the pile nodes lie along negative y at x = 0.
                dxvec = 1;
                dyvec = 0;
                // Segment length between the 21 pile nodes, a twentieth of pile_length. For a
                // pile_length of 40 it is 2, so the pile nodes sit at y = 0, -2, ..., -40.
                double dzscall = (m_StaticPileAnalysisDocuments.pile.pile_length / 20);

                #region units
                sw.WriteLine("#header");
                sw.WriteLine("#len rot force temp e_force e_len ma_force ma_len wd_force den_len prop_len");
                sw.WriteLine("#disp rot force force_len stress_force stress_len");
                sw.WriteLine("#comment: 0=in,1=ft,2=mm,3=cm,4=m, 20=yard, 5=lb,6=kip,7=T,8=kgf,9=N, 21=MN");
                sw.WriteLine("#comment: 10=KN,11=MT,12=rad,13=deg,14=F,15=C,16=Sg,17=kg");
                sw.WriteLine("#comment: If flag in ~SETUP = 0, this portion only for output file");
                sw.WriteLine("~UNITS");
                string str1 = "";
                // The first 11 unit codes go on one line and codes 11 to 16 on the next, matching
                // the 11 and 6 fields of the two header lines. Com.units must therefore hold at
                // least 17 entries.
                for (int counter = 0; counter < 11; counter++)
                {
                    str1 = str1 + m_StaticPileAnalysisDocuments.Com.units[counter].ToString();
                    str1 = str1 + " ";
                }
                sw.WriteLine(str1);
                str1 = "";
                for (int counter = 11; counter < 17; counter++)
                {
                    str1 = str1 + m_StaticPileAnalysisDocuments.Com.units[counter].ToString();
                    str1 = str1 + " ";
                }
                sw.WriteLine(str1);
                // Every section ends with four '#' lines before the next '#header'.
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region nodes
                sw.WriteLine("#header");
                sw.WriteLine("#Node_id x y z");
                sw.WriteLine("~NODE");

                // A nonzero tip_distance adds node 1 at (0, tip_distance), on the far side of node
                // 2 from the rest of the pile. With that node present, the loads and the top
                // rotation code move from node 2 to node 1, and the pile gets one extra beam
                // element.
                if (Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance))
                {
                    node.active = GlobalData.ACTIVE;
                    node.xyz[0] = 0 - (m_StaticPileAnalysisDocuments.pile.tip_distance * dyvec);
                    node.xyz[1] = 0 + (m_StaticPileAnalysisDocuments.pile.tip_distance * dxvec);
                    sw.WriteLine("1 " + node.xyz[0] + " " + node.xyz[1] + " 0");
                    // Clearing the scratch node after its line is written keeps coordinates and
                    // codes from carrying into the next node. The same clearing follows every node
                    // and support entry below.
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                // Pile nodes 2 to 22, from the top at the origin down to -pile_length along y.
                for (int count = 0; count < 21; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.xyz[0] = 0 + (dzscall * dyvec * count);
                    node.xyz[1] = 0 - (dzscall * dxvec * count);
                    sw.WriteLine((count + 2) + " " + node.xyz[0] + " " + node.xyz[1] + " 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                // Horizontal-spring anchors 23 to 43, each 10 units along x beside pile node count
                // + 2. For example, node 30 sits at (10, -7 * dzscall), beside node 9.
                for (int count = 0; count < 21; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.xyz[0] = 0 + (dzscall * dyvec * count + 10 * dxvec);
                    node.xyz[1] = 0 - (dzscall * dxvec * count + 10 * dyvec);
                    sw.WriteLine((count + 23) + " " + node.xyz[0] + " " + node.xyz[1] + " 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                // Vertical-spring anchors 44 to 53, each 10 units further down y than pile node 2
                // * count + 2. With dzscall = 2, node 45 sits at (0, -14), below node 4 at (0,
                // -4).
                for (int count = 0; count < 10; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.xyz[0] = 0 + ((dzscall * 2 * count + 10) * dyvec);
                    node.xyz[1] = 0 - ((dzscall * 2 * count + 10) * dxvec);
                    sw.WriteLine((count + 44) + " " + node.xyz[0] + " " + node.xyz[1] + " 0 ");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region props/supports
                sw.WriteLine("#header");
                sw.WriteLine("#node_id");
                sw.WriteLine("#DOF_dx dy dz ox oy oz stiffness_dx dy dz ox oy oz");
                sw.WriteLine("#alpha beta gamma ref_temp");
                sw.WriteLine("~SUPPORT");
                // The tip node writes -1 in the dz, ox and oy columns. It gets code 1 in the oz
                // column only when fixed_top starts with 'Y'.
                if (Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance))
                {
                    node.active = GlobalData.ACTIVE;
                    node.code[2] = -1;
                    node.code[3] = -1;
                    node.code[4] = -1;
                    if (m_StaticPileAnalysisDocuments.pile.fixed_top[0] == 'Y')
                        node.code[5] = 1;
                    else
                    {
                        node.code[5] = 0;
                        node.active = GlobalData.INACTIVE;
                    }
                    sw.WriteLine("1");
                    sw.WriteLine("0 0 " + node.code[2] + " " + node.code[3] + " " + node.code[4] + " " + node.code[5] + " 0 0 0 0 0 0");
                    sw.WriteLine("0 0 0 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                for (int count = 0; count < 21; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.code[2] = -1;
                    node.code[3] = -1;
                    node.code[4] = -1;
                    // The top pile node takes the oz code 1 for a fixed top only when there is no
                    // tip node; with a tip node, node 1 carries it instead.
                    if ((count == 0) && (m_StaticPileAnalysisDocuments.pile.fixed_top[0] == 'Y') && (!Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance)))
                    {
                        node.code[5] = 1;
                    }
                    else
                        node.code[5] = 0;

                    // At the bottom node, fixed_bot can set the oz code to 1. A point spring of
                    // point_submod * area_point goes in the dy stiffness column only when the
                    // active type's vertical load is negative. Because && binds tighter than ||,
                    // vert_load is tested only for type 0 and max_vertical only for type 1.
                    if (count == 20)
                    {
                        if (m_StaticPileAnalysisDocuments.pile.fixed_bot[0] == 'Y')
                            node.code[5] = 1;
                        if ((m_StaticPileAnalysisDocuments.pile.analysis_type == 0) && (m_StaticPileAnalysisDocuments.pile.vert_load < 0) ||
                             (m_StaticPileAnalysisDocuments.pile.analysis_type == 1) && (m_StaticPileAnalysisDocuments.pile.max_vertical < 0))
                            node.stiff[1] = m_StaticPileAnalysisDocuments.pile.point_submod * m_StaticPileAnalysisDocuments.pile.area_point;
                    }


                    sw.WriteLine(count + 2);
                    // code[1] is always zero here, so the dx and dy columns hold 0 on every pile
                    // node. Only the bottom node can carry a nonzero stiffness.
                    sw.WriteLine("0 " + node.code[1] + " " + node.code[2] + " " + node.code[3] + " " + node.code[4] + " " + node.code[5] + " 0 " + node.stiff[1] + " 0 0 0 0");
                    sw.WriteLine("0 0 0 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                // Horizontal anchors write 1 in the dx column and the matching pile node number,
                // count + 2, in the dy column. They also write -1 in dz, ox and oy and 1 in oz.
                for (int count = 0; count < 21; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.code[0] = 1;
                    node.code[1] = count + 2;
                    node.code[2] = -1;
                    node.code[3] = -1;
                    node.code[4] = -1;
                    node.code[5] = 1;
                    sw.WriteLine(count + 23);
                    sw.WriteLine(node.code[0] + " " + node.code[1] + "  " + node.code[2] + " " + node.code[3] + " " + node.code[4] + " " + node.code[5] + " 0 0 0 0 0 0");
                    sw.WriteLine("0 0 0 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }

                // Vertical anchors swap that pattern: the dx column holds the matching pile node
                // number, 2 * count + 2, and the dy column holds 1.
                for (int count = 0; count < 10; count++)
                {
                    node.active = GlobalData.ACTIVE;
                    node.xyz[0] = 0 + ((dzscall * 2 * count + 10) * dyvec);
                    node.xyz[1] = 0 - ((dzscall * 2 * count + 10) * dxvec);
                    node.code[0] = 2 * count + 2;
                    node.code[1] = 1;
                    node.code[2] = -1;
                    node.code[3] = -1;
                    node.code[4] = -1;
                    node.code[5] = 1;
                    sw.WriteLine(count + 44);
                    sw.WriteLine(node.code[0] + "  " + node.code[1] + "  " + node.code[2] + " " + node.code[3] + " " + node.code[4] + " " + node.code[5] + " 0 0 0 0 0 0");
                    sw.WriteLine("0 0 0 0");
                    node.xyz[0] = 0;
                    node.xyz[1] = 0;
                    node.xyz[2] = 0;
                    node.code[0] = 0;
                    node.code[1] = 0;
                    node.code[2] = 0;
                    node.stiff[0] = 0;
                    node.stiff[1] = 0;
                    node.stiff[2] = 0;
                    node.stiff[3] = 0;
                    node.stiff[4] = 0;
                    node.stiff[5] = 0;
                }
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region elements
                sw.WriteLine("#header");
                sw.WriteLine("#elem_id elem_type_id node1 node2 mat_id sec_id");
                sw.WriteLine("~ELEM");

                // startnode is the first node of the pile beam, and it is also the node that
                // receives every load in NLOAD.
                int startnode;
                if (Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.tip_distance))
                    startnode = 1;
                else
                    startnode = 2;

                // The element count is 22 - startnode, so the last element always ends at node
                // 22. For example, with a tip node, 21 elements run 1-2 through 21-22.
                for (int i = 0; i < (22 - startnode); i++)   //Elements for first pile group
                {
                    elem.active = GlobalData.ACTIVE;
                    elem.group = GlobalData.PRISBM;
                    elem.grp.group1.nodes[0] = startnode + i;
                    elem.grp.group1.nodes[1] = startnode + 1 + i;
                    elem.prop_id = 1;
                    elem.mat_id = 1;
                    sw.WriteLine(i + 1 + " " + elem.group + " " + elem.grp.group1.nodes[0] + " " + elem.grp.group1.nodes[1] + " " + elem.mat_id + " " + elem.prop_id);
                    elem.active = 0;
                    elem.group = 0;
                    elem.grp.group1.nodes[0] = 0;
                    elem.grp.group1.nodes[1] = 0;
                    elem.prop_id = 0;
                    elem.mat_id = 0;
                }

                // Horizontal springs link pile node i + 2 to anchor i + 23, using material 2 and
                // section i + 2. Their numbers follow straight after the beam elements: 22 to 42
                // with a tip node, 21 to 41 without.
                for (int i = 0; i < 21; i++)  //Elements for springs
                {
                    elem.active = GlobalData.ACTIVE;
                    elem.group = GlobalData.FUSE;
                    elem.grp.group1_9.nodes[0] = 2 + i;
                    elem.grp.group1_9.nodes[1] = 23 + i;
                    elem.prop_id = 2 + i;
                    elem.mat_id = 2;
                    sw.WriteLine(i + 23 - startnode + " " + elem.group + " " + elem.grp.group1_9.nodes[0] + " " + elem.grp.group1_9.nodes[1] + " " + elem.mat_id + " " + elem.prop_id);
                    elem.active = 0;
                    elem.group = 0;
                    elem.grp.group1.nodes[0] = 0;
                    elem.grp.group1.nodes[1] = 0;
                    elem.prop_id = 0;
                    elem.mat_id = 0;
                }

                // Vertical springs link pile nodes 2, 4, ..., 20 to anchors 44 to 53, using
                // sections 23 to 32. Their numbering again continues on: 43 to 52 with a tip node,
                // 42 to 51 without. Node 22 gets no vertical spring, only the point spring from
                // SUPPORT.
                for (int i = 0; i < 10; i++)  //Elements for springs
                {
                    elem.active = GlobalData.ACTIVE;
                    elem.group = GlobalData.FUSE;
                    elem.grp.group1_9.nodes[0] = 2 + i * 2;
                    elem.grp.group1_9.nodes[1] = 44 + i;
                    elem.prop_id = 23 + i;
                    elem.mat_id = 2;
                    sw.WriteLine(i + 44 - startnode + " " + elem.group + " " + elem.grp.group1_9.nodes[0] + " " + elem.grp.group1_9.nodes[1] + " " + elem.mat_id + " " + elem.prop_id);
                    elem.active = 0;
                    elem.group = 0;
                    elem.grp.group1.nodes[0] = 0;
                    elem.grp.group1.nodes[1] = 0;
                    elem.prop_id = 0;
                    elem.mat_id = 0;
                }
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region materials
                sw.WriteLine("#header");
                sw.WriteLine("#mat_id");
                sw.WriteLine("#description");
                sw.WriteLine("#emod poiss thermal mden wden");
                sw.WriteLine("~MAT");
                // Material 1 is the pile shaft, with the user's modulus and a Poisson ratio of
                // 0.25.
                sw.WriteLine("1 1");
                mat.active = GlobalData.ACTIVE;
                mat.desg = "Pile Shaft";
                sw.WriteLine(mat.desg);
                mat.modulus = m_StaticPileAnalysisDocuments.pile.pile_emod;
                mat.poisson = 0.25;
                sw.WriteLine(mat.modulus + " " + mat.poisson + " 0 0 0");

                // Material 2 serves every spring element. Its modulus of 1e6 is the value the
                // spring section areas below are scaled against.
                sw.WriteLine("2 1");
                mat.desg = "Soil Springs";
                sw.WriteLine(mat.desg);
                mat.modulus = 1e+06;
                mat.poisson = 0.0;
                sw.WriteLine(mat.modulus + " " + mat.poisson + " 0 0 0");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region properties
                sw.WriteLine("#header");
                sw.WriteLine("#sec_id elem_type_id (1=beam, 3=truss)");
                sw.WriteLine("#description_shape");
                sw.WriteLine("#section_file");
                sw.WriteLine("#area ix iy iz ixy sfy sfx cw (if elem_type_id=1)");
                sw.WriteLine("#area (if elem_type_id=3)");
                sw.WriteLine("~PROP");
                prop.active = GlobalData.ACTIVE;
                prop.group = GlobalData.PRISBM;
                // Section 1 is the pile beam. It holds the area, then pile_ix in the ix, iy and iz
                // columns, zero ixy, and 2 in the two shear-factor columns.
                sw.WriteLine("1 " + 1);
                prop.desg = "Pile Shaft";
                sw.WriteLine(prop.desg);
                sw.WriteLine("Dummy");
                prop.prop[0] = prop.prop[1] = prop.prop[2] = prop.prop[3] = prop.prop[4] = prop.prop[5] = prop.prop[6] = 0;
                prop.prop[0] = m_StaticPileAnalysisDocuments.pile.pile_area;
                prop.prop[1] = m_StaticPileAnalysisDocuments.pile.pile_ix;
                prop.prop[2] = m_StaticPileAnalysisDocuments.pile.pile_ix;
                prop.prop[3] = m_StaticPileAnalysisDocuments.pile.pile_ix;
                prop.prop[4] = 0;
                prop.prop[5] = 2;
                prop.prop[6] = 2;
                sw.WriteLine(prop.prop[0] + " " + prop.prop[1] + " " + prop.prop[2] + " " + prop.prop[3] + " " + prop.prop[4] + " " + prop.prop[5] + " " + prop.prop[6] + " 0");
                prop.active = GlobalData.ACTIVE;
                prop.group = GlobalData.FUSE;
                // Modulus profile along the pile: as1[i] = As + Bs * (i/20)^Expo, because dzscall
                // * i / pile_length is i/20. For As = 100, Bs = 200 and Expo = 1, as1[10] is 200
                // and as1[20] is 300.
                as1[0] = m_StaticPileAnalysisDocuments.pile.As;
                for (int i = 1; i < 21; i++)
                    as1[i] = as1[0] + m_StaticPileAnalysisDocuments.pile.Bs * Math.Pow(dzscall * (i) / m_StaticPileAnalysisDocuments.pile.pile_length,
                        m_StaticPileAnalysisDocuments.pile.Expo);

                // Sections 2 to 22 are the horizontal springs, one per pile node. prop is not
                // cleared, so columns six and seven keep the 2 set for the pile section.
                for (int i = 0; i < 21; i++)
                {
                    sw.WriteLine((i + 2) + " " + prop.group);
                    prop.desg = String.Format("{0}{1:d}", "Horiz Spring ", i + 1);
                    sw.WriteLine(prop.desg);
                    sw.WriteLine("Dummy");
                    // Each node's spring is a weighted average of neighbouring moduli over its
                    // tributary length. The interior nodes use the 1-10-1 Simpson-like weights
                    // over 12. The ends, with half a segment each, use one-sided weights (7, 6,
                    // -1) over 24.
                    if (!Convert.ToBoolean(i))
                        spring = (7 * as1[0] + 6 * as1[1] - as1[2]) / 24;
                    else if (i == 20)
                        spring = (7 * as1[20] + 6 * as1[19] - as1[18]) / 24;
                    else
                        spring = (as1[i - 1] + 10 * as1[i] + as1[i + 1]) / 12;
                    // The averaged modulus times the tributary length dzscall and pile_width gives
                    // the spring stiffness. With a uniform modulus of 100, dzscall = 2 and
                    // pile_width = 1, an interior node gets 200 and each end node gets 100.
                    spring = spring * dzscall * dxvec * m_StaticPileAnalysisDocuments.pile.pile_width;
                    // The area is 10 * spring / 1e6, so that with material 2's modulus of 1e6 and
                    // a spring element 10 units long, E*A/L equals spring. For spring = 200 the
                    // area is 0.002. The second and fourth columns hold xmax * spring, and the
                    // third and fifth hold 1e60.
                    prop.prop[0] = 10 * spring / 1000000;
                    prop.prop[1] = prop.prop[3] = m_StaticPileAnalysisDocuments.pile.xmax * spring;
                    prop.prop[2] = prop.prop[4] = 1.0E+060;
                    sw.WriteLine(prop.prop[0] + " " + prop.prop[1] + " " + prop.prop[2] + " " + prop.prop[3] + " " + prop.prop[4] + " " + prop.prop[5] + " " + prop.prop[6] + " 0");
                }

                // Sections 23 to 32 are the vertical springs. Each serves every second pile node,
                // so it covers a tributary length of 2 * dzscall.
                for (int i = 0; i < 10; i++)
                {
                    sw.WriteLine((i + 23) + " " + prop.group);
                    prop.desg = String.Format("{0}{1:d}", "Vert Spring ", i + 1);
                    sw.WriteLine(prop.desg);
                    sw.WriteLine("Dummy");
                    spring = m_StaticPileAnalysisDocuments.pile.shear_transfer[i];
                    slip = m_StaticPileAnalysisDocuments.pile.slip[i];
                    // A real spring is built only when shear_transfer is positive and slip is
                    // nonzero. Its stiffness is shear_transfer * 2 * dzscall * pile_perimeter /
                    // slip, and slip * spring in the second and fourth columns is that product
                    // without the division. For shear_transfer 2, dzscall 2, perimeter 3 and slip
                    // 0.5, spring is 48, the area is 0.00048 and those columns hold 24.
                    if ((spring > 0) && (Convert.ToBoolean(slip)))
                    {
                        spring = spring * 2.0 * dzscall * m_StaticPileAnalysisDocuments.pile.pile_perimeter / slip;
                        prop.prop[0] = 10 * spring / 1000000;
                        prop.prop[1] = prop.prop[3] = (slip * spring);
                    }
                    else
                    {
                        // Otherwise the area of 1e-10 gives the element an axial stiffness near
                        // zero (1e6 * 1e-10 / 10), and the second and fourth columns get 1e30.
                        prop.prop[0] = 1.0e-010;
                        prop.prop[1] = prop.prop[3] = 1.0E+030;
                    }
                    prop.prop[2] = prop.prop[4] = 1.0E+060;
                    sw.WriteLine(prop.prop[0] + " " + prop.prop[1] + " " + prop.prop[2] + " " + prop.prop[3] + " " + prop.prop[4] + " " + prop.prop[5] + " " + prop.prop[6] + " 0");
                }
                #endregion

                #region point loads
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#header");
                sw.WriteLine("#load_id activity");
                sw.WriteLine("#description");
                sw.WriteLine("#case_id");
                sw.WriteLine("#node_id");
                sw.WriteLine("#px py pz mx my mz alpha beta gamma");
                sw.WriteLine("~NLOAD");
                loads.active = GlobalData.ACTIVE;
                loads.descr = "Pile Loads";
                // Every load case acts on the single node startnode: the tip node when it exists,
                // else the pile top.
                loads.list = String.Format("{0:d}", startnode);

                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    // There are horz_steps+1 load cases, ramping the horizontal load linearly from
                    // 0 to max_horizontal under a constant vertical load. horz_steps must be
                    // nonzero, or the loads are divided by zero.
                    for (int i = 0; i <= (m_StaticPileAnalysisDocuments.pile.horz_steps); i++)
                    {
                        // Each case is written as id and activity, description, case id, node
                        // list, then px py pz mx my mz and three zero angles. y is the pile axis
                        // here, so forces[1] is the load along the pile.
                        sw.WriteLine((i+1) + " 1 ");
                        sw.WriteLine(loads.descr);
                        loads.cases = String.Format("{0:d}", i + 1);
                        sw.WriteLine(loads.cases);
                        sw.WriteLine(loads.list);
                        // For max_horizontal = 100 and horz_steps = 4, the five cases carry 0, 25,
                        // 50, 75 and 100.
                        loads.forces[0] = m_StaticPileAnalysisDocuments.pile.max_horizontal * i / (m_StaticPileAnalysisDocuments.pile.horz_steps);
                        loads.forces[1] = (m_StaticPileAnalysisDocuments.pile.vert_load);
                        // The top moment goes in mz only when the top is not fixed and
                        // moment_at_top is nonzero.
                        if (!(m_StaticPileAnalysisDocuments.pile.fixed_top[0] == 'Y') && Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.moment_at_top))
                            loads.forces[5] = (m_StaticPileAnalysisDocuments.pile.moment_at_top);
                        sw.WriteLine(loads.forces[0] + " " + loads.forces[1] + " " + loads.forces[2] + " " + loads.forces[3] + " " + loads.forces[4] + " " + loads.forces[5] + " 0 0 0");
                    }

                }
                else
                {
                    // Type 1 swaps the roles. The vertical load ramps from 0 to max_vertical over
                    // vert_steps + 1 cases under a constant horz_load, so vert_steps must be
                    // nonzero as well.
                    for (int i = 0; i <= (m_StaticPileAnalysisDocuments.pile.vert_steps); i++)
                    {
                        sw.WriteLine((i + 1) + " 1");
                        sw.WriteLine(loads.descr);
                        loads.cases = String.Format("{0:d}", (i + 1));
                        sw.WriteLine(loads.cases);
                        sw.WriteLine(loads.list);
                        loads.forces[1] = m_StaticPileAnalysisDocuments.pile.max_vertical * (i) / (m_StaticPileAnalysisDocuments.pile.vert_steps);
                        loads.forces[0] = m_StaticPileAnalysisDocuments.pile.horz_load;
                        if (!(m_StaticPileAnalysisDocuments.pile.fixed_top[0] == 'Y') && Convert.ToBoolean(m_StaticPileAnalysisDocuments.pile.moment_at_top))
                            loads.forces[5] = m_StaticPileAnalysisDocuments.pile.moment_at_top;
                        sw.WriteLine(loads.forces[0] + " " + loads.forces[1] + " " + loads.forces[2] + " " + loads.forces[3] + " " + loads.forces[4] + " " + loads.forces[5] + " 0 0 0");
                        // Clearing forces after each case means the conditional moment is set
                        // again on every pass that qualifies.
                        loads.forces[0] = 0;
                        loads.forces[1] = 0;
                        loads.forces[2] = 0;
                        loads.forces[3] = 0;
                        loads.forces[4] = 0;
                        loads.forces[5] = 0;
                    }
                }

                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#header");
                sw.WriteLine("#elem_id elem_type_id tempload(-1/0)");
                sw.WriteLine("#dx1 dy1 dz1 dx2 dy2 dz2 (offset ref to global)");

                sw.WriteLine("#gamma rele1(dof) rele2(dof)          (if beam)");
                sw.WriteLine("#dx dy dz ox oy oz (node1_stiffness)  (if beam) ");
                sw.WriteLine("#dx dy dz ox oy oz (node2_stiffness)  (if beam) ");

                sw.WriteLine("#gamma   (if truss)");
                // The ~COND section is left empty; its header is followed straight by the closing
                // '#' lines.
                sw.WriteLine("~COND");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                sw.WriteLine("#");
                #endregion

                #region comb loads
                sw.WriteLine("#header");
                sw.WriteLine("#comb_id");
                sw.WriteLine("#description");
                sw.WriteLine("#list: factor * case_id, ...");
                sw.WriteLine("~COMB");

				// One combination is written per load case, each applying factor 1 to the matching
				// case. With 5 cases this writes ids 1 to 5, with lines such as 'LC3: 1.00 X CASE
				// 3' and '1*3'.
				int NumLoadCases;
				if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
				{
					NumLoadCases = m_StaticPileAnalysisDocuments.pile.horz_steps + 1;
				}
				else
				{
					NumLoadCases = m_StaticPileAnalysisDocuments.pile.vert_steps + 1;
				}

				for (int i = 0; i < NumLoadCases; i++)
				{
					sw.WriteLine(i + 1);
					sw.WriteLine("LC" + (i + 1) + ": 1.00 X CASE " + (i + 1));
					sw.WriteLine("1*" + (i + 1));
				}

				sw.WriteLine("#");
				sw.WriteLine("#");
				sw.WriteLine("#");
				sw.WriteLine("#");
				#endregion

				#region setup
				sw.WriteLine("#header");
				sw.WriteLine("#proj_path_name");
				sw.WriteLine("#user_name");
				sw.WriteLine("#job_id_description (50 chars max )");
				sw.WriteLine("#run_id_description (50 chars max )");
				sw.WriteLine("# print_headings top_margin lines_per_page turn_ff_off print_banner printer_type");
				sw.WriteLine("#   print_heading=1 to print headings 0=NO");
				sw.WriteLine("#   top_margin = number of lines to feed before printing usually 0");
				sw.WriteLine("#   lines_per_page  usually = 55");
				sw.WriteLine("#   turn_ff_off = turn initial form feed off usually 1= YES 0=NO");
				sw.WriteLine("#   print_banner = printer banner separator usually = 0=NO 1=YES");
				sw.WriteLine("#   printer_type = 0=wide carriage 1=HP 2=EPSON 3=Okidata");
				sw.WriteLine("#Transaction file Unit flag: 0-use internal default units; 1-use unit set in ~UNIT ");
				sw.WriteLine("~SETUP");

				// Project path line: the assembly directory, found the same way as in the
				// constructor, with a trailing backslash.
				string directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
				directory = directory.Substring(6, directory.Length - 6);
				sw.WriteLine(directory + @"\");

				sw.WriteLine("Default_User");
				sw.WriteLine("template");
				sw.WriteLine("static pile analysis");
				// Print settings in header order: headings on, top margin 0, 80 lines per page,
				// initial form feed off, no banner, printer type 1.
				sw.WriteLine("1 0 80 1 0 1");
				// Unit flag 0, which per the header above makes the solver use internal default
				// units and keeps ~UNITS for output only.
				sw.WriteLine("0");
				sw.WriteLine("#");
				sw.WriteLine("#");
				sw.WriteLine("#");
				sw.WriteLine("#");
				sw.WriteLine("#header");
				sw.WriteLine("#outfile echo prn_report reband restart save_stiff anlytype");
				sw.WriteLine("#cases_to_print");
				sw.WriteLine("#combinations_to_print");
				sw.WriteLine("#envelopes_to_print");
				sw.WriteLine("#if anatype = 2");
				sw.WriteLine("#  pdelta_only axial_effect tol min_stif power cycle start stop");
				sw.WriteLine("#if anatype = 3");
				sw.WriteLine("#   modes_num cut_off prn_modes");
				sw.WriteLine("#disp_list1-4 (4 lines (each <= 63 chars))");
				sw.WriteLine("#reacts_list1-4 (4 lines (each <= 63 chars))");
				sw.WriteLine("#forces_list1-5 (5 lines (each <= 61 chars))");
				sw.WriteLine("~OPTION");

				// Range of combinations to print: '1-' plus the number of load cases, so '1-5' for
				// four steps.
				String str = "1-";
				if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
					str = str + (m_StaticPileAnalysisDocuments.pile.horz_steps + 1);
				else
					str = str + (m_StaticPileAnalysisDocuments.pile.vert_steps + 1);

				// Results go to ProjectName.out under temporaryfilepath. The six fields after it
				// follow the header order: echo Y, prn_report F, reband N, restart N, save_stiff N
				// and analysis type 2.
				String outputfile = StaticPileAnalysisDocuments.temporaryfilepath + "\\" + m_StaticPileAnalysisDocuments.ProjectName;
				sw.WriteLine(outputfile + ".out Y F N N N 2");
				// Blank cases list, the combination range, then a blank envelopes list.
				sw.WriteLine(" ");
				sw.WriteLine(str);
				sw.WriteLine(" ");
				// Analysis type 2 reads this line as the header's p-delta parameters: pdelta_only
				// N, axial_effect N, tol 0.001, min_stif 0, power 4, cycle 50, start 0 and stop 0.
				if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
					sw.WriteLine("N N 0.001000 0.000000 4 50 0 0");
				else
					sw.WriteLine("N N 0.001000 0.000000 4 50 0 0");
				// Each print list is a range line followed by blank lines: displacements for nodes
				// 1 to 23, then reactions and forces for 1 to 53.
				sw.WriteLine(String.Format("1-{0:d}", 23));
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine(String.Format("1-{0:d}", 53));
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine(String.Format("1-{0:d}", 53));
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine(" ");
				sw.WriteLine("#");
				#endregion
            }
            finally
            {
                // Runs both on success and on exception, so the culture is restored and spa.in is
                // closed either way. The writer is closed before its underlying stream.
                Thread.CurrentThread.CurrentCulture = culture;
                sw.Close();
                file.Close();
            }
        }

        /// <summary>
        /// Signature the native Analysis export is called through. With no UnmanagedFunctionPointer
        /// attribute, the platform default calling convention applies, strings are marshalled as
        /// ANSI, and the bool return is read as a four-byte BOOL, so the export must match all
        /// three.
        /// </summary>
        private delegate bool AnalysisMethod(string CmdName, string ProgramPath, string ProjPathAndName, string ProjDesc, int JobID, int OutMode);

        /// <summary>
        /// Runs the solver on the spa.in that CreateFile wrote, and returns true only when the
        /// Analysis export reports success. A missing library, a missing export or a failed run
        /// each shows a dialog owned by the main window and returns false. Any exception is shown
        /// in a message box and also yields false.
        /// </summary>
        public bool CreateOutputFile()
        {
            try
            {
                bool flag = true; // Tells user all is well or something is wrong
                String directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                directory = directory.Substring(6, directory.Length - 6);

                // Arguments for the export: program name 'stat', the assembly directory as program
                // path, and that directory plus 'spa' as the project path and name, which is where
                // the constructor opened spa.in. JobID 0 and OutMode 3 are passed as fixed values.
                String ProgramName = "stat";
                String ProgramPath = directory;
                String ProjPathAndName = directory + "\\" + "spa";
                String ProjDesc = "";
                int JobID = 0;
                int OutMode = 3;

                IntPtr hDLL;
                // A zero handle means straad.dll could not be found or loaded through the standard
                // DLL search paths.
                hDLL = LoadLibrary("straad.dll");
                if (hDLL.ToInt32() == 0)
                {
                    ErrorMessage errmessage = new ErrorMessage("straad.dll doesn't exist.");
                    errmessage.Owner = System.Windows.Application.Current.MainWindow;
                    errmessage.ShowDialog();
                    return false;
                }
                IntPtr analysisx = GetProcAddress(hDLL, "Analysis");
                if (analysisx.ToInt32() == 0)
                {
                    FreeLibrary(hDLL);
                    ErrorMessage errmessage = new ErrorMessage("Analysis doesn't exist.");
                    errmessage.Owner = System.Windows.Application.Current.MainWindow;
                    errmessage.ShowDialog();
                    return false;
                }
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Wraps the raw export address in the managed delegate so it can be called like a
                // method.
                AnalysisMethod Analysis = (AnalysisMethod)Marshal.GetDelegateForFunctionPointer(analysisx, typeof(AnalysisMethod));
                // The export returns true on success. The call blocks the UI thread until the
                // solver finishes.
                bool success = Analysis(ProgramName, ProgramPath, ProjPathAndName, ProjDesc, JobID, OutMode);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // The library is freed here once the solver returns, and above when the export is
                // missing.
                FreeLibrary(hDLL);
                if (!success)
                {
                    // Details of a failed run are left in the solver's .err file; only a general
                    // message is shown here.
                    ErrorMessage errmessage = new ErrorMessage("Error during analysis, see *.err file for details");
                    errmessage.Owner = System.Windows.Application.Current.MainWindow;
                    errmessage.ShowDialog();
                    errmessage = null;
                    flag = false;
                    return flag;
                }

                return flag;
            }

            catch (Exception e)
            {
                // Any managed exception raised in the method ends here, and control falls through
                // to return false.
                System.Windows.MessageBox.Show("Exception: " + e.Message);
            }

            return false;
        }
    }
}
