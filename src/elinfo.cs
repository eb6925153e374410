/*
 * An element record, elinfo, owns one gp_info, and gp_info always creates all ten group records up
 * front. Code can therefore read any group's fields without a null check, whichever group the
 * element uses. The group classes share nodes, gamma, offset, dxyz, l, dxz and breaks. Beyond
 * that, they add their own fields: release and con_stf in groups 1 and 2, gap in groups 5 to 7,
 * four strain-named values in group 8, and lo, ten, temp and w in group 9.
 */
namespace SPA
{
    public class elinfo
    {
        public int active;
        public int group;
        public int mat_id;
        public int prop_id;
        public double ref_temp;
        public gp_info grp;
        public char loaded;
        public int[] nt;
        public double[,] r;
        
        /// <summary>
        /// nt holds ten integers and r is a 3 by 3 array. Both are zero-filled, and grp is built
        /// with every group present.
        /// </summary>
        public elinfo()
        {
            grp = new gp_info();
            nt = new int[10];
            r = new double[3, 3];
        }


    }

    public class gp_info
    {
        public gp1_9_info group1_9;
        public gp1_info group1;
        public gp2_info group2;
        public gp3_info group3;
        public gp4_info group4;
        public gp5_info group5;
        public gp6_info group6;
        public gp7_info group7;
        public gp8_info group8;
        public gp9_info group9;

        /// <summary>
        /// Allocating all ten groups means each element carries them all, even though at most a few
        /// fields are likely set for it.
        /// </summary>
        public gp_info()
        {
            group1_9 = new gp1_9_info();
            group1 = new gp1_info();
            group2 = new gp2_info();
            group3 = new gp3_info();
            group4 = new gp4_info();
            group5 = new gp5_info();
            group6 = new gp6_info();
            group7 = new gp7_info();
            group8 = new gp8_info();
            group9 = new gp9_info();
        }
    }

    public class gp1_info
    {
        /// <summary>
        /// def appears only in this group record and is left at zero by the constructor.
        /// </summary>
        public int def;
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public int[] release;
        public double[,] con_stf;
        public gp1_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
            // The first dimension of con_stf has the same length, two, as nodes and release, with
            // six values per row.
            con_stf = new double[2, 6];
            release = new int[2];
        }

    }

    public class gp2_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public int[] release;
        public double[,] con_stf;

        public gp2_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
            release = new int[2];
            con_stf = new double[2, 6];
        }


    }

    public class gp3_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public gp3_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
         
        }
    }
    public class gp4_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public gp4_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
           
        }
    }
    public class gp5_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public double gap;
        public gp5_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
        }
    }
    public class gp6_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public double gap;
        public gp6_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
        }
    }
    public class gp7_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public double gap;
        public gp7_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
        }
    }
    public class gp8_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        /// <summary>
        /// breaks is a short here but an int in every other group record. Code copying between
        /// groups must convert it.
        /// </summary>
        public short breaks;
        public double ety;
        public double etu;
        public double ecy;
        public double ecu;
        public gp8_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];

            
        }
    }
    public class gp9_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public double lo;
        public double ten;
        public double temp;
        /// <summary>
        /// w holds three values. The scalars lo, ten and temp start at zero.
        /// </summary>
        public double[] w;
        public gp9_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
            w= new double[3];
        }
    }
    /// <summary>
    /// Carries only the fields common to all nine numbered groups, with the same array sizes they
    /// use.
    /// </summary>
    public class gp1_9_info
    {
        public int[] nodes;
        public double gamma;
        public double[] offset;
        public double[] dxyz;
        public double l;
        public double dxz;
        public int breaks;
        public gp1_9_info()
        {
            nodes = new int[2];
            offset = new double[6];
            dxyz = new double[3];
        }
    }
}
