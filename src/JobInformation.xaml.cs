/*
 * A WPF dialog edits four strings in the pile record of the object returned by
 * StaticPileAnalysisDocuments.Instance: the job ID, pile ID, description and designer. Loading the
 * window copies those strings into the text boxes. OK copies them back, sets the static checkedit
 * flag and closes, while Cancel and Escape close without writing anything. Each lost-focus handler
 * replaces checkedit with the result of Validations.focusCalled, and each got-focus handler
 * selects the whole box. IntegerValue and FloatValue are key filters that mark rejected keys as
 * handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPA
{
    /// <summary>
    /// Interaction logic for JobInformation.xaml
    /// </summary>
    public sealed partial class JobInformation : Window
    {
        /// <summary>
        /// Set in the constructor and fetched again in OK and Window_Loaded. The lost-focus
        /// handlers compare against the pile record reached through this field.
        /// </summary>
        public StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments; 

        public JobInformation()
        {
            InitializeComponent();
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance; 
        }

        /// <summary>
        /// Writes the four boxes into the pile record, then sets checkedit to true. If an exception
        /// occurs, a message is shown and the early return keeps the dialog open, so nothing is
        /// closed half-saved.
        /// </summary>
        private void OK(object sender, RoutedEventArgs e)
        {
            try
            {
                m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance; 
                m_StaticPileAnalysisDocuments.pile.jobID = job_id.Text;
                m_StaticPileAnalysisDocuments.pile.pileID = pile_id.Text;
                m_StaticPileAnalysisDocuments.pile.jobdiscription = jobDiscription.Text;
                m_StaticPileAnalysisDocuments.pile.designedBy = designedBy.Text;
                StaticPileAnalysisDocuments.checkedit = true; 
            }
            catch (Exception)
            {
                MessageBox.Show("Input fields are not in correct format", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            this.Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills the boxes from the pile record and puts the caret in job_id. Any exception is
        /// swallowed, so the window still opens with whatever boxes were filled before the failure.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance; 
                job_id.Text = m_StaticPileAnalysisDocuments.pile.jobID;
                pile_id.Text = m_StaticPileAnalysisDocuments.pile.pileID;
                jobDiscription.Text = m_StaticPileAnalysisDocuments.pile.jobdiscription;
                designedBy.Text = m_StaticPileAnalysisDocuments.pile.designedBy;
                job_id.Focus();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Lets Tab, the editing keys, number-pad digits and top-row digits through; any other key
        /// is marked handled and swallowed.
        /// </summary>
        private void IntegerValue(object sender, KeyEventArgs e)
        {
            String value = e.Key.ToString();
            if (Validations.IsEditingKey(e.Key))
            {
                return;
            }
            // Number-pad keys are matched by enum name; for example, Key.NumPad7 gives "NumPad7",
            // which matches when j is 7.
            for (int j = 0; j < 10; j++)
            {
                if (value.Contains("NumPad" + j))
                {
                    return;
                }
            }

            // Top-row digit keys convert to their digit: Key.D4 gives "4" and passes, while Key.A
            // gives "A" and falls through to be blocked.
            KeyConverter keyConverter = new KeyConverter();
            char keyChar = keyConverter.ConvertToString(e.Key)[0];
            if (keyChar >= '0' && keyChar <= '9')
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Checks run in order. Editing keys pass first. Once countdecimal reports at least one
        /// point, every other key is blocked when checkDigitsAfterDecimal returns 3. A second point
        /// is then refused. After that, Tab, Decimal, digits and the first OemPeriod pass, and
        /// anything else is blocked.
        /// </summary>
        private void FloatValue(object sender, KeyEventArgs e)
        {
            String value = e.Key.ToString();
            if (Validations.IsEditingKey(e.Key))
            {
                return;
            }

            int decimalCount = SPA.Validations.countdecimal(sender as TextBox);
            if (decimalCount >= 1)
            {
                int digitsaftedec = SPA.Validations.checkDigitsAfterDecimal(sender as TextBox);
                if (digitsaftedec == 3)
                {
                    e.Handled = true;
                    return;
                }
            }

            // This check must come before the Decimal pass below, or a second point typed on the
            // number pad would get through.
            if (decimalCount >= 1)
            {
                if (value == "Decimal" || value == "OemPeriod")
                {
                    e.Handled = true;
                    return;
                }
            }
            if (value == "Tab")
            {
                return;
            }

            if (value == "Decimal")
            {
                return;
            }

            for (int j = 0; j < 10; j++)
            {
                if (value.Contains("NumPad" + j))
                {
                    return;
                }
            }

            KeyConverter keyConverter = new KeyConverter();
            char keyChar = keyConverter.ConvertToString(e.Key)[0];
            if (keyChar >= '0' && keyChar <= '9')
            {
                return;
            }

            // Lets through OemPeriod for the first point.
            if (value == "OemPeriod")
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Closing on Escape key-up behaves like Cancel: the boxes are not written to the pile
        /// record.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                String value = e.Key.ToString();
                if (value == "Escape")
                {
                    
                        this.Close();
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each lost-focus handler overwrites checkedit, so the value left behind comes from
        /// whichever box lost focus last. The same pattern repeats for pile_id, jobDiscription and
        /// designedBy.
        /// </summary>
        private void job_id_LostFocus(object sender, RoutedEventArgs e)
        {
            StaticPileAnalysisDocuments.checkedit = Validations.focusCalled(sender as TextBox, m_StaticPileAnalysisDocuments.pile.jobID);
        }

        private void pile_id_LostFocus(object sender, RoutedEventArgs e)
        {
            StaticPileAnalysisDocuments.checkedit = Validations.focusCalled(sender as TextBox, m_StaticPileAnalysisDocuments.pile.pileID);
        }

        private void jobDiscription_LostFocus(object sender, RoutedEventArgs e)
        {
            StaticPileAnalysisDocuments.checkedit = Validations.focusCalled(sender as TextBox, m_StaticPileAnalysisDocuments.pile.jobdiscription);
        }

        private void designedBy_LostFocus(object sender, RoutedEventArgs e)
        {
            StaticPileAnalysisDocuments.checkedit = Validations.focusCalled(sender as TextBox, m_StaticPileAnalysisDocuments.pile.designedBy);
        }
        /// <summary>
        /// Selecting all text on focus means the first typed character replaces the old value. The
        /// three handlers that follow do the same for their own boxes.
        /// </summary>
        private void job_id_GotFocus(object sender, RoutedEventArgs e)
        {
            job_id.SelectionStart = 0;
            job_id.SelectionLength = job_id.Text.Length;
        }

        private void pile_id_GotFocus(object sender, RoutedEventArgs e)
        {
            pile_id.SelectionStart = 0;
            pile_id.SelectionLength = pile_id.Text.Length;
        }

        private void jobDiscription_GotFocus(object sender, RoutedEventArgs e)
        {
            jobDiscription.SelectionStart = 0;
            jobDiscription.SelectionLength = jobDiscription.Text.Length;
        }

        private void designedBy_GotFocus(object sender, RoutedEventArgs e)
        {
            designedBy.SelectionStart = 0;
            designedBy.SelectionLength = designedBy.Text.Length;
        }

    }
}
