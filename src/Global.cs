/*
 * Defines shared integer constants and zero-based enums used across the SPA namespace. The
 * constants give numeric codes for axes, force and moment slots, status values, element types,
 * output targets and result flags, and the enums order input groups, job-information fields, pile
 * data and soil parameters.
 */
using System;


namespace SPA
{
    [Serializable]
    public static class GlobalData
    {
        public const int MAXPILES = 999;
        public const double PI = 3.141592653589793;
        public const double DTOL = 0.0001;
        /// <summary>
        /// X, Y and Z index axes 0 to 2, and PX to PZ reuse those indices. MX to MZ continue at 3
        /// to 5, so a six-slot array holds three force components followed by three moments.
        /// </summary>
        public const int X = 0;
        public const int Y = 1;
        public const int Z = 2;
        public const int PX = 0;
        public const int PY = 1;
        public const int PZ = 2;
        public const int MX = 3;
        public const int MY = 4;
        public const int MZ = 5;
        public const int INACTIVE = -1;
        public const int NDEFINED = 0;
        public const int ACTIVE = 1;
        public const int PRISBM = 1;
        public const int TRUSS = 3;
        public const int FUSE = 8;

        public const int OK = 1;
        public const int DISPLAY = 0;
        public const int PRINTER = 1;
        public const int ERR = -1;
        public const int YES = 1;      

    }
    public enum InputDataGroup
    {
        NONE = 0,
        UNITS,
        SOILDATA,
        JOBINFORMATION,
        PILEDATA      
    }
    public enum JobInformationENUM
    {
        JobID = 0,
        PileID,
        JobDiscription,
        DesignedBy
    }
    public enum OpenMode
    {
        Default,
        New,
        Open
    }
    /// <summary>
    /// Members count up from 0 in declaration order, so inserting or reordering a member shifts
    /// every later value.
    /// </summary>
    public enum PILEDATA
    {
        PILENO = 0,
        ANLYSISTYPE,
        FIXEDATTOP,
        PILELENGTH,
        PILEWIDTH,
        PILEPEREMETER,
        PILEARE,
        AREAPOINT,
        TIPDISTANCE,
        FIXEDATBOTTOM,
        MODULUCE,
        INERTIAI,
        HORIZONTALSTEPS,
        MAXHORIZONTAL,
        VERTICALLOAD,
        MOMENTATTOP,
        VERTICALSTEPS,
        MAXVERTICAL,
        HORIZENTALLOAD
    }
      public enum PileSoilData
    {
        As = 0,
        Bs,
        EXPONENT,
        PLASTICLIMIT,
        PILEPOINT,
        SHEAR,
        SLIP
    }
}
