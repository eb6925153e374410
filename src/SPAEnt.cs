/*
 * Starts the program: checks the license before creating the WPF application, records whether the
 * run is an unauthorized evaluation, then builds and runs App.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using Microsoft.DirectX.Direct3D;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Diagnostics;
using GraphicsDll;

namespace SPA
{
    class SPAEnt
    {
        [STAThread]
        [DebuggerNonUserCode]
        public static void Main()
        {
            // A result of 1 exits before any window opens; 2 sets the evaluation flag, and every
            // other value clears it.
            int iLicenseReturn = SoftwareLocking.CheckAppLicense(48);
            if (iLicenseReturn == 1)
            {
                return;
            }

            if (iLicenseReturn == 2)
            {
                SPA.StaticPileAnalysisDocuments.m_bExecutingInEvalTimePeriodAndNotAuthorized = true;
            }

            else
            {
                SPA.StaticPileAnalysisDocuments.m_bExecutingInEvalTimePeriodAndNotAuthorized = false;
            }

            App app = new App();

            app.InitializeComponent();
            app.Run();
        }
    }
}
