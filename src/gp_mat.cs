/*
 * Material properties are stored as plain fields. The empty constructor leaves every number and
 * the active flag at zero.
 */
namespace SPA
{
    public class gp_mat
    {
        public short active;
        public string desg;
        public double modulus;
        public double poisson;
        public double thermal;
        public double conduct;
        public double m_density;
        public double w_density;

        public gp_mat() { }
    }
}
