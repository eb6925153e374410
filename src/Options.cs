/*
 * Option settings are held mostly as strings and integers, with fixed-size tables sized once in
 * the constructor. Strings not set by a caller stay null, and numbers start at zero.
 */
namespace SPA
{
    public class options
    {
        public string device;
        public string echo;
        public string prn_cases;
        public string prn_comb;
        public string prn_envelopes;
        public string prn_reports;
        public string reband;
        public string restart;
        public string save_stiff;
        public string pdcable;
        public string pdaxial;
        public string[,] displ;
        public string[,] reacts;
        public string[,] forces;
        public string consist;
        public string prn_evec;
        public int anatype;
        public int dtype;
        public int cpltype;
        public int eigens;
        public int prsteps;
        public int tgrndno;
        public int specno;
        public int stepno;
        public int pdcycle;
        public int pdstart;
        public int pdstop;
        public double cutoff;
        public double stepsize;
        public double pdtol;
        public double pdpower;
        public double pdsmin;
        public double[] damps;


        /// <summary>
        /// The tables are not square: displ and reacts are 4 by 64, forces is 5 by 62, and damps
        /// holds three values.
        /// </summary>
        public options()
        {
            damps = new double[3];
            displ = new string[4, 64];
            reacts = new string[4, 64];
            forces = new string[5, 62];
        }

    }
}
