/*
 * Holds the fixed text that an input file uses for its section headers and for the keys of its key
 * = value lines. The four Get methods each map an enum member to one label through a switch,
 * returning an empty string for any other value, and the string arrays list the same labels in
 * order. InputDataReader compares file text against these labels ignoring case, and it indexes its
 * units array by position in strInputUnits, so the wording and order here decide what an input
 * file must contain.
 */
namespace SPA
{
    /// <summary>
    /// Static Class
    /// </summary>
    public static class InputDataHeader
    {
        /// <summary>
        /// Section header lines as they appear in a file, with the group name wrapped in five
        /// asterisks on each side. The reader turns each '*' into a space and trims the line, so
        /// "*****SOIL DATA*****" becomes "SOIL DATA", which then equals
        /// GetHeader(InputDataGroup.SOILDATA).
        /// </summary>
        public static string[] strInputHeaders =
        {
            "*****UNITS*****",
            "*****SOIL DATA*****",
            "*****JOB INFORMATION*****",
            "*****PILE DATA*****"
        };

        /// <summary>
        /// Unit keys of the UNITS section. The position of each entry is the slot written in the
        /// units array, so "Length Units" sets units[0] and "Velocity Length Units" sets units[17].
        /// Inserting or reordering entries changes which slot a key fills.
        /// </summary>
        public static string[] strInputUnits =
        {
            "Length Units",
            "Rotation Units",
            "Force Units",
            "Temperature Units",
            "Modulus Force Units",
            "Modulus Length Units",
            "Mass Force Units",
            "Mass Length Units",
            "Weight Density Force Units",
            "Weight Density Length Units",
            "Propertiese Length Units",
            "Displacement Length Units",
            "Displacement Rotation Units",
            "End Forces Force Units",
            "End Forces Length Units",
            "Stresses Force Units",
            "Stresses Length Units",
            "Velocity Length Units"
        };

        /// <summary>
        /// Soil data keys, in the same text as the labels GetSoilData returns. SHEAR and SLIP are
        /// keys the reader accepts on several lines, each filling the next array slot.
        /// </summary>
        public static string[] strInputSoilData =
        {
            "Horizental Soil Data As",
            "Horizental Soil Data Bs",
            "Exponent",
            "Plastic Limit",
            "Pile Point",
            "SHEAR",
            "SLIP"
        };

        /// <summary>
        /// Job information keys, matching the text GetJobInformationData returns for each
        /// JobInformationENUM member.
        /// </summary>
        public static string[] strInputJobInformation =
        {
            "Job ID",
            "Pile ID",
            "Job Discription",
            "Designed By"
        };
        /// <summary>
        /// Pile data keys, in the same text as GetPILEDATAData returns. "Fixed At Top?" and "Fixed
        /// At Bottom?" include the question mark, so a key in a file must include it too.
        /// </summary>
        public static string[] strInputPILEDATA =
        {
            "Pile No",
            "Analysis Type",
            "Fixed At Top?",
            "Pile Length",
            "Pile Width",
            "Peremeter",
            "Pile Area",
            "Area Point",
            "Tip Distance",
            "Fixed At Bottom?",
            "Modulus E",
            "Inertia I",
            "Horizontal Steps",
            "Max Horizontal",
            "Vertical Load",
            "Moment At top",
            "Vertical Steps",
            "Max Vertical",
            "Horizontal Load"
        };

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns></returns>
        public static string GetHeader(InputDataGroup group)
        {
            // Gives the bare group name without asterisks, which is the text IdentifyHeader
            // compares a cleaned header line against. NONE and any other value fall through to the
            // empty string.
            switch (group)
            {
                case InputDataGroup.UNITS:
                    return "UNITS";
                case InputDataGroup.SOILDATA:
                    return "SOIL DATA";
                case InputDataGroup.JOBINFORMATION:
                    return "JOB INFORMATION";
                case InputDataGroup.PILEDATA:
                    return "PILE DATA";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gets the soil data.
        /// </summary>
        /// <param name="soildata">The soildata.</param>
        /// <returns></returns>
        public static string GetSoilData(PileSoilData soildata)
        {
            // Each label here is the text a key in the SOIL DATA section must equal, ignoring
            // case, for InputPileSoilDataReader to accept the line.
            switch (soildata)
            {
                case PileSoilData.As:
                    return "Horizental Soil Data As";
                case PileSoilData.Bs:
                    return "Horizental Soil Data Bs";
                case PileSoilData.EXPONENT:
                    return "Exponent";
                case PileSoilData.PLASTICLIMIT:
                    return "Plastic Limit";
                case PileSoilData.PILEPOINT:
                    return "Pile Point";
                case PileSoilData.SHEAR:
                    return "SHEAR";
                case PileSoilData.SLIP:
                    return "SLIP";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gets the job information data.
        /// </summary>
        /// <param name="jobinformationdata">The jobinformationdata.</param>
        /// <returns></returns>
        public static string GetJobInformationData(JobInformationENUM jobinformationdata)
        {
            // The labels returned here are the keys that InputJobInformationDataReader accepts in
            // the JOB INFORMATION section. Any other member yields an empty string.
            switch (jobinformationdata)
            {
                case JobInformationENUM.JobID:
                    return "Job ID";
                case JobInformationENUM.PileID:
                    return "Pile ID";
                case JobInformationENUM.JobDiscription:
                    return "Job Discription";
                case JobInformationENUM.DesignedBy:
                    return "Designed By";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gets the pile data.
        /// </summary>
        /// <param name="piledata">The piledata.</param>
        /// <returns></returns>
        public static string GetPILEDATAData(PILEDATA piledata)
        {
            // Maps each PILEDATA member to the key text that InputPILEDATADataReader accepts. A
            // member only gets a label through a case in this switch; a member without a case gets
            // the empty string.
            switch (piledata)
            {
                case PILEDATA.PILENO:
                    return "Pile No";
                case PILEDATA.ANLYSISTYPE:
                    return "Analysis Type";
                case PILEDATA.FIXEDATTOP:
                    return "Fixed At Top?";
                case PILEDATA.PILELENGTH:
                    return "Pile Length";
                case PILEDATA.PILEWIDTH:
                    return "Pile Width";
                case PILEDATA.PILEPEREMETER:
                    return "Peremeter";
                case PILEDATA.PILEARE:
                    return "Pile Area";
                case PILEDATA.AREAPOINT:
                    return "Area Point";
                case PILEDATA.TIPDISTANCE:
                    return "Tip Distance";
                case PILEDATA.FIXEDATBOTTOM:
                    return "Fixed At Bottom?";
                case PILEDATA.MODULUCE:
                    return "Modulus E";
                case PILEDATA.INERTIAI:
                    return "Inertia I";
                case PILEDATA.HORIZONTALSTEPS:
                    return "Horizontal Steps";
                case PILEDATA.MAXHORIZONTAL:
                    return "Max Horizontal";
                case PILEDATA.VERTICALLOAD:
                    return "Vertical Load";
                case PILEDATA.MOMENTATTOP:
                    return "Moment At top";
                case PILEDATA.VERTICALSTEPS:
                    return "Vertical Steps";
                case PILEDATA.MAXVERTICAL:
                    return "Max Vertical";
                case PILEDATA.HORIZENTALLOAD:
                    return "Horizontal Load";
                default:
                    return "";
            }
        }
    }
}
