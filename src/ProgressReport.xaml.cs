using System.Windows;
using System.Windows.Controls;

namespace SPA
{
    /// <summary>
    /// Interaction logic for ProgressReport.xaml
    /// </summary>
    public partial class ProgressReport : Window
    {
        /// <summary>
        /// Window with a single label for showing progress. It has no logic beyond loading its
        /// XAML.
        /// </summary>
        public ProgressReport()
        {
            InitializeComponent();
        }
    }
}
