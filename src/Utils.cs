#region Using directives

using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;

#endregion

namespace SPA
{
    class Utils
    {
        /// <summary>
        /// Returns the path segment just before the first "spa" segment, with the path split on
        /// both '\' and '.'. For example "C:\jobs\pier.spa" gives "pier". The match is
        /// case-sensitive, so "SPA" is not matched, and a first segment "spa" has nothing before it
        /// and is passed over. If no segment matches, the last non-empty segment is returned.
        /// </summary>
        public static string GetFileName(string Strname)
        {
            char[] split = { '\\', '.' };
            string strOut = string.Empty;
            string[] lineComment = Strname.Split(split);
            for (int i = 0; i < lineComment.Length; i++)
            {
                strOut = lineComment[i];             
                if (!strOut.Equals(string.Empty))
                {
                    if (string.Compare(strOut, "spa", false) == 0 && i > 0)
                    {
                        strOut = lineComment[i - 1];
                        break;
                    }                     
                }              
            }
            return strOut;
        }
        /// <summary>
        /// Keeps in a whichever of a or b has the larger magnitude, sign included. For example a =
        /// 3 and b = -5 leave a = -5. On a tie, a is kept.
        /// </summary>
        public static void absmax(ref double a, double b)
        {
            double absmax_a, absmax_b;
            absmax_a = Math.Abs(a);
            absmax_b = Math.Abs(b);
            if (absmax_b > absmax_a)
            { a = b; }
        }
        public static void DeleteTempFile()
        {
            string filePath = System.IO.Path.GetDirectoryName(
                              System.Reflection.Assembly.GetExecutingAssembly().
                              GetName().CodeBase);
            // The CodeBase directory starts with "file:\", so the first 6 characters are stripped.
            // "file:\C:\SPA" becomes "C:\SPA".
            filePath = filePath.Substring(6, filePath.Length - 6);
            try
            {
                //Extracting the file directories in the current exe file
                foreach (string files in System.IO.Directory.GetFiles(filePath))
                {
                    // Every .DAT file in the exe folder is deleted, not only files this run
                    // created.
                    if (files.ToUpper().EndsWith(".DAT"))
                    {
                        File.Delete(files);
                    }
                }

                // Deletion stops at the first exception, and the empty catch hides it, so any
                // files after the failing one are left in place.
                File.Delete(StaticPileAnalysisDocuments.deleteT1 + @"\t1.cmd");
                File.Delete(StaticPileAnalysisDocuments.temporaryfilepath + @"\t1.cmd");
                File.Delete(filePath + @"\t1.cmd");
            }
            catch
            {

            }
        }
    }
}
