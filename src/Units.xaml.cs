using System.Windows;

namespace SPA
{
    /// <summary>
    /// Interaction logic for Units.xaml: US or metric units for the shared document.
    /// </summary>
    public partial class Units : Window
    {
        private StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;

        public Units()
        {
            InitializeComponent();
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            // defaultUnits is 0 for US and 1 for metric.
            usUnits.IsChecked = m_StaticPileAnalysisDocuments.defaultUnits == 0;
            metricUnits.IsChecked = m_StaticPileAnalysisDocuments.defaultUnits != 0;
        }

        /// <summary>
        /// Applies the choice to the shared document and marks it edited.
        /// </summary>
        private void OK(object sender, RoutedEventArgs e)
        {
            if (usUnits.IsChecked == true)
            {
                m_StaticPileAnalysisDocuments.default_US_Units();
                m_StaticPileAnalysisDocuments.defaultUnits = 0;
            }
            else
            {
                m_StaticPileAnalysisDocuments.default_Metric_Units();
                m_StaticPileAnalysisDocuments.defaultUnits = 1;
            }
            StaticPileAnalysisDocuments.checkedit = true;
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
