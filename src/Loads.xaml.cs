/*
 * Shows and edits the load inputs of the shared pile document in a dialog. The constructor stores
 * the drawing panel on the singleton document. Window_Loaded copies pile values into the text
 * boxes, divided by the unit factors. OK validates the boxes, multiplies them back into internal
 * units and writes them to the pile. Which pile fields the boxes map to depends on
 * pile.analysis_type, and saving or the first opening clears the solved and plot flags on
 * StaticPileAnalysisDocuments.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;

namespace SPA
{
    /// <summary>
    /// Interaction logic for Loads.xaml
    /// </summary>
    public partial class Loads : Window
    {
        public StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// Keeps the panel on the shared document so Window_Loaded can repaint it after clearing
        /// results; the ref parameter is only read here.
        /// </summary>
        public Loads(ref System.Windows.Forms.Panel obj1)
        {
            InitializeComponent();
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
            m_StaticPileAnalysisDocuments.objforpanelpaint = obj1;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
                // Moment values use the product of both factors, so Conv0 = 0.3048 and Conv2 =
                // 4.448 give 1.3558 and a stored 13.558 shows as 10; the unit label is built the
                // same way from both abbreviations.
                double MOMENT_CONVERSION = m_StaticPileAnalysisDocuments.Conv0 * m_StaticPileAnalysisDocuments.Conv2;
                string Mtop_unit = m_StaticPileAnalysisDocuments.ABBR0 + "-" + m_StaticPileAnalysisDocuments.ABBR2;
                MxLoadUnit.Content = m_StaticPileAnalysisDocuments.ABBR2;
                VertLoadUnit.Content = m_StaticPileAnalysisDocuments.ABBR2;
                MtopUnit.Content = Mtop_unit;
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    load.Content = "Vertical Load:";
                }
                else
                {
                    load.Content = "Horizontal Load:";
                }
                // With analysis_type 0, the step count and maximum come from the horizontal fields
                // and the single load box shows vert_load; any other value switches to the
                // vertical step fields and horz_load. Stored values are divided by Conv2 for
                // display, so 4448 with Conv2 = 4.448 shows as 1000.
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    numberofloadsteps.Text = Convert.ToString(m_StaticPileAnalysisDocuments.pile.horz_steps);
                    maximumload.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.max_horizontal / m_StaticPileAnalysisDocuments.Conv2);
                    Vertical_Horozontal_load.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.vert_load / m_StaticPileAnalysisDocuments.Conv2);
                }
                else
                {
                    numberofloadsteps.Text = Convert.ToString(m_StaticPileAnalysisDocuments.pile.vert_steps);
                    maximumload.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.max_vertical / m_StaticPileAnalysisDocuments.Conv2);
                    Vertical_Horozontal_load.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.horz_load / m_StaticPileAnalysisDocuments.Conv2);
                }
                momentattop.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.moment_at_top / MOMENT_CONVERSION);
                // Only an opening while LoadbmpFlag is false clears the solution and plot flags
                // and repaints the panel; later openings leave them until OK.
                if (StaticPileAnalysisDocuments.LoadbmpFlag == false)
                {
                    StaticPileAnalysisDocuments.PlotShear = false;
                    StaticPileAnalysisDocuments.PlotMoment = false;
                    StaticPileAnalysisDocuments.solved = false;
                    StaticPileAnalysisDocuments.bmpFlag = false;
                    StaticPileAnalysisDocuments.LoadbmpFlag = true;
                    m_StaticPileAnalysisDocuments.objforpanelpaint.Refresh();

                }
                // Focus goes to the step count so its GotFocus handler selects the text.
                numberofloadsteps.Focus();
            }
            catch (Exception)
            {
                // Any exception while filling the boxes is reported in a message box instead of
                // closing the window.
                System.Windows.MessageBox.Show("Exception occurs during assining the feils", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        private void OK(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each box is checked in turn; any result other than -1 stops OK before anything
                // is written.
                if (Validations.InputKeyValidate(numberofloadsteps) != -1) return;
                if (Validations.InputKeyValidate(maximumload) != -1) return;
                if (Validations.InputKeyValidate(Vertical_Horozontal_load) != -1) return;
                if (Validations.InputKeyValidate(momentattop) != -1) return;
                double MOMENT_CONVERSION = m_StaticPileAnalysisDocuments.Conv0 * m_StaticPileAnalysisDocuments.Conv2;
                if (Validations.TextBoxValidation(numberofloadsteps, 1, 20) == false) return;//not nullcheck and range 1 to 20
                if (Validations.TextBoxValidation(maximumload) == false) return;//not nullcheck

                // Values are written to the same fields Window_Loaded read, but multiplied by
                // Conv2; an empty optional box stores 0.0 rather than reaching Convert.
                if (m_StaticPileAnalysisDocuments.pile.analysis_type == 0)
                {
                    m_StaticPileAnalysisDocuments.pile.horz_steps = Convert.ToInt32(numberofloadsteps.Text);
                    if (maximumload.Text.Length != 0)
                    {
                        m_StaticPileAnalysisDocuments.pile.max_horizontal = Convert.ToDouble(maximumload.Text) * m_StaticPileAnalysisDocuments.Conv2;
                    }
                    else m_StaticPileAnalysisDocuments.pile.max_horizontal = 0.0;
                    if (Vertical_Horozontal_load.Text.Length != 0)
                    {
                        m_StaticPileAnalysisDocuments.pile.vert_load = Convert.ToDouble(Vertical_Horozontal_load.Text) * m_StaticPileAnalysisDocuments.Conv2;
                    }
                    else m_StaticPileAnalysisDocuments.pile.vert_load = 0.0;
                }
                else
                {
                    m_StaticPileAnalysisDocuments.pile.vert_steps = Convert.ToInt32(numberofloadsteps.Text);
                    if (maximumload.Text.Length != 0)
                    {
                        m_StaticPileAnalysisDocuments.pile.max_vertical = Convert.ToDouble(maximumload.Text) * m_StaticPileAnalysisDocuments.Conv2;
                    }
                    else m_StaticPileAnalysisDocuments.pile.max_vertical = 0.0;
                    if (Vertical_Horozontal_load.Text.Length != 0)
                    {
                        m_StaticPileAnalysisDocuments.pile.horz_load = Convert.ToDouble(Vertical_Horozontal_load.Text) * m_StaticPileAnalysisDocuments.Conv2;
                    }
                    else
                    {
                        m_StaticPileAnalysisDocuments.pile.horz_load = 0.0;
                    }
                }
                // Moment uses the combined factor, so an entry of 10 with factor 1.3558 stores
                // 13.558.
                if (momentattop.Text.Length != 0)
                {
                    m_StaticPileAnalysisDocuments.pile.moment_at_top = Convert.ToDouble(momentattop.Text) * MOMENT_CONVERSION;
                }
                else
                {
                    m_StaticPileAnalysisDocuments.pile.moment_at_top = 0.0;
                }
                // Marks the document edited and discards any solution and shear or moment plots,
                // since they were computed from the old loads.
                StaticPileAnalysisDocuments.checkedit = true;
                StaticPileAnalysisDocuments.solved = false;
                StaticPileAnalysisDocuments.PlotShear = false;
                StaticPileAnalysisDocuments.PlotMoment = false;
            }
            catch (Exception)
            {
                // A parse failure leaves the window open; fields assigned before the failing line
                // keep their new values.
                System.Windows.MessageBox.Show("Input fields are not in correct format", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Reached only after every write succeeded.
            Close();
        }
        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Key filters delegate to Validations; the as cast gives null when the sender is not a
        /// TextBox.
        /// </summary>
        private void IntegerValue(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Validations.InputIntegerValueOnly(sender as System.Windows.Controls.TextBox, e);
        }

        private void FloatValue(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Validations.InputSignedFloatValueOnly(sender as System.Windows.Controls.TextBox, e);
        }


        /// <summary>
        /// Escape closes like Cancel and discards edits; the empty catch ignores any error from
        /// closing.
        /// </summary>
        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                string key = e.Key.ToString();
                if (key == "Escape")
                {
                    this.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each GotFocus handler selects the whole text so typing replaces the old value.
        /// </summary>
        private void numberofloadsteps_GotFocus(object sender, RoutedEventArgs e)
        {
            numberofloadsteps.SelectionStart = 0;
            numberofloadsteps.SelectionLength = numberofloadsteps.Text.Length;
        }

        private void maximumload_GotFocus(object sender, RoutedEventArgs e)
        {
            maximumload.SelectionStart = 0;
            maximumload.SelectionLength = maximumload.Text.Length;
        }

        private void Vertical_Horozontal_load_GotFocus(object sender, RoutedEventArgs e)
        {
            Vertical_Horozontal_load.SelectionStart = 0;
            Vertical_Horozontal_load.SelectionLength = Vertical_Horozontal_load.Text.Length;
        }

        private void momentattop_GotFocus(object sender, RoutedEventArgs e)
        {
            momentattop.SelectionStart = 0;
            momentattop.SelectionLength = momentattop.Text.Length;
        }
    }
}
