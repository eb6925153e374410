using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPA
{
    /// <summary>
    /// Interaction logic for DisplayMessage.xaml
    /// </summary>
    public partial class DisplayMessage : Window
    {
        StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        public int result;
        /// <summary>
        /// Message window constructor
        /// </summary>
        public DisplayMessage(string message)
        {
            InitializeComponent();
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            msgLabel.Text = message;
        }
        /// <summary>
        /// Yes button click event
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            result = 1;
            this.Close();
        }
        /// <summary>
        /// No button click event
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            result = 2;
            this.Close();
        }
        /// <summary>
        /// Cancel button click event
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            result = 3;
            this.Close();
        }

        /// <summary>
        /// Read this after ShowDialog returns. Before that it is 0.
        /// </summary>
        public int whichBtnClick()
        {
            return result;
        }
        /// <summary>
        /// Window key up event
        /// </summary>
        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                string whichKey = e.Key.ToString();
                switch (whichKey)
                {
                    case "Escape":
                        this.Close();
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
