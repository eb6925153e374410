using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SPA
{
    /// <summary>
    /// Number formatting and the checks the dialogs run on their text boxes.
    /// </summary>
    public static class Validations
    {
        /// <summary>
        /// The text shown in the boxes and written to .spa files: three decimals, the most the key
        /// filters let the user type.
        /// </summary>
        public static string DisplayFormatDoubleValue(double value)
        {
            return String.Format("{0:f3}", value);
        }

        /// <summary>
        /// Gives -1 when the text holds only what a number may: digits, one point and a leading
        /// minus. Otherwise it tells the user, selects the box and gives the position of the first
        /// bad character.
        /// </summary>
        public static int InputKeyValidate(TextBox box)
        {
            string text = box.Text;
            bool point = false;
            for (int i = 0; i < text.Length; i++)
            {
                if ((text[i] >= '0' && text[i] <= '9') || (text[i] == '-' && i == 0))
                {
                    continue;
                }
                if (text[i] == '.' && !point)
                {
                    point = true;
                    continue;
                }
                ShowError("Invalid input: " + text[i] + " - please enter a number.");
                box.Focus();
                box.SelectAll();
                return i;
            }
            return -1;
        }

        /// <summary>
        /// False, after telling the user, when the box is empty.
        /// </summary>
        public static bool TextBoxValidation(TextBox box)
        {
            if (box.Text.Trim().Length == 0)
            {
                ShowError("Please enter a value.");
                box.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// As above, and false when the number lies outside min..max, both included. A text that
        /// is no number throws.
        /// </summary>
        public static bool TextBoxValidation(TextBox box, double min, double max)
        {
            if (!TextBoxValidation(box))
            {
                return false;
            }
            double value = Convert.ToDouble(box.Text);
            if (value < min || value > max)
            {
                ShowError("Value must lie between " + DisplayFormatDoubleValue(min) + " and " + DisplayFormatDoubleValue(max) + ".");
                box.Focus();
                box.SelectAll();
                return false;
            }
            return true;
        }

        /// <summary>
        /// KeyDown filter letting only digits and the editing and moving keys through.
        /// </summary>
        public static void InputIntegerValueOnly(TextBox box, KeyEventArgs e)
        {
            FilterKey(box, e, false, false);
        }

        /// <summary>
        /// As InputIntegerValueOnly, and one point with at most three digits after it.
        /// </summary>
        public static void InputFloatValueOnly(TextBox box, KeyEventArgs e)
        {
            FilterKey(box, e, true, false);
        }

        /// <summary>
        /// As InputFloatValueOnly, and a leading minus.
        /// </summary>
        public static void InputSignedFloatValueOnly(TextBox box, KeyEventArgs e)
        {
            FilterKey(box, e, true, true);
        }

        public static int countdecimal(TextBox box)
        {
            int count = 0;
            foreach (char c in box.Text)
            {
                if (c == '.')
                {
                    count++;
                }
            }
            return count;
        }

        public static int checkDigitsAfterDecimal(TextBox box)
        {
            int point = box.Text.IndexOf('.');
            return point < 0 ? 0 : box.Text.Length - point - 1;
        }

        /// <summary>
        /// Whether the box's text differs from the stored one.
        /// </summary>
        public static bool focusCalled(TextBox box, string stored)
        {
            return box.Text != stored;
        }

        /// <summary>
        /// Marks the key handled unless it is an editing key or leaves a text that a number may
        /// hold. The text is judged as the key would leave it, since typing replaces the
        /// selection.
        /// </summary>
        private static void FilterKey(TextBox box, KeyEventArgs e, bool point, bool minus)
        {
            if (IsEditingKey(e.Key))
            {
                return;
            }
            string typed = null;
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                typed = "0";
            }
            else if (point && (e.Key == Key.Decimal || e.Key == Key.OemPeriod))
            {
                typed = ".";
            }
            else if (minus && (e.Key == Key.Subtract || e.Key == Key.OemMinus))
            {
                typed = "-";
            }
            if (typed == null)
            {
                e.Handled = true;
                return;
            }
            string text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, typed);
            int at = text.IndexOf('.');
            if (text.LastIndexOf('-') > 0 || at != text.LastIndexOf('.') || (at >= 0 && text.Length - at - 1 > 3))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The keys that move the caret or edit the text, which every key filter lets through.
        /// </summary>
        public static bool IsEditingKey(Key key)
        {
            return key == Key.Tab || key == Key.Back || key == Key.Delete || key == Key.Left || key == Key.Right
                || key == Key.Home || key == Key.End || key == Key.Return || key == Key.Escape;
        }

        private static void ShowError(string message)
        {
            ErrorMessage error = new ErrorMessage(message);
            error.Owner = Application.Current.MainWindow;
            error.Title = "Error";
            error.ShowDialog();
        }
    }
}
