/*
 * Two matching record classes keep the same five integer counters and a 21-entry units array, Data
 * with short entries and data with int entries; only Data is marked serializable. ninfo bundles
 * fixed-size coordinate and code arrays.
 */
using System;

namespace SPA
{
    [Serializable]
    public class Data
    {
        public int rerun;
        public int numcase;
        public int comb;
        public int page_num;
        public int lines;
        public short[] units;
        public Data()
        {
            units = new short[21];

        }
    }

    public class data
    {
        public int rerun;
        public int numcase;
        public int comb;
        public int page_num;
        public int lines;
        public int[] units;

        public data()
        {
            units = new int[21];
        }
    }

     public class ninfo
    {
        public int active;
        public int reband;
        /// <summary>
        /// Array lengths are fixed by the constructor: three values each for xyz and ang, six each
        /// for code and stiff.
        /// </summary>
        public double[] xyz;
        public int[] code;
        public double temp;
        public double[] ang;
        public double[] stiff;
        public ninfo()
        {
            xyz = new double[3];
            code = new int[6];
            ang = new double[3];
            stiff = new double[6];
        }
    }
}
