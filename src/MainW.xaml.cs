/*
 * Hosts the main window: it loads SPAUserControl.xaml into a tab, opens a log file, and on load
 * reads Default.spa from the working directory, creating an empty one if absent. On closing with
 * pending edits, a DisplayMessage dialog lets the user save through InputDataWriter or cancel the
 * close. Resizing fits two shared panels to the window and rebuilds graphics on the main panel's
 * handle.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SPA;
using Microsoft.Win32;


namespace SPA
{
    public partial class MainW : Window
    {
        StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// Opened with FileMode.Create, so each start truncates the earlier log; it stays null if
        /// the constructor fails first.
        /// </summary>
        FileStream file;
        StreamWriter sw;
        SPAGraphicsST _SPAGraphics;
        public MainW()
        {
            // All exceptions are swallowed, so a missing C:\temp folder still lets the window open
            // with the log fields null, and a failed content load also skips the log setup.
            try
            {
                InitializeComponent();
                SESTab1.Content = Application.LoadComponent(new System.Uri("SPAUserControl.xaml", System.UriKind.Relative));
                m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
                Title = "Static Pile Analysis";
                file = new FileStream("C:\\temp\\log_spa.txt", FileMode.Create,FileAccess.Write);
                sw = new StreamWriter(file);
            }
            catch (Exception)
            {
            }
        }
        void loadComponent()
        {
            SESTab1.Content = Application.LoadComponent(new System.Uri("SPAUserControl.xaml", System.UriKind.Relative));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SPASplashScreen sp = new SPASplashScreen();
            sp.Show();
            m_StaticPileAnalysisDocuments = null;
            ReadingDefaultFile();
        }
        public void ReadingDefaultFile()
        {
            // Uses the current working directory, not the executable's folder, so where
            // Default.spa is looked for depends on how the program was started.
            string current_str = Directory.GetCurrentDirectory();
            current_str += "\\";
            string filePath = current_str + "Default.spa";
            if (File.Exists(filePath))
            {
                InputDataReader inputDataReader = new InputDataReader(filePath);
                try
                {
                    inputDataReader.ReadInputData();
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, "Error in reading file!\n" + e.Message);
                }
            }
            else
            {
                // Creating an empty file here means the next start finds it and passes it to
                // InputDataReader.
                FileStream file = new FileStream(filePath, FileMode.Create);
                file.Close();
                file = null;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Without pending edits nothing runs and the window closes; the log is closed only on
            // this path, before the prompt.
            if (StaticPileAnalysisDocuments.checkedit)
            {
                if (sw != null)
                    sw.Close();
                if (file != null)
                    file.Close();
                DisplayMessage win2 = new DisplayMessage("Do you want to save the changes made in the file?");
                win2.Owner = Application.Current.MainWindow;
                win2.Title = "Message";
                win2.ShowDialog();
                // A result of 1 saves and 3 cancels the close; any other value closes without
                // saving.
                int result = win2.whichBtnClick();
                if (result == 1)
                {
                    // A document still named "New" has no path yet, so the user must pick one. If
                    // that dialog is dismissed, nothing is saved and the window stays open.
                    if (SPAUserControl.NameFile == "New")
                    {
                        SaveFileDialog fileDialog = new SaveFileDialog();
                        fileDialog.Filter = "Static Pile Analysis Files (*.spa)|*.spa";
                        fileDialog.Title = "Save";
                        string filepath = "Default.spa";
                        bool? resultantValue = fileDialog.ShowDialog();
                        if ((resultantValue.HasValue == true) 
                            && (resultantValue == true))
                        {
                            filepath = fileDialog.FileName;

                            InputDataWriter inputDataWriter = new InputDataWriter(filepath);
                            inputDataWriter.WriteInputData();
                            SPAUserControl.NameFile = filepath;
                            StaticPileAnalysisDocuments.checkedit = false;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        InputDataWriter inputDataWriter = new InputDataWriter(SPAUserControl.NameFile);
                        inputDataWriter.WriteInputData();
                        StaticPileAnalysisDocuments.checkedit = false;
                    }
                }
                if (result == 3)
                {
                    Application.Current.MainWindow.Focus();
                    e.Cancel = true;
                }
                win2 = null;
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {

                StaticPileAnalysisDocuments sp = StaticPileAnalysisDocuments.Instance;
                StaticPileAnalysisDocuments.SetInstance = sp;
                if (StaticPileAnalysisDocuments.WndHostLoaded)
                {
                    // Sizes are window dimensions minus fixed margins, truncated to int: an 800 by
                    // 600 window gives the dock panel 620 by 500 and the main panel 600 by 500.
                    StaticPileAnalysisDocuments.refDockPanel2.Height = (int)(Application.Current.MainWindow.ActualHeight - 100.0);
                    StaticPileAnalysisDocuments.refDockPanel2.Width = (int)(Application.Current.MainWindow.ActualWidth - 180.0);

                    StaticPileAnalysisDocuments.refMainPanel.Width = (int)(Application.Current.MainWindow.ActualWidth - 200.0);
                    StaticPileAnalysisDocuments.refMainPanel.Height = (int)(Application.Current.MainWindow.ActualHeight - 100.0);
                    SPAGraphicsST obj1;
                    obj1 = SPAGraphicsST.Instance;
                    // Graphics are released, then set up again on the resized panel's handle.
                    obj1.m_SPAGraphics.ReleaseGraphics();
                    obj1.m_SPAGraphics.InitGraphics(StaticPileAnalysisDocuments.refMainPanel.Handle);
                }

        }
    }
}
