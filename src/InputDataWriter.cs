/*
 * Writes the pile model held in the shared StaticPileAnalysisDocuments instance to a text file as
 * sections of "label = value" lines. WriteInputData is the only public entry point. It writes the
 * units, soil data, job information and pile data sections in that order, and each section starts
 * with a starred header line. All output goes through the StreamWriter built in the constructor.
 * That writer is closed once, after the last section, so a second call would write to a closed
 * stream.
 */
using System;
using System.IO;
using System.Windows;


namespace SPA
{
    public class InputDataWriter : InputData<StreamWriter>
    {
        private Error m_Error;
        private StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;

        /// <summary>
        /// The base constructor runs first and opens m_FileHandle for the given name. Only after
        /// that can the StreamWriter wrap it, and every later write goes through that writer.
        /// </summary>
        public InputDataWriter(string fileName)
            : base(fileName)
        {
            m_readerWriter = new StreamWriter(m_FileHandle);
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
        }

        /// <summary>
        /// Returns true if any section writer reports true. Each writer here returns true
        /// unconditionally, so as written the result is true whenever no exception escapes.
        /// </summary>
        public bool WriteInputData()
        {
            bool status = false;
            // The four calls run in sequence. Their order is the order of the sections in the
            // file.
            if (InputUnitWriter(ref m_Error)) status = true;
            if (InputSoilDataWriter(ref m_Error)) status = true;
            if (InputJobInformationDataWriter(ref m_Error)) status = true;
            if (InputPILEDATADataWriter(ref m_Error)) status = true;
            close();
            return status;
           
        }

        /// <summary>
        /// Pairs each unit code with the label at the same position in
        /// InputDataHeader.strInputUnits. The counter i always equals accessCount, so both arrays
        /// are read at the same index.
        /// </summary>
        bool InputUnitWriter(ref Error error)
        {
            short[] units = m_StaticPileAnalysisDocuments.Com.units;
            int i = 0;
            WriteHeader(InputDataGroup.UNITS);
            int accessCount = 0;
            
            for (; accessCount < units.Length; accessCount++)
            {
                // Caps output at indices 0 to 17, so at most 18 unit lines are written even if the
                // units array is longer.
                if (accessCount > 17) break;
                WriteValue(InputDataHeader.strInputUnits[i], GetUnitAbbreviation(m_StaticPileAnalysisDocuments.Com.units[accessCount]));
                i++;
            }
            
            return true;
        }
        bool InputJobInformationDataWriter(ref Error error)
        {
            StaticPileAnalysisDocuments staticpiles=StaticPileAnalysisDocuments.Instance;
            WriteHeader(InputDataGroup.JOBINFORMATION);
            // Job fields are written with their default string conversion, so a null field
            // produces an empty value after " = ".
            WriteJobInformationData(JobInformationENUM.JobID, staticpiles.pile.jobID);
            WriteJobInformationData(JobInformationENUM.PileID, staticpiles.pile.pileID);
            WriteJobInformationData(JobInformationENUM.JobDiscription, staticpiles.pile.jobdiscription);
            WriteJobInformationData(JobInformationENUM.DesignedBy, staticpiles.pile.designedBy);
            return true;
        }
        /// <summary>
        /// Values are written as stored on the pile, which PileData keeps in internal units after
        /// multiplying by the conversion factors. For example, a width typed as 30 with Conv10 =
        /// 2.54 is written as 76.2.
        /// </summary>
        bool InputPILEDATADataWriter(ref Error error)
        {
            StaticPileAnalysisDocuments staticpiles = StaticPileAnalysisDocuments.Instance;
            WriteHeader(InputDataGroup.PILEDATA);
            WritePILEDATAData(PILEDATA.PILENO, staticpiles.pile.pileno);
            // The combo index is zero-based but the file stores the type one-based: Lateral is 1 and
            // Axial is 2.
            WritePILEDATAData(PILEDATA.ANLYSISTYPE, staticpiles.pile.analysis_type + 1);
            WritePILEDATAData(PILEDATA.FIXEDATTOP, staticpiles.pile.fixed_top);
            // DisplayFormatDoubleValue returns a string, so the file holds the display-formatted
            // text and not the raw double.
            WritePILEDATAData(PILEDATA.PILELENGTH,Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_length));
            WritePILEDATAData(PILEDATA.PILEWIDTH, Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_width));
            WritePILEDATAData(PILEDATA.PILEPEREMETER, Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_perimeter));
            WritePILEDATAData(PILEDATA.PILEARE, Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_area));
            WritePILEDATAData(PILEDATA.AREAPOINT, Validations.DisplayFormatDoubleValue(staticpiles.pile.area_point));
            WritePILEDATAData(PILEDATA.TIPDISTANCE, Validations.DisplayFormatDoubleValue(staticpiles.pile.tip_distance));
            WritePILEDATAData(PILEDATA.FIXEDATBOTTOM, staticpiles.pile.fixed_bot);
            WritePILEDATAData(PILEDATA.MODULUCE, Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_emod));
            WritePILEDATAData(PILEDATA.INERTIAI, Validations.DisplayFormatDoubleValue(staticpiles.pile.pile_ix));
            WritePILEDATAData(PILEDATA.HORIZONTALSTEPS, staticpiles.pile.horz_steps);
            WritePILEDATAData(PILEDATA.MAXHORIZONTAL, Validations.DisplayFormatDoubleValue(staticpiles.pile.max_horizontal));
            WritePILEDATAData(PILEDATA.VERTICALLOAD, Validations.DisplayFormatDoubleValue(staticpiles.pile.vert_load));
            WritePILEDATAData(PILEDATA.MOMENTATTOP, Validations.DisplayFormatDoubleValue(staticpiles.pile.moment_at_top));
            WritePILEDATAData(PILEDATA.VERTICALSTEPS, staticpiles.pile.vert_steps);
            WritePILEDATAData(PILEDATA.MAXVERTICAL, Validations.DisplayFormatDoubleValue(staticpiles.pile.max_vertical));
            WritePILEDATAData(PILEDATA.HORIZENTALLOAD, Validations.DisplayFormatDoubleValue(staticpiles.pile.horz_load));
            return true;
        }
        /// <summary>
        /// Maps a stored unit code to its abbreviation. Codes 5 and 16 both give "Lb", and 8 and 17
        /// both give "kgf", so the abbreviation alone does not identify the code. Any code outside
        /// 0 to 21 gives an empty string.
        /// </summary>
        string GetUnitAbbreviation(short value)
        {
            switch (value)
            {
                case 0:
                    return "In";

                case 1:
                    return "Ft";

                case 2:
                    return "mm";

                case 3:
                    return "cm";

                case 4:
                    return "m";

                case 5:
                    return "Lb";

                case 6:
                    return "K";

                case 7:
                    return "T";

                case 8:
                    return "kgf";

                case 9:
                    return "N";

                case 10:
                    return "kN";

                case 11:
                    return "MT";

                case 12:
                    return "Rad";

                case 13:
                    return "Deg";

                case 14:
                    return "F";

                case 15:
                    return "C";

                case 16:
                    return "Lb";

                case 17:
                    return "kgf";

                case 18:
                    return "mph";

                case 19:
                    return "kph";

                case 20:
                    return "Yds";

                case 21:
                    return "MN";

                default:
                    return "";

            }
        }
        /// <summary>
        /// Produces a line such as "*****" + header + "*****", using the text InputDataHeader
        /// returns for the group.
        /// </summary>
        void WriteHeader(InputDataGroup group)
        {
            m_readerWriter.WriteLine("*****" + InputDataHeader.GetHeader(group) + "*****");
        }
        /// <summary>
        /// The StreamWriter is closed before the base close, so its buffered text is flushed while
        /// the underlying handle is still open.
        /// </summary>
        public override void close()
        {
            m_readerWriter.Close();
            base.close();
        }
        protected override void Dispose(bool disposing)
        {
            // m_readerWriter is nulled after disposal, so any write after Dispose fails with a
            // null reference instead of touching a disposed writer.
            m_readerWriter.Dispose();
            m_readerWriter = null;
            base.Dispose(disposing);
        }
        /// <summary>
        /// Writes the scalar soil parameters first, then 10 shear lines and 10 slip lines. Their
        /// position is the only thing that distinguishes repeated entries.
        /// </summary>
        bool InputSoilDataWriter(ref Error error)
        {
            StaticPileAnalysisDocuments staticpiles=StaticPileAnalysisDocuments.Instance;
            WriteHeader(InputDataGroup.SOILDATA);
            WriteSoilData(PileSoilData.As, Validations.DisplayFormatDoubleValue(staticpiles.pile.As));
            WriteSoilData(PileSoilData.Bs, Validations.DisplayFormatDoubleValue(staticpiles.pile.Bs));
            WriteSoilData(PileSoilData.EXPONENT, Validations.DisplayFormatDoubleValue(staticpiles.pile.Expo));
            WriteSoilData(PileSoilData.PLASTICLIMIT, Validations.DisplayFormatDoubleValue(staticpiles.pile.xmax));
            WriteSoilData(PileSoilData.PILEPOINT,staticpiles.pile.point_submod);
            
            // The count of 10 is fixed, so shear_transfer and slip must each hold at least 10
            // elements or indexing throws.
            for (int i = 0; i < 10; i++)
            {
                WriteSoilData(PileSoilData.SHEAR, Validations.DisplayFormatDoubleValue(staticpiles.pile.shear_transfer[i]));
            }

            for (int i = 0; i < 10; i++)
            {
                WriteSoilData(PileSoilData.SLIP,Validations.DisplayFormatDoubleValue(staticpiles.pile.slip[i]));
            }
            return true;
        }
        /// <summary>
        /// String concatenation calls the value's ToString, so any type can be passed. This format
        /// matches the section-specific writers below, which differ only in how they look up the
        /// label.
        /// </summary>
        void WriteValue<Type>(string str,Type value)
        {
            m_readerWriter.WriteLine(str + " = " + value);
        }
        void WriteSoilData<Type>(PileSoilData soildata ,Type value)
        {
            string s = InputDataHeader.GetSoilData(soildata);
            m_readerWriter.WriteLine(s + " = " + value);
        }
        void WriteJobInformationData<Type>(JobInformationENUM jobinformationdata,Type value)
        {
            string s = InputDataHeader.GetJobInformationData(jobinformationdata);
            m_readerWriter.WriteLine(s + " = " + value);
        }
        void WritePILEDATAData<Type>(PILEDATA piledata,Type value)
        {
            string s = InputDataHeader.GetPILEDATAData(piledata);
            m_readerWriter.WriteLine( s + " = " +value);
        }
    }
}
