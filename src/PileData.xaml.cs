/*
 * Provides the pile data dialog. It shows the shared pile in the selected display units and writes
 * validated edits back to it. On load, each stored value is divided by its conversion factor and
 * each unit label is filled in. On OK, every field is validated against a range scaled the same
 * way, then multiplied back into internal units and stored. Cancel, Escape and any failed check
 * close or return without touching the pile. Each GotFocus handler selects the whole text of its
 * box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPA
{
    /// <summary>
    /// Interaction logic for PileData.xaml
    /// </summary>
    public sealed partial class PileData : Window
    {
        /// <summary>
        /// Holds the shared document singleton, which is read on load and written on OK.
        /// </summary>
        public StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;

        public PileData()
        {
            InitializeComponent();
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;
        }

       

        /// <summary>
        /// Runs in two phases: all checks come first, then all assignments. A failed check returns
        /// before any pile field changes, and the dialog stays open.
        /// </summary>
        private void OK(object sender, RoutedEventArgs e)
        {
            //validate all pile data input fields are valided before proceed further..
            try
            {
                // Any result other than -1 returns from OK without showing a message here.
                if (Validations.InputKeyValidate(pileno) != -1) return;
                if (Validations.InputKeyValidate(bottomlength) != -1) return;
                if (Validations.InputKeyValidate(width) != -1) return;
                if (Validations.InputKeyValidate(peremeter) != -1) return;
                if (Validations.InputKeyValidate(shaftarea) != -1) return;
                if (Validations.InputKeyValidate(pointarea) != -1) return;
                if (Validations.InputKeyValidate(toplength) != -1) return;
                if (Validations.InputKeyValidate(modulusE) != -1) return;
                if (Validations.InputKeyValidate(inertiaIx) != -1) return;

                // Scales modulus values, whose unit label is ABBR4 / ABBR5^2. The factor is Conv4
                // divided by Conv5 twice.
                double conv4_10 = m_StaticPileAnalysisDocuments.Conv4 / m_StaticPileAnalysisDocuments.Conv5 / m_StaticPileAnalysisDocuments.Conv5;
                // Scales moment of inertia, whose unit label is ABBR10^4. The factor is Conv10 to
                // the fourth power.
                double conv4_11 = m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10;

                double conv_0 = m_StaticPileAnalysisDocuments.Conv0;
                double conv_10 = m_StaticPileAnalysisDocuments.Conv10;                
                    
                
                try
                {
                    // The pile number must lie between 1 and GlobalData.MAXPILES.
                    if (!Validations.TextBoxValidation(pileno, 1, GlobalData.MAXPILES)) return;

                    

                    int analysis_type=analysistype.SelectedIndex;
                    if(analysis_type==0)
                    {
                        // Bounds are fixed in internal units and divided into display units. For
                        // example, a Conv0 of 12 accepts lengths from 2 to 200. Both branches
                        // apply the same range, so the analysis type does not change the length
                        // check.
                        if (!Validations.TextBoxValidation(bottomlength, 24 / conv_0, 2400 / conv_0)) return;
                    }
                    else
                    {
                       if (!Validations.TextBoxValidation(bottomlength, 24 / conv_0, 2400 / conv_0)) return;
                        
                    }
                    // Width and perimeter bounds are divided by Conv10 once. For example, with
                    // Conv10 = 2.54 the width range is about 1.18 to 94.49.
                    if (!Validations.TextBoxValidation(width, 3 / conv_10, 240 / conv_10)) return;
                    if (!Validations.TextBoxValidation(peremeter, 6 / conv_10, 10000 / conv_10)) return;
                    // Area bounds are divided by Conv10 squared, which matches the conv_10 *
                    // conv_10 factor used when storing the area.
                    if (!Validations.TextBoxValidation(shaftarea, 6 / Math.Pow(conv_10, 2), 10000 / Math.Pow(conv_10, 2))) return;
                    if (!Validations.TextBoxValidation(pointarea, 6 / Math.Pow(conv_10, 2), 10000 / Math.Pow(conv_10, 2))) return;
                    if (!Validations.TextBoxValidation(modulusE, 1e6 / conv4_10, 1e8 / conv4_10)) return;
                    // Distance to Top is not range-checked here, and an empty box is allowed; it
                    // is stored as 0 further down. Text that is no number throws here, before
                    // anything is stored.
                    if (toplength.Text.Length != 0) Convert.ToDouble(toplength.Text);
                    // Inertia bounds are divided by Conv10 to the fourth power, which matches
                    // conv4_11.
                    if (!Validations.TextBoxValidation(inertiaIx, 5 / conv4_11, 1e8 / conv4_11)) return;
                }
                catch (Exception)
                {
                     
                    // Catches parse failures thrown during validation, such as non-numeric text,
                    // and reports them in place of the range message.
                    MessageBox.Show("Input fields are not in correct format", "Error", MessageBoxButton.OK, MessageBoxImage.Error);                                                                               
                    return;
                }

                // Both fixity texts must be non-empty. They are stored as raw text, not as a
                // number.
                if (fixedTop.Text.Equals("") || fixedBottom.Text.Equals(""))
                {
                    MessageBox.Show("Please specify top/bottom fixity", "Error", MessageBoxButton.OK, MessageBoxImage.Error);                
                    return;
                }
                

                // From here on every field is overwritten. Each conversion multiplies by the same
                // factor that Window_Loaded divides by, so reopening shows the typed value again,
                // within DisplayFormatDoubleValue's formatting.
                m_StaticPileAnalysisDocuments.pile.pileno = Convert.ToInt32(pileno.Text);
                // Stored as the zero-based combo index: Lateral is 0 and Axial is 1.
                m_StaticPileAnalysisDocuments.pile.analysis_type = analysistype.SelectedIndex;
                m_StaticPileAnalysisDocuments.pile.fixed_top  = fixedTop.Text;
                m_StaticPileAnalysisDocuments.pile.pile_length = Convert.ToDouble(bottomlength.Text) * conv_0;
                m_StaticPileAnalysisDocuments.pile.pile_width = Convert.ToDouble(width.Text) * conv_10;
                m_StaticPileAnalysisDocuments.pile.pile_perimeter = Convert.ToDouble(peremeter.Text) * conv_10;
                m_StaticPileAnalysisDocuments.pile.pile_area = Convert.ToDouble(shaftarea.Text) * (conv_10 * conv_10);
                m_StaticPileAnalysisDocuments.pile.area_point = Convert.ToDouble(pointarea.Text) * (conv_10 * conv_10);
                // An empty Distance to Top box means zero. Otherwise the text is parsed again and
                // scaled by Conv0, just like the pile length.
                if (toplength.Text.Length != 0)
                {
                    m_StaticPileAnalysisDocuments.pile.tip_distance = Convert.ToDouble(toplength.Text) * conv_0;
                }
                else
                {
                    m_StaticPileAnalysisDocuments.pile.tip_distance = 0.0;
                }
                m_StaticPileAnalysisDocuments.pile.fixed_bot=fixedBottom.Text;
                m_StaticPileAnalysisDocuments.pile.pile_emod = Convert.ToDouble(modulusE.Text) * conv4_10;
                m_StaticPileAnalysisDocuments.pile.pile_ix = Convert.ToDouble(inertiaIx.Text) * conv4_11;

                //TO set hte variable value
                StaticPileAnalysisDocuments.checkedit = true;
                // Clears solved and both plot flags after every accepted OK, even if no value
                // changed.
                StaticPileAnalysisDocuments.PlotShear=false;
                StaticPileAnalysisDocuments.PlotMoment = false;
                StaticPileAnalysisDocuments.solved = false;
            }
            catch (Exception)
            {

                MessageBox.Show("Input fields are not in correct format", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Reached only when validation and storing both succeed. Every error path returns
            // earlier and leaves the window open.
            Close(); 
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills the unit labels and boxes from the current pile. The factors must match those in
        /// OK, or a value would drift each time the dialog is opened and saved.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                double conv4_10 = m_StaticPileAnalysisDocuments.Conv4 / m_StaticPileAnalysisDocuments.Conv5 / m_StaticPileAnalysisDocuments.Conv5;
                double conv4_11 = m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10 * m_StaticPileAnalysisDocuments.Conv10;

                double conv_0 = m_StaticPileAnalysisDocuments.Conv0;
                double conv_10 = m_StaticPileAnalysisDocuments.Conv10;        


                //Set unit according to selected model
                string areaunit=m_StaticPileAnalysisDocuments.ABBR10+"^2";
                // Builds the modulus label from ABBR4 and ABBR5 squared, matching the conv4_10
                // factor.
                string axialloadunit = m_StaticPileAnalysisDocuments.ABBR4 +"/"+ m_StaticPileAnalysisDocuments.ABBR5+"^2";
                string intertiaunit = m_StaticPileAnalysisDocuments.ABBR10 + "^4";
                LengthUnit.Content = m_StaticPileAnalysisDocuments.ABBR0;
                widthUnit.Content = m_StaticPileAnalysisDocuments.ABBR10;
                peremeterUnit.Content = m_StaticPileAnalysisDocuments.ABBR10;
                ShaftAreaUnit.Content = areaunit;
                pointAreaUnit.Content = areaunit;
                ToplengthUnit.Content = m_StaticPileAnalysisDocuments.ABBR0;
                IxUnit.Content = intertiaunit;
                ModulusUnit.Content = axialloadunit;

                //show the current value in the file 
                pileno.Text=Convert.ToString(m_StaticPileAnalysisDocuments.pile.pileno);
                // analysis_type holds the zero-based combo index, so it selects the item directly.
                analysistype.SelectedIndex=m_StaticPileAnalysisDocuments.pile.analysis_type;
                fixedTop.Text=m_StaticPileAnalysisDocuments.pile.fixed_top;
                // Converts internal units back to display units by dividing by the factor that OK
                // multiplies by.
                bottomlength.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_length / conv_0);
                width.Text=Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_width / conv_10);
                peremeter.Text=Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_perimeter / conv_10);
                shaftarea.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_area / (conv_10 * conv_10));
                pointarea.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.area_point / (conv_10 * conv_10));
                toplength.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.tip_distance / conv_0);
                fixedBottom.Text=m_StaticPileAnalysisDocuments.pile.fixed_bot;
                modulusE.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_emod / conv4_10);
                inertiaIx.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.pile_ix / conv4_11);

                //set the cursor in the edit box
                pileno.Focus();
            }
            catch (Exception)
            {

                // Any failure while filling the fields shows one message, and the boxes set before
                // the failure keep their values.
                MessageBox.Show("Exception occurs during assining the feils", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Both key handlers pass the sender as a TextBox to Validations, which decides which keys
        /// are allowed.
        /// </summary>
        private void IntegerValue(object sender, KeyEventArgs e)
        {
            Validations.InputIntegerValueOnly(sender as TextBox, e);
        }

        private void FloatValue(object sender, KeyEventArgs e)
        {
            Validations.InputFloatValueOnly(sender as TextBox, e);
        }

        /// <summary>
        /// Escape is detected by comparing the key's name as text, and it closes the dialog without
        /// storing anything.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string keypress = e.Key.ToString();
                if (keypress.Equals("Escape"))
                {
                    Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This and the GotFocus handlers below select all text on focus, so typing replaces the
        /// value shown.
        /// </summary>
        private void pileno_GotFocus(object sender, RoutedEventArgs e)
        {
            pileno.SelectionStart = 0;
            pileno.SelectionLength = pileno.Text.Length;
        }

        private void bottomlength_GotFocus(object sender, RoutedEventArgs e)
        {
            bottomlength.SelectionStart = 0;
            bottomlength.SelectionLength = bottomlength.Text.Length;
        }

        private void width_GotFocus(object sender, RoutedEventArgs e)
        {
            width.SelectionStart = 0;
            width.SelectionLength = width.Text.Length;
        }

        private void peremeter_GotFocus(object sender, RoutedEventArgs e)
        {
            peremeter.SelectionStart = 0;
            peremeter.SelectionLength = peremeter.Text.Length;
        }

        private void shaftarea_GotFocus(object sender, RoutedEventArgs e)
        {
            shaftarea.SelectionStart = 0;
            shaftarea.SelectionLength = shaftarea.Text.Length;
        }

        private void pointarea_GotFocus(object sender, RoutedEventArgs e)
        {
            pointarea.SelectionStart = 0;
            pointarea.SelectionLength = pointarea.Text.Length;
        }

        private void toplength_GotFocus(object sender, RoutedEventArgs e)
        {
            toplength.SelectionStart = 0;
            toplength.SelectionLength = toplength.Text.Length;
        }

        private void modulusE_GotFocus(object sender, RoutedEventArgs e)
        {
            modulusE.SelectionStart = 0;
            modulusE.SelectionLength = modulusE.Text.Length;
        }

        private void inertiaIx_GotFocus(object sender, RoutedEventArgs e)
        {
            inertiaIx.SelectionStart = 0;
            inertiaIx.SelectionLength = inertiaIx.Text.Length;
        }


	}
}
