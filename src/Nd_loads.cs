/*
 * A load record holds text fields and file and record numbers, plus fixed arrays of six forces and
 * three angles.
 */
namespace SPA
{
    public class nd_loads
    {
        public int active;
        public string descr;
        public string cases;
        public string list;
        public double[] forces;
        public double[] ang;
        public int fno;
        public int recno;
        public double delay;
        public nd_loads()
        {
            forces = new double[6];
            ang = new double[3];
        }
    }
}
