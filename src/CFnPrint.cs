using System;
using System.Diagnostics;
using System.IO;

namespace SPA
{
    /// <summary>
    /// Writes the analysis report as RTF: ProjectName.rtf in the temporary folder, beside the
    /// ProjectName.out report that solve.TxttoRtf reads.
    /// </summary>
    public class CFnPrint
    {
        private readonly string m_FileName;
        private StreamWriter m_RtfWriter;

        private CFnPrint(string fileName)
        {
            m_FileName = fileName;
            m_RtfWriter = new StreamWriter(fileName, false);
        }

        public static CFnPrint Create()
        {
            return new CFnPrint(StaticPileAnalysisDocuments.temporaryfilepath + "\\" + StaticPileAnalysisDocuments.Instance.ProjectName + ".rtf");
        }

        /// <summary>
        /// Opens the document with a fixed-pitch font, since the report is laid out in columns.
        /// </summary>
        public void WriteRTF()
        {
            m_RtfWriter.WriteLine("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fmodern Courier New;}}\\f0\\fs18");
        }

        public void PrintSubHeaders(string text)
        {
            fnprint("{\\b\\par " + Escape(text) + "}");
        }

        /// <summary>
        /// Plain text as RTF text: backslashes and braces are RTF's own characters, so they are
        /// escaped.
        /// </summary>
        public static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
        }

        /// <summary>
        /// Writes RTF text as it is given.
        /// </summary>
        public void fnprint(string rtf)
        {
            m_RtfWriter.WriteLine(rtf);
        }

        public void EndRTF()
        {
            m_RtfWriter.WriteLine("}");
        }

        public void fclose()
        {
            m_RtfWriter.Close();
        }

        /// <summary>
        /// Opens the file in the program Windows associates with .rtf. When none can be started the
        /// file stays where it is.
        /// </summary>
        public void OpenRTF()
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(m_FileName);
                psi.UseShellExecute = true;
                Process.Start(psi);
            }
            catch (Exception)
            {
            }
        }
    }
}
