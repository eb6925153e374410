using System.Windows;

namespace SPA
{
    /// <summary>
    /// A message with an OK button: the message window with its Yes button named OK and the
    /// other two hidden.
    /// </summary>
    public class ErrorMessage : DisplayMessage
    {
        public ErrorMessage(string message)
            : base(message)
        {
            btnYes.Content = "OK";
            btnNo.Visibility = Visibility.Collapsed;
            btnCancel.Visibility = Visibility.Collapsed;
        }
    }
}
