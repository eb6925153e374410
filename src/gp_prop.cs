/*
 * A property record whose prop array always has twenty doubles.
 */
namespace SPA
{
    public class gp_prop
    {
        public int active;
        public int group;
        public string file;
        public string desg;
        public double[] prop;

        public gp_prop()
        {
            prop = new double[20];
        }
    }
}
