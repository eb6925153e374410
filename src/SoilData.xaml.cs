/*
 * Dialog for viewing and editing the pile's soil parameters, which live in the shared
 * StaticPileAnalysisDocuments instance: As, Bs, exponent, plastic limit and pile point in text
 * boxes, and per-segment shear transfer and slip in a ten-segment WinForms grid. On load, stored
 * values are divided by unit conversion factors for display, and segment depths are derived from
 * the pile length. On OK, the inputs are validated, multiplied back by the same factors and
 * written to the pile, and the shared plot and solved flags are cleared. Cancel and Escape close
 * the dialog without storing anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;
using System.Drawing;

namespace SPA
{
    public sealed partial class SoilData : Window
    {
        /// <summary>
        /// Shared document object; the dialog reads and writes its pile fields directly, so stored
        /// values change in place on OK.
        /// </summary>
        public StaticPileAnalysisDocuments m_StaticPileAnalysisDocuments;
        /// <summary>
        /// WinForms grid found by name on load; column 3 holds shear transfer and column 4 holds
        /// slip, and row i maps to array index i.
        /// </summary>
        private DataGridView grid;
        /// <summary>
        /// Snapshot of the shear and slip values parsed back from the grid text on load, compared
        /// with the cell text on OK.
        /// </summary>
        private double[] Checkedit_shear_transfer;
        private double[] Checkedit_slip;

        /// <summary>
        /// Soil Data menu constructor
        /// </summary>
        public SoilData(ref System.Windows.Forms.Panel obj1)
        {
            InitializeComponent();
            Checkedit_shear_transfer = new double[10];
            Checkedit_slip = new double[10];
            m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;

            // Storing the caller's panel in the shared document lets Window_Loaded repaint it when
            // the plot flags are reset.
            m_StaticPileAnalysisDocuments.objforpanelpaint = obj1;
    }
        /// <summary>
        /// Soil Data window load event
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // The unit label ABBR2/ABBR0^3 is shared by As, Bs and pile point, matching the
                // Convs1 factor used to convert those three values.
                string ABBR_As = m_StaticPileAnalysisDocuments.ABBR2 + "/" + m_StaticPileAnalysisDocuments.ABBR0 + "^3";
                Asunit.Content = ABBR_As;
                BSunit.Content = ABBR_As;
                Plasticlimitunit.Content = m_StaticPileAnalysisDocuments.ABBR10;
                pilepointunit.Content = ABBR_As;
                // Convs is Conv2/Conv0² and converts shear transfer; Convs1 is Conv2/Conv0³ and
                // converts As, Bs and pile point. Stored values are divided by these for display
                // and multiplied back on OK. For example, with Conv2 = 2 and Conv0 = 0.5, Convs1
                // is 16, so a stored As of 32 displays as 2.
                double Convs = m_StaticPileAnalysisDocuments.Conv2 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0;
                double Convs1 = m_StaticPileAnalysisDocuments.Conv2 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0;
                grid = (DataGridView)this.FindName("gridView");
                // gridappearence must run first, because it creates the five columns and eleven
                // rows that are indexed below.
                gridappearence();
                soilAS.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.As / Convs1);
                soilBs.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.Bs / Convs1);
                soilExponent.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.Expo);
                soilPlasticLimit.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.xmax / m_StaticPileAnalysisDocuments.Conv10);
                soilPilePoint.Text = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.point_submod / Convs1);
                // Only rows 0 to 9 receive segment data; the eleventh row stays blank.
                for (int i = 0; i < 10; i++)
                {
                    grid[3, i].Value = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.shear_transfer[i] / Convs);
                    grid[4, i].Value = Validations.DisplayFormatDoubleValue(m_StaticPileAnalysisDocuments.pile.slip[i] / m_StaticPileAnalysisDocuments.Conv10);
                }
                // The snapshot is read back from the displayed cell text rather than taken from
                // the raw stored values, so the comparison in OK starts from what the user saw.
                for (int i = 0; i < 10; i++)
                {
                    Checkedit_shear_transfer[i] = Convert.ToDouble(grid[3, i].Value);
                    Checkedit_slip[i] = Convert.ToDouble(grid[4, i].Value);
                }
                // Each segment spans a tenth of the pile length, divided by Conv0 and padded to
                // eight characters with two decimals. With a pile length of 50 and Conv0 = 1, row
                // 0 reads 0.00 to 5.00 and row 3 reads 15.00 to 20.00. The shared buf field is
                // overwritten on each step.
                for (int i = 0; i < 10; i++)
                {
                    m_StaticPileAnalysisDocuments.buf = String.Format("{0,8:f2}", ((m_StaticPileAnalysisDocuments.pile.pile_length / 10.0) * i) / m_StaticPileAnalysisDocuments.Conv0);
                    grid[1, i].Value = m_StaticPileAnalysisDocuments.buf;
                    m_StaticPileAnalysisDocuments.buf = String.Format("{0,8:f2}", ((m_StaticPileAnalysisDocuments.pile.pile_length / 10.0) * (i + 1)) / m_StaticPileAnalysisDocuments.Conv0);
                    grid[2, i].Value = m_StaticPileAnalysisDocuments.buf;
                }

                // Greys the three read-only columns and keeps them grey with black text even when
                // selected, including the blank eleventh row.
                for (int i = 0; i < grid.RowCount; i++)
                {
                    grid[0, i].Style.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[0, i].Style.SelectionBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[0, i].Style.SelectionForeColor = System.Drawing.Color.Black;

                    grid[1, i].Style.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[1, i].Style.SelectionBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[1, i].Style.SelectionForeColor = System.Drawing.Color.Black;

                    grid[2, i].Style.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[2, i].Style.SelectionBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
                    grid[2, i].Style.SelectionForeColor = System.Drawing.Color.Black;
                }

                // When bmpFlag is clear, the shear, moment and solved flags are reset and the
                // stored panel is repainted. bmpFlag is then set, so later loads skip this block
                // until it is cleared again.
                if (!StaticPileAnalysisDocuments.bmpFlag)
                {
                    StaticPileAnalysisDocuments.PlotShear = false;
                    StaticPileAnalysisDocuments.PlotMoment = false;
                    StaticPileAnalysisDocuments.solved = false;
                    StaticPileAnalysisDocuments.bmpFlag = true;
                    m_StaticPileAnalysisDocuments.objforpanelpaint.Refresh();
                }                
                soilAS.Focus();
            }
            catch (Exception)
            {
                // Any failure while filling the fields leaves the window open, with only the
                // fields set before the exception filled in.
                System.Windows.MessageBox.Show("Error in assigning the field", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// OK button click event
        /// </summary>
        private void OK(object sender, RoutedEventArgs e)
        {
            try
            {
                // All five text boxes must return -1 from InputKeyValidate before any grid check
                // or store runs.
                if (Validations.InputKeyValidate(soilAS) == -1)
                {
                    if (Validations.InputKeyValidate(soilBs) == -1)
                    {
                        if (Validations.InputKeyValidate(soilExponent) == -1)
                        {
                            if (Validations.InputKeyValidate(soilPlasticLimit) == -1)
                            {
                                if (Validations.InputKeyValidate(soilPilePoint) == -1)
                                {
                                    m_StaticPileAnalysisDocuments = StaticPileAnalysisDocuments.Instance;

                                    double Convs = m_StaticPileAnalysisDocuments.Conv2 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0;

                                    double Convs2 = m_StaticPileAnalysisDocuments.Conv2 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0 / m_StaticPileAnalysisDocuments.Conv0;

                                    // CommitEdit pushes a cell that is still being edited into its
                                    // Value, so the checks below see the latest typed text.
                                    grid.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);

                                    // Clears any selection in the shear and slip columns so that
                                    // only a cell failing a check below ends up highlighted.
                                    for (int ii = 3; ii < grid.ColumnCount; ii++)
                                        for (int jj = 0; jj < grid.RowCount; jj++)
                                            grid[ii, jj].Selected = false;
                                    for (int ii = 3; ii < grid.ColumnCount; ii++)
                                        for (int jj = 0; jj < grid.RowCount; jj++)
                                        {
                                            double dresult = 0;
                                            if ((grid[ii, jj].Value) != null)
                                            {
                                                if (!(double.TryParse(grid[ii, jj].Value.ToString(), out dresult)))
                                                {
                                                    // A non-numeric cell is cleared and selected, the
                                                    // error is shown owned by the main window, and focus
                                                    // goes back to the grid.
                                                    grid[ii, jj].Value = null;
                                                    grid[ii, jj].Selected = true;
                                                    ErrorMessage error = new ErrorMessage("value must be numeric.");
                                                    error.Owner = System.Windows.Application.Current.MainWindow;
                                                    error.Title = "Error";
                                                    error.ShowDialog();
                                                    grid.Focus();
                                                    return;
                                                }
                                                double.TryParse(grid[ii, jj].Value.ToString(), out dresult);
                                                // Values above 999999999 are cleared, selected and
                                                // reported in the same way.
                                                if (dresult > 999999999)
                                                {
                                                    grid[ii, jj].Value = null;
                                                    grid[ii, jj].Selected = true;
                                                    ErrorMessage error = new ErrorMessage("Value can't to be so big.");
                                                    error.Owner = System.Windows.Application.Current.MainWindow;
                                                    error.Title = "Error";
                                                    error.ShowDialog();
                                                    grid.Focus();
                                                    return;
                                                }
                                                // A negative value is selected and reported but left
                                                // in the cell, and focus is not moved back to the
                                                // grid.
                                                if (dresult < 0)
                                                {
                                                    grid[ii, jj].Selected = true;
                                                    ErrorMessage error = new ErrorMessage("Value must be positive.");
                                                    error.Owner = System.Windows.Application.Current.MainWindow;
                                                    error.Title = "Error";
                                                    error.ShowDialog();
                                                    return;
                                                }
                                            }
                                        }
                                    // Bs, exponent, plastic limit and pile point go through
                                    // TextBoxValidation, the exponent and plastic limit with the
                                    // limits 0.39999 and 1.0. As is not passed to this check.
                                    if (!Validations.TextBoxValidation(soilBs))
                                    {
                                        return;
                                    }
                                    if (!Validations.TextBoxValidation(soilExponent, 0.39999, 1.0))
                                    {
                                        return;
                                    }
                                    if (!Validations.TextBoxValidation(soilPlasticLimit, 0.39999, 1.0))
                                    {
                                        return;
                                    }
                                    if (!Validations.TextBoxValidation(soilPilePoint))
                                    {
                                        return;
                                    }
                                    // Empty As and exponent text store 0. Bs, plastic limit and
                                    // pile point are converted directly, so empty or unparsable
                                    // text there throws a FormatException, which the catch below
                                    // reports without closing the window.
                                    if (soilAS.Text.Length > 0)
                                    {
                                        // Multiplying by Convs2, the same factor as Convs1 on
                                        // load, restores the stored unit: a displayed 2 with
                                        // Convs2 = 16 stores 32 again.
                                        m_StaticPileAnalysisDocuments.pile.As = (Convert.ToDouble(soilAS.Text)) * Convs2;
                                    }
                                    else
                                    {
                                        m_StaticPileAnalysisDocuments.pile.As = 0;
                                    }
                                    m_StaticPileAnalysisDocuments.pile.Bs = (Convert.ToDouble(soilBs.Text)) * Convs2;
                                    if (soilExponent.Text.Length > 0)
                                    {
                                        m_StaticPileAnalysisDocuments.pile.Expo = Convert.ToDouble(soilExponent.Text);
                                    }
                                    else
                                    {
                                        m_StaticPileAnalysisDocuments.pile.Expo = 0;
                                    }

                                    m_StaticPileAnalysisDocuments.pile.xmax = (Convert.ToDouble(soilPlasticLimit.Text)) * m_StaticPileAnalysisDocuments.Conv10;

                                    m_StaticPileAnalysisDocuments.pile.point_submod = (Convert.ToDouble(soilPilePoint.Text)) * Convs2;
                                    // Segments are stored one at a time; a negative value was
                                    // refused above, before anything was stored.
                                    for (int i = 0; i < 10; i++)
                                    {
                                        // Shear uses Convs and slip uses Conv10, mirroring the
                                        // divisions done in Window_Loaded.
                                        m_StaticPileAnalysisDocuments.pile.shear_transfer[i] = (Convert.ToDouble(grid[3, i].Value)) * Convs;
                                        m_StaticPileAnalysisDocuments.pile.slip[i] = (Convert.ToDouble(grid[4, i].Value)) * m_StaticPileAnalysisDocuments.Conv10;
                                    }
                                    for (int i = 0; i < 10; i++)
                                    {
                                        // Any difference between the load snapshot and the current
                                        // cell text sets checkedit.
                                        int estr = String.Compare(Convert.ToString(Checkedit_shear_transfer[i]), Convert.ToString(grid[3, i].Value));
                                        if (estr != 0)
                                        {
                                            StaticPileAnalysisDocuments.checkedit = true;
                                        }
                                        estr = String.Compare(Convert.ToString(Checkedit_slip[i]), Convert.ToString(grid[4, i].Value));
                                        if (estr != 0)
                                        {
                                            StaticPileAnalysisDocuments.checkedit = true;
                                        }
                                    }

                                    // After storing, checkedit is set and the shear, moment and
                                    // solved flags are cleared in the shared document.
                                    StaticPileAnalysisDocuments.checkedit = true;
                                    StaticPileAnalysisDocuments.PlotShear = false;
                                    StaticPileAnalysisDocuments.PlotMoment = false;
                                    StaticPileAnalysisDocuments.solved = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during conversion or validation shows a format error and returns,
                // so the window stays open.
                System.Windows.MessageBox.Show("Input fields are not in correct format", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Reached only when no return above was taken.
            this.Close();
        }

        /// <summary>
        /// Close Button click event
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            // Closes without storing; the values in the text boxes and grid are not written to the
            // pile.
            this.Close();
        }
        /// <summary>
        /// Structure - Grid formatting
        /// </summary>
        public void gridappearence()
        {
            try
            {
                // Builds five columns: segment number, from depth, to depth, shear in
                // ABBR2/ABBR0^2 units, and slip in ABBR10 units.
                grid.RowHeadersVisible = false;
                string ABBR_As1 = m_StaticPileAnalysisDocuments.ABBR2 + "/" + m_StaticPileAnalysisDocuments.ABBR0 + "^2";
                grid.Columns.Add("Seg", "Seg");
                grid.Columns.Add("From", "From");
                grid.Columns.Add("To", "To");
                grid.Columns.Add("Shear", "Shear( " + ABBR_As1 + " )");
                grid.Columns.Add("Slip", "Slip( " + m_StaticPileAnalysisDocuments.ABBR10 + " )");
             
                grid.Columns[0].Width = 43;
                grid.Columns[1].Width = 66;
                grid.Columns[2].Width = 66;
                grid.Columns[3].Width = 126;
                grid.Columns[4].Width = 83;

                // Eleven rows are created, but only the first ten receive segment numbers and
                // read-only locks on their first three cells.
                grid.RowCount = 11;

                grid.AllowUserToResizeColumns = false;
                grid.AllowUserToResizeRows = false;
                grid.AllowUserToAddRows = false;

                grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

                for (int i = 0; i <= 9; i++)
                {
                    grid[0, i].Value = i + 1;
                    grid[0, i].ReadOnly = true;
                    grid[1, i].ReadOnly = true;
                    grid[2, i].ReadOnly = true;
                }

                grid[0, 0].Selected = false;

                grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.Font, System.Drawing.FontStyle.Bold);
                grid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(230, 235, 230);

                // Sorting is disabled so that row i always stays segment i, which Window_Loaded
                // and OK rely on when mapping rows to array indexes.
                for (int i = 0; i < 5; i++)
                {                    
                    grid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            catch (Exception)
            {                
            }
        }
        /// <summary>
        /// Integer value validation event
        /// </summary>
        private void IntegerValue(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Key filtering is left to Validations; the as cast passes null when the sender is not
            // a WPF TextBox.
            Validations.InputIntegerValueOnly(sender as System.Windows.Controls.TextBox, e);
        }
        /// <summary>
        /// Float value validation event
        /// </summary>
        private void FloatValue(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Same delegation as IntegerValue, but filtering for floating-point input.
            Validations.InputFloatValueOnly(sender as System.Windows.Controls.TextBox, e);
        }
        /// <summary>
        /// Window key up event
        /// </summary>
        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the dialog like Cancel, storing nothing; all other keys are ignored.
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

        /// <summary>
        /// Handling DataError, even with an empty body, stops the DataGridView from showing its
        /// default error dialog for cell value errors.
        /// </summary>
        private void gridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        /// <summary>
        /// Grid value validation
        /// </summary>
        private int validateGridCell(string str)
        {
            // Returns 1 at the first character that is neither a digit nor a dot, after showing a
            // warning box, and returns 0 otherwise. An empty string returns 0, and a null string
            // also ends with 0 through the catch. Signs, exponents and commas are rejected, while
            // any number of dots passes.
            try
            {
                int decimalentry = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    if ((str[i] >= '0') && (str[i] <= '9') || (str[i] == '.'))
                    {

                    }
                    else
                    {
                        string inputmsg = " Invalid input-> ";
                        inputmsg += str[i];
                        System.Windows.MessageBox.Show("Please enter float value", "Message", MessageBoxButton.OK, MessageBoxImage.Warning);

                        decimalentry = 1;
                        break;
                    }

                    if (decimalentry == 1)
                    {
                        return decimalentry;
                    }
                }
                return decimalentry;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Selecting all text on focus lets typing replace the whole value; the other four text
        /// boxes do the same.
        /// </summary>
        private void soilAS_GotFocus(object sender, RoutedEventArgs e)
        {
            soilAS.SelectionStart = 0;
            soilAS.SelectionLength = soilAS.Text.Length;
        }

        private void soilBs_GotFocus(object sender, RoutedEventArgs e)
        {
            soilBs.SelectionStart = 0;
            soilBs.SelectionLength = soilBs.Text.Length;
        }

        private void soilExponent_GotFocus(object sender, RoutedEventArgs e)
        {
            soilExponent.SelectionStart = 0;
            soilExponent.SelectionLength = soilExponent.Text.Length;
        }

        private void soilPlasticLimit_GotFocus(object sender, RoutedEventArgs e)
        {

            soilPlasticLimit.SelectionStart = 0;
            soilPlasticLimit.SelectionLength = soilPlasticLimit.Text.Length;
        }

        private void soilPilePoint_GotFocus(object sender, RoutedEventArgs e)
        {
            soilPilePoint.SelectionStart = 0;
            soilPilePoint.SelectionLength = soilPilePoint.Text.Length;
        }
    }
}
