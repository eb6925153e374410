using System.Windows;

namespace SPA
{
    /// <summary>
    /// A question with Yes and No only: whichBtnClick gives 1 for Yes and 2 for No.
    /// </summary>
    public class ClosingMessage : DisplayMessage
    {
        public ClosingMessage(string message)
            : base(message)
        {
            btnCancel.Visibility = Visibility.Collapsed;
        }
    }
}
