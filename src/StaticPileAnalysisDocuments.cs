/*
 * Keeps the program's shared working state in one lazily created object: a table of 22 units, each
 * with a conversion factor and an abbreviation, a Data object whose units array picks one table
 * entry for each quantity slot, a pile_data record, and static flags and paths read from other
 * code. The ConvN and ABBRN properties look up the table through Com.units[N], so they follow
 * whatever unit each slot selects at the time. default_US_Units and default_Metric_Units rewrite
 * slots 0 to 17 through the static instance field, so Instance must have been read or SetInstance
 * assigned first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace SPA
{
    public class StaticPileAnalysisDocuments
    {  
        public string buf,buf2,buf3,buf4,buf5;/*character buffers*/
        public int file,ifile,pileno,begfld,ret,form,i;
        /// <summary>
        /// These three static paths are overwritten with the working directory every time the
        /// constructor runs; Utils.DeleteTempFile deletes t1.cmd from the deleteT1 and
        /// temporaryfilepath folders.
        /// </summary>
        public static string temporaryfilepath;
        public static string deleteT1;
        public static string PathOfexe;
        /// <summary>
        /// Stays "defaults" until the ProjectName setter assigns a value.
        /// </summary>
        private string m_strProjectName = "defaults";
        public System.Windows.Forms.Panel objforpanelpaint;
        public static DockPanel refDockPanel2;
        public static System.Windows.Forms.Panel refMainPanel;
        /// <summary>
        /// The plot flags and solved are reset to false by the constructor, so building a fresh
        /// instance clears them for all readers.
        /// </summary>
        public static bool PlotMoment;
        public static bool PlotShear;
        public static bool PlotMoment_DXF;
        public static bool PlotShear_DXF;
        public static bool WndHostLoaded;
        public static bool solved;
        public static bool checkedit;
        /// <summary>
        /// These three are set only here, at type load, and the constructor does not reset them.
        /// </summary>
        public static bool bmpFlag = false;
        public static bool LoadbmpFlag = false;
        public static bool m_bExecutingInEvalTimePeriodAndNotAuthorized = false;
       

        /// <summary>
        /// defaultfilePath ends up as the working directory plus "\Default.spa".
        /// </summary>
        public string defaultfilePath, ProgramName;
        public pile_data pile;
        /// <summary>
        /// Backing field for the single shared object; Instance and NewInstance create it on
        /// demand, and SetInstance replaces it.
        /// </summary>
        private static StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// Readonly reference to a fixed 22-entry table; the numbers stored in Com.units are
        /// indexes into it.
        /// </summary>
        private readonly Unit[] m_unit;
        private Data m_com;

        public int defaultUnits; 

        public Data Com
        {
            get{ return m_com; }
        }
        public Unit[] Unit
        {
            get { return m_unit; }
        }

        public string ProjectName
        {
            get { return m_strProjectName; }
            set { m_strProjectName = value; }
        }
        /// <summary>
        /// Builds the object on first read and returns that same object on later reads until
        /// SetInstance replaces it.
        /// </summary>
        public static StaticPileAnalysisDocuments Instance
        {
            get
            {
                if (m_StaticPileAnalysisDocuments == null)
                {
                    m_StaticPileAnalysisDocuments = new StaticPileAnalysisDocuments();
                }
                return m_StaticPileAnalysisDocuments;
            }
        }
        /// <summary>
        /// Assigning null makes the next Instance read build a new object, which also resets the
        /// static flags and paths in the constructor.
        /// </summary>
        public static StaticPileAnalysisDocuments SetInstance
        {
            set
            {
                m_StaticPileAnalysisDocuments = value;
            }
        }

        /// <summary>
        /// Has the same body as Instance: it returns the existing object when there is one and
        /// builds a new one only when the field is null.
        /// </summary>
        public static StaticPileAnalysisDocuments NewInstance
        {
            get
            {
                if (m_StaticPileAnalysisDocuments == null)
                {
                    m_StaticPileAnalysisDocuments = new StaticPileAnalysisDocuments();
                }
                return m_StaticPileAnalysisDocuments;
            }
        }
       #region Data Calculators

        /// <summary>
        /// Each ConvN property returns the factor of the unit chosen for slot N. Example: after
        /// default_Metric_Units, units[0] is 4, so Conv0 returns 39.37007874015748 from the Meters
        /// entry, and 2 m times that factor gives 78.74 in.
        /// </summary>
        public double Conv0 
        {
            get { return m_unit[m_com.units[0]].conv; }
        }
        public double Conv1 
        {
            get { return m_unit[m_com.units[1]].conv; }
        }
        public double Conv2 
        {
            get { return m_unit[m_com.units[2]].conv; }
        }
        public double Conv3
        {
            get { return m_unit[m_com.units[3]].conv; }
        }
        public double Conv4
        {
            get { return m_unit[m_com.units[4]].conv; }
        }
        public double Conv5
        {
            get { return m_unit[m_com.units[5]].conv; }
        }
        public double Conv6
        {
            get { return m_unit[m_com.units[6]].conv; }
        }
        public double Conv7
        {
            get { return m_unit[m_com.units[7]].conv; }
        }
        public double Conv8
        {
            get { return m_unit[m_com.units[8]].conv; }
        }
        public double Conv9
        {
            get { return m_unit[m_com.units[9]].conv; }
        }
        public double Conv10
        {
            get { return m_unit[m_com.units[10]].conv; }
        }
        public double Conv11
        {
            get { return m_unit[m_com.units[11]].conv; }
        }
        public double Conv12
        {
            get { return m_unit[m_com.units[12]].conv; }
        }
        public double Conv13
        {
            get { return m_unit[m_com.units[13]].conv; }
        }
        public double Conv14
        {
            get { return m_unit[m_com.units[14]].conv; }
        }
        public double Conv15
        {
            get { return m_unit[m_com.units[15]].conv; }
        }
        public double Conv16
        {
            get { return m_unit[m_com.units[16]].conv; }
        }
        public double Conv17
        {
            get { return m_unit[m_com.units[17]].conv; }
        }
        public double Conv18
        {
            get { return m_unit[m_com.units[18]].conv; }
        }
        public double Conv19
        {
            get { return m_unit[m_com.units[19]].conv; }
        }
        /// <summary>
        /// Neither default routine writes slots 18 to 20, so Conv18 to Conv20 and ABBR18 to ABBR20
        /// read whatever values Data starts with.
        /// </summary>
        public double Conv20
        {
            get { return m_unit[m_com.units[20]].conv; }
        }
          
        /// <summary>
        /// Each ABBRN property uses the same slot lookup as ConvN but returns the abbreviation.
        /// Example: after default_US_Units, units[0] is 1, so ABBR0 returns "Ft".
        /// </summary>
        public string ABBR0
        {
            get
            {
                return m_unit[m_com.units[0]].arr;
            }
        }
        public string ABBR1
        {
            get
            {
                return m_unit[m_com.units[1]].arr;
            }
        }
        public string ABBR2
        {
            get
            {
                return m_unit[m_com.units[2]].arr;
            }
        }
        public string ABBR3
        {
            get
            {
                return m_unit[m_com.units[3]].arr;
            }
        }
        public string ABBR4
        {
            get
            {
                return m_unit[m_com.units[4]].arr;
            }
        }
        public string ABBR5
        {
            get
            {
                return m_unit[m_com.units[5]].arr;
            }
        }
        public string ABBR6
        {
            get
            {
                return m_unit[m_com.units[6]].arr;
            }
        }
        public string ABBR7
        {
            get
            {
                return m_unit[m_com.units[7]].arr;
            }
        }
        public string ABBR8
        {
            get
            {
                return m_unit[m_com.units[8]].arr;
            }
        }
        public string ABBR9
        {
            get
            {
                return m_unit[m_com.units[9]].arr;
            }
        }
        public string ABBR10
        {
            get
            {
                return m_unit[m_com.units[10]].arr;
            }
        }
        public string ABBR11
        {
            get
            {
                return m_unit[m_com.units[11]].arr;
            }
        }
        public string ABBR12
        {
            get
            {
                return m_unit[m_com.units[12]].arr;
            }
        }
        public string ABBR13
        {
            get
            {
                return m_unit[m_com.units[13]].arr;
            }
        }
        public string ABBR14
        {
            get
            {
                return m_unit[m_com.units[14]].arr;
            }
        }
        public string ABBR15
        {
            get
            {
                return m_unit[m_com.units[15]].arr;
            }
        }
        public string ABBR16
        {
            get
            {
                return m_unit[m_com.units[16]].arr;
            }
        }
        public string ABBR17
        {
            get
            {
                return m_unit[m_com.units[17]].arr;
            }
        }
        public string ABBR18
        {
            get
            {
                return m_unit[m_com.units[18]].arr;
            }
        }
        public string ABBR19
        {
            get
            {
                return m_unit[m_com.units[19]].arr;
            }
        }
        public string ABBR20
        {
            get
            {
                return m_unit[m_com.units[20]].arr;
            }
        }

        #endregion

        /// <summary>
        /// Example choices: slot 0 is 1 (Feet), slot 2 is 6 (Kips), slot 3 is 14 (Fahrenheit), slot
        /// 5 is 0 (Inches), and slot 17 is 18 (mph). Writing through the static field changes the
        /// shared instance even when this method is called on another object, and it throws
        /// NullReferenceException if no instance exists yet.
        /// </summary>
        public void default_US_Units()
        {
            m_StaticPileAnalysisDocuments.Com.units[0] =  1;
            m_StaticPileAnalysisDocuments.Com.units[1] = 13;
            m_StaticPileAnalysisDocuments.Com.units[2] =  6;
            m_StaticPileAnalysisDocuments.Com.units[3] = 14;
            m_StaticPileAnalysisDocuments.Com.units[4] =  6;
            m_StaticPileAnalysisDocuments.Com.units[5] =  0;
            m_StaticPileAnalysisDocuments.Com.units[6] =  5;
            m_StaticPileAnalysisDocuments.Com.units[7] =  1;
            m_StaticPileAnalysisDocuments.Com.units[8] =  5;
            m_StaticPileAnalysisDocuments.Com.units[9] =  1;
            m_StaticPileAnalysisDocuments.Com.units[10] = 0;
            m_StaticPileAnalysisDocuments.Com.units[11] = 0;
            m_StaticPileAnalysisDocuments.Com.units[12] =13;
            m_StaticPileAnalysisDocuments.Com.units[13] = 6;
            m_StaticPileAnalysisDocuments.Com.units[14] = 1;
            m_StaticPileAnalysisDocuments.Com.units[15] = 6;
            m_StaticPileAnalysisDocuments.Com.units[16] = 0;  
            m_StaticPileAnalysisDocuments.Com.units[17] = 18;
          
        }

        /// <summary>
        /// Matches default_US_Units slot for slot with metric entries: slot 0 is 4 (Meters), slot 2
        /// is 10 (kN), slot 3 is 15 (Celsius), slot 6 is 9 (Newtons), and slot 17 is 19 (kph).
        /// Slots 1 and 12 stay at 13 in both routines.
        /// </summary>
        public void default_Metric_Units()
        {
            m_StaticPileAnalysisDocuments.Com.units[0] = 4;
            m_StaticPileAnalysisDocuments.Com.units[1] = 13;
            m_StaticPileAnalysisDocuments.Com.units[2] = 10;
            m_StaticPileAnalysisDocuments.Com.units[3] = 15;
            m_StaticPileAnalysisDocuments.Com.units[4] = 10;
            m_StaticPileAnalysisDocuments.Com.units[5] =  4;
            m_StaticPileAnalysisDocuments.Com.units[6] =  9;
            m_StaticPileAnalysisDocuments.Com.units[7] =  4;
            m_StaticPileAnalysisDocuments.Com.units[8] = 10;
            m_StaticPileAnalysisDocuments.Com.units[9] =  4;
            m_StaticPileAnalysisDocuments.Com.units[10]= 3;
            m_StaticPileAnalysisDocuments.Com.units[11]= 3;
            m_StaticPileAnalysisDocuments.Com.units[12]=13;
            m_StaticPileAnalysisDocuments.Com.units[13]=10;
            m_StaticPileAnalysisDocuments.Com.units[14]= 4;
            m_StaticPileAnalysisDocuments.Com.units[15]=10;
            m_StaticPileAnalysisDocuments.Com.units[16]= 4;             
            m_StaticPileAnalysisDocuments.Com.units[17]=19;
         
        }     


        /// <summary>
        /// Private, so objects are created only through the Instance and NewInstance getters.
        /// </summary>
        private StaticPileAnalysisDocuments()
        {
            pile = new pile_data();
            // Lengths are inches per unit and forces are pounds per unit; for example Feet is 12.0
            // and Kips is 1000.0. Entries 16 and 17 repeat the Pounds and Kilograms factors under
            // separate indexes, and Miles per Hour is 63360.0, the number of inches in a mile.
            m_unit = new Unit[22]{ new Unit("Inches", "In", 1.0), //lengths relative to inches
				                    new Unit("Feet", "Ft", 12.0),
				                    new Unit("Millimeters", "mm", 0.03937007874015748),
				                    new Unit("Centimeters", "cm", 0.39370078740157477),
				                    new Unit("Meters", "m", 39.37007874015748),
				                    new Unit("Pounds", "Lb", 1.0), //forces relative to pounds
				                    new Unit("Kips", "K", 1000.0),
				                    new Unit("Tons", "T", 2000.0),
				                    new Unit("Kilograms", "kgf", 2.204622),
				                    new Unit("Newtons", "N", 0.224809),
				                    new Unit("Kilonewtons", "kN", 224.809),
				                    new Unit("Metric Tons", "MT", 2204.622), 
                                    new Unit("Radians", "Rad", 1.0),
                                    new Unit("Degress", "Deg", 0.01745329252),
				                    new Unit("Fahrenheit", "F", 1.0),
				                    new Unit("Celsius", "C", 0.5555555555555556),
                                    new Unit("Pounds", "Lb", 1.0),
                                    new Unit("Kilograms", "kgf", 2.204622),
                                    new Unit("Miles per Hour", "mph", 63360.0), 
				                    new Unit("Kilometers per Hour", "kph", 39370.07874015748), 
                                    new Unit("Yards", "Yds", 36.0),
                                    new Unit("MegaNewtons", "MN", 224809.0)
			                    };
            // Created after the table; what Com.units holds before a default routine runs depends
            // on Data's constructor.
            m_com = new Data();
            
           
            // Each path takes the process's current directory at construction time, which can
            // differ from the executable's folder.
            defaultfilePath = System.IO.Directory.GetCurrentDirectory();
            PathOfexe = System.IO.Directory.GetCurrentDirectory();
            deleteT1 = System.IO.Directory.GetCurrentDirectory();
            temporaryfilepath = System.IO.Directory.GetCurrentDirectory();
            // Example: a working directory of C:\work gives C:\work\Default.spa.
            defaultfilePath += @"\";
            defaultfilePath += "Default.spa";
            // Resets the shared static state, so every object built here starts unsolved and with
            // no plot requests.
            PlotMoment = false;
            PlotShear = false;
            solved = false;
            PlotMoment_DXF = false;
            PlotShear_DXF = false;
            WndHostLoaded = false; 
        }     
    }      
}
