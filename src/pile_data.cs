/*
 * Holds one pile's job text, analysis options, soil and pile dimensions, and load steps. The
 * JobInformation dialog reads and writes jobID, pileID, jobdiscription and designedBy. Every other
 * field starts at zero or null until assigned.
 */
using System.Windows;

namespace SPA
{
    public class pile_data
    {
        public string jobID;
        public string pileID;
        public int pileno;
        public string jobdiscription;
        public string designedBy;
        public int analysis_type;
        public string fixed_top;
        public string fixed_bot;
        public double As;
        public double Bs;
        public double Expo;
        public double xmax;
        public double[] shear_transfer;
        public double[] slip;
        public double point_submod;
        public double pile_length;
        public double pile_width;
        public double pile_perimeter;
        public double pile_ix;
        public double pile_area;
        public double pile_emod;
        public double area_point;
        public int vert_steps;
        public double max_vertical;
        public double horz_load;
        public int horz_steps;
        public double max_horizontal;
        public double vert_load;
        public double moment_at_top;
        public double tip_distance;
        /// <summary>
        /// shear_transfer and slip are created with equal lengths, ten each, so one index can walk
        /// both arrays together.
        /// </summary>
        public pile_data()
        {
            shear_transfer = new double[10];
            slip = new double[10];
        }
    }
}
