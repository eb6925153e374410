/*
 * Parses a line-based input file into the pile analysis document and then publishes that document
 * as the shared instance. ReadInputData treats a line containing '*' as a section header, which
 * IdentifyHeader turns into the current group. A line containing '=' is split into key and value
 * and passed to the reader for that group. Each group reader matches the key against
 * InputDataHeader labels ignoring case, parses the value and writes one document field. A false
 * return makes ReadInputData throw.
 */
namespace SPA
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads data as Input through and Input file
    /// implements the InputData abstract class 
    /// </summary>
    internal class InputDataReader : InputData<StreamReader>
    {
        /// <summary>
        /// These counters are static, so they are shared by every reader instance. ReadInputData
        /// resets them at the end of every read, whether it succeeds or throws.
        /// </summary>
        public static int i = 0;
        public static int j = 0;
        public static int a = 0;
        public static int b = 0;
        public static int c = 0;
        /// <summary>
        /// K and L are the next free slots of shear_transfer and slip. Each accepted SHEAR or SLIP
        /// line advances one of them by one, up to ten.
        /// </summary>
        public static int K;
        public static int L;
        /// <summary>
        /// Filled by the group readers when a value fails to parse. ReadInputData passes it to them
        /// by ref.
        /// </summary>
        private Error m_Error;
        /// <summary>
        /// The document being filled. ReadInputData hands it to
        /// StaticPileAnalysisDocuments.SetInstance only after a read that does not throw.
        /// </summary>
        private StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        private int m_previousLoadID = 0;
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDataReader"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public InputDataReader(string filename)
            : base(filename)
        {
            // m_FileHandle is inherited and set by the base constructor, which runs before this
            // body. The StreamReader over it is the m_readerWriter that ReadInputData reads and
            // close() ends.
            m_readerWriter = new StreamReader(m_FileHandle);
            // NewInstance supplies the document object that the group readers write into.
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.NewInstance;
        }
        /// <summary>
        /// Method to Read Input Data 
        /// </summary>
        /// <returns>
        /// true if read is successful otherwise false
        /// </returns>
        public bool ReadInputData()
        {
            string buffer;
            // Becomes true once any key line is accepted, so an empty file, or one with headers
            // but no key lines, returns false.
            bool result = false;
            // Starts as NONE, so key = value lines before the first header match no case in the
            // switch below and are skipped.
            InputDataGroup group = InputDataGroup.NONE;
            try
            {
                // ReadLine returns null at the end of the stream, which ends the loop.
                while ((buffer = m_readerWriter.ReadLine()) != null)
                {
                    // The '*' test comes first, so any line containing an asterisk is handled as a
                    // header, even if it also contains '='.
                    if (buffer.Contains("*"))
                    {

                        // Replacing asterisks with spaces and trimming turns "*****PILE DATA*****"
                        // into "PILE DATA". The bool result of IdentifyHeader is not checked, and
                        // a header that matches no group name still sets group through the out
                        // parameter.
                        buffer = buffer.Replace('*', ' ');
                        this.IdentifyHeader(buffer.Trim(), out group);
                    }
                    else if (buffer.Contains("="))
                    {
                        // Splits on every '=', but only the first two parts are used: "k = v = w"
                        // keeps "v" and drops the rest. "Pile Length =" gives an empty value,
                        // which then fails to parse.
                        string[] buffer2 = buffer.Split('=');

                        // There is no case for NONE, so lines outside any recognised section are
                        // passed over without error.
                        switch (group)
                        {
                            case InputDataGroup.UNITS:
                                // A false return here, from an unknown key or from unit text
                                // getUnitValue does not know, aborts the whole read. The finally
                                // block below still runs.
                                if (InputUnitReader(buffer2[0].Trim(), buffer2[1].Trim(), ref m_Error))
                                {
                                    result = true;
                                }
                                else
                                {
                                    // The message names only the section, not the key or the value
                                    // that failed.
                                    throw new Exception("Unit Section not in correct format");
                                }
                                break;
                            case InputDataGroup.SOILDATA:
                                {
                                    // A soil value that fails to parse, an unknown soil key, or an
                                    // eleventh SHEAR or SLIP line all return false here.
                                    if (InputPileSoilDataReader(buffer2[0].Trim(), buffer2[1].Trim(), ref m_Error))
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        throw new Exception("Pile Soil Data Data is not in correct format");
                                    }
                                }
                                break;
                            case InputDataGroup.JOBINFORMATION:
                                {
                                    // Job values are stored as raw strings, so this call fails
                                    // only for a key that matches none of the four labels.
                                    if (InputJobInformationDataReader(buffer2[0].Trim(), buffer2[1].Trim(), ref m_Error))
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        throw new Exception("Job Information Data is not in correct format");
                                    }
                                }
                                break;
                            case InputDataGroup.PILEDATA:
                                {
                                    // A numeric pile value that fails Double.TryParse and an
                                    // unknown pile key both end the read with this exception.
                                    if (InputPILEDATADataReader(buffer2[0].Trim(), buffer2[1].Trim(), ref m_Error))
                                    {
                                        result = true;
                                    }
                                    else
                                    {
                                        throw new Exception("Pile Data is not in correct format");
                                    }
                                }
                                break;
                        }

                    }
                }
            }
            finally
            {
                // The stream is closed and the counters reset whether the read succeeds or fails.
                this.close();
                // Required Value to reset Pile Soil Data
                L = 0;
                K = 0;
                // i, j, a, b and c are static as well, so they are reset here to start the next
                // read from zero, whichever reader instance ran before.
                i = 0;
                j = 0;
                a = 0;
                b = 0;
                c = 0;
            }
            // Reached only when no exception escaped the loop. A failed read throws to the caller
            // and never reaches this publish step.
            StaticPileAnalysisDocuments.SetInstance = m_StaticPileAnalysisDocuments;

            // true means at least one key line was accepted and none failed.
            return result;
        }
        /// <summary>
        /// Identifies the header.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="group">The group.</param>
        /// <returns>true if match is found false otherwise group contains the result</returns>
        private bool IdentifyHeader(string buffer, out InputDataGroup group)
        {
            // Default for the out parameter: when no name matches, group is left as UNITS and
            // false is returned.
            group = InputDataGroup.UNITS;
            // The comparison ignores case, so a header reading "units" or "Units" selects the same
            // group.
            if (string.Compare(buffer, InputDataHeader.GetHeader(InputDataGroup.UNITS), true) == 0)
            {
                group = InputDataGroup.UNITS;
                return true;
            }
            if (string.Compare(buffer, InputDataHeader.GetHeader(InputDataGroup.SOILDATA), true) == 0)
            {
                group = InputDataGroup.SOILDATA;
                return true;
            }
            if (string.Compare(buffer, InputDataHeader.GetHeader(InputDataGroup.JOBINFORMATION), true) == 0)
            {
                group = InputDataGroup.JOBINFORMATION;
                return true;
            }
            if (string.Compare(buffer, InputDataHeader.GetHeader(InputDataGroup.PILEDATA), true) == 0)
            {
                group = InputDataGroup.PILEDATA;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inputs the unit reader.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        private bool InputUnitReader(string type, string value, ref Error error)
        {
            // Each block compares the key with one entry of strInputUnits ignoring case and writes
            // the matching slot of units. The unit text itself is matched case-sensitively by
            // getUnitValue. For example, "length units = Ft" stores 1 in units[0], while "Length
            // Units = ft" gets -9 and returns false.
            if (string.Compare(type, InputDataHeader.strInputUnits[0], true) == 0)
            {
                // getUnitValue is evaluated twice, once for the -9 check and once for the stored
                // value. Both calls receive the same text and return the same code.
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[0] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[1], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[1] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[2], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[2] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[3], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[3] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[4], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[4] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[5], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[5] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[6], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[6] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[7], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[7] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[8], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[8] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[9], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[9] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[10], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[10] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[11], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[11] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[12], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[12] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[13], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[13] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[14], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[14] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[15], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[15] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[16], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[16] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            if (string.Compare(type, InputDataHeader.strInputUnits[17], true) == 0)
            {
                if (getUnitValue(value) != -9)
                {
                    m_StaticPileAnalysisDocuments.Com.units[17] = getUnitValue(value);
                    return true;
                }
                return false;
            }
            // A key that matches none of the eighteen unit labels returns false, which makes
            // ReadInputData throw.
            return false;
        }

        /// <summary>
        /// Inputs the pile soil data reader.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="Value">The value.</param>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        private bool InputPileSoilDataReader(string type, string Value, ref Error error)
        {
            // Numeric soil values are parsed with Double.TryParse, which follows the number format
            // of the current culture.
            double dblvalue = 0.0;

            // As, Bs, Exponent, Plastic Limit and Pile Point each hold a single value, so a
            // repeated key overwrites the earlier one.
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.As), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.As = dblvalue;
                    return true;
                }
                // On a parse failure the error argument is replaced with a new Error for the
                // SOILDATA group before false is returned.
                error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.Bs), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.Bs = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.EXPONENT), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.Expo = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.PLASTICLIMIT), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.xmax = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.PILEPOINT), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.point_submod = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.SHEAR), true) == 0)
            {
                // SHEAR may appear on up to ten lines. Each one fills shear_transfer[K] and
                // advances K, so the third SHEAR line writes index 2. Once K is 10 the loop body
                // is skipped, the SLIP test below fails for a SHEAR key, and the method returns
                // false.
                while (K < 10)
                {
                    if (Double.TryParse(Value, out dblvalue))
                    {
                        m_StaticPileAnalysisDocuments.pile.shear_transfer[K] = dblvalue;
                        K = K + 1;
                        return true;
                    }
                    error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                    return false;
                }
            }
            if (string.Compare(type, InputDataHeader.GetSoilData(PileSoilData.SLIP), true) == 0)
            {
                // SLIP works the same way with L and slip. Because K and L are static, the reset
                // in ReadInputData's finally block lets a later read start again at index 0.
                while (L < 10)
                {
                    if (Double.TryParse(Value, out dblvalue))
                    {
                        m_StaticPileAnalysisDocuments.pile.slip[L] = dblvalue;
                        L = L + 1;
                        return true;
                    }
                    error = new Error(InputDataGroup.SOILDATA, "No of Piles");
                    return false;
                }

            }

            // An unknown soil key returns false without setting error.
            return false;
        }

        /// <summary>
        /// Inputs the job information data reader.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="Value">The value.</param>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        private bool InputJobInformationDataReader(string type, string Value, ref Error error)
        {
            // Job information values are stored as the trimmed text after '=' with no parsing, so
            // any value is accepted, including an empty one.
            if (string.Compare(type, InputDataHeader.GetJobInformationData(JobInformationENUM.JobID), true) == 0)
            {
                m_StaticPileAnalysisDocuments.pile.jobID = Value;
                return true;
            }
            if (string.Compare(type, InputDataHeader.GetJobInformationData(JobInformationENUM.PileID), true) == 0)
            {
                m_StaticPileAnalysisDocuments.pile.pileID = Value;
                return true;
            }
            if (string.Compare(type, InputDataHeader.GetJobInformationData(JobInformationENUM.JobDiscription), true) == 0)
            {
                m_StaticPileAnalysisDocuments.pile.jobdiscription = Value;
                return true;
            }
            if (string.Compare(type, InputDataHeader.GetJobInformationData(JobInformationENUM.DesignedBy), true) == 0)
            {
                m_StaticPileAnalysisDocuments.pile.designedBy = Value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets the unit value.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns></returns>

        private short getUnitValue(string str)
        {

            // Matching is exact and case-sensitive: "Lb" gives 5 and "lb" gives 16, while "M" or
            // "ft" fall to the default.
            switch (str)
            {
                case "In":
                    return 0;
                case "Ft":
                    return 1;
                case "mm":
                    return 2;
                case "cm":
                    return 3;
                case "m":
                    return 4;
                case "Lb":
                    return 5;
                case "K":
                    return 6;
                case "T":
                    return 7;
                case "kgf":
                    return 8;
                case "N":
                    return 9;
                case "kN":
                    return 10;
                case "MT":
                    return 11;
                case "Rad":
                    return 12;
                case "Deg":
                    return 13;
                case "F":
                    return 14;
                case "C":
                    return 15;
                case "lb":
                    return 16;
                case "mph":
                    return 18;
                case "kph":
                    return 19;
                case "Yds":
                    return 20;
                case "MN":
                    return 21;
                
                default:
                    // -9 is the sentinel InputUnitReader checks for, and it differs from every
                    // code returned above.
                    return -9;
            }
        }
        /// <summary>
        /// Inputs the pile data reader.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="Value">The value.</param>
        /// <param name="error">The error.</param>
        /// <returns></returns>
        private bool InputPILEDATADataReader(string type, string Value, ref Error error)
        {
            double dblvalue = 0.0;

            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.PILENO), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    // Convert.ToInt32 rounds the parsed double to the nearest integer, with halves
                    // going to the even neighbour, so "2.5" stores 2 and "3.5" stores 4. A value
                    // outside the int range throws OverflowException, which ends the read.
                    m_StaticPileAnalysisDocuments.pile.pileno = Convert.ToInt32(dblvalue);
                    return true;
                }
                // On a parse failure the error argument is replaced with a new Error for the
                // PILEDATA group before false is returned.
                error = new Error(InputDataGroup.PILEDATA, "No of Piles");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.ANLYSISTYPE), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    // The file value is shifted down by one, so "1" stores analysis_type 0 and "2"
                    // stores 1.
                    m_StaticPileAnalysisDocuments.pile.analysis_type = Convert.ToInt32(dblvalue) - 1;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.FIXEDATTOP), true) == 0)
            {
                // Fixed At Top is kept as the raw text with no check, unlike the numeric keys.
                m_StaticPileAnalysisDocuments.pile.fixed_top = Value;
                return true;
            }
            // Numeric pile fields are stored as the parsed double: "Pile Length = 12.5" stores
            // 12.5, while "Pile Length = abc" fails TryParse and returns false.
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.PILELENGTH), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_length = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.PILEWIDTH), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_width = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.PILEPEREMETER), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_perimeter = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.PILEARE), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_area = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.AREAPOINT), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.area_point = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.TIPDISTANCE), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.tip_distance = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.FIXEDATBOTTOM), true) == 0)
            {
                // Fixed At Bottom is likewise stored as the raw text, so any value is accepted.
                m_StaticPileAnalysisDocuments.pile.fixed_bot = Value;
                return true;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.MODULUCE), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_emod = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.INERTIAI), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.pile_ix = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.HORIZONTALSTEPS), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    // The step count is rounded to an int the same way as Pile No, so "10.5"
                    // stores 10.
                    m_StaticPileAnalysisDocuments.pile.horz_steps = Convert.ToInt32(dblvalue);
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.MAXHORIZONTAL), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.max_horizontal = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.VERTICALLOAD), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.vert_load = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.MOMENTATTOP), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.moment_at_top = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.VERTICALSTEPS), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    // Vertical Steps is rounded to an int like Horizontal Steps, including the
                    // same overflow case.
                    m_StaticPileAnalysisDocuments.pile.vert_steps = Convert.ToInt32(dblvalue);
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.MAXVERTICAL), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.max_vertical = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            if (string.Compare(type, InputDataHeader.GetPILEDATAData(PILEDATA.HORIZENTALLOAD), true) == 0)
            {
                if (Double.TryParse(Value, out dblvalue))
                {
                    m_StaticPileAnalysisDocuments.pile.horz_load = dblvalue;
                    return true;
                }
                error = new Error(InputDataGroup.PILEDATA, "Analysis Type");
                return false;
            }
            // An unrecognised pile key returns false without touching error, and ReadInputData
            // then throws.
            return false;
        }


    }


}
