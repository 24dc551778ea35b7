using System;
using System.Windows;

namespace TORVIVANWin.Helper
{
    /// <summary>
    /// Message boxes of the program
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Shows an error: the text, then the messages of the exception and its inner exceptions
        /// </summary>
        /// <param name="pException">The error</param>
        /// <param name="pOwner">Owner window, or null</param>
        /// <param name="pText">Text before the error's description</param>
        public static void Show(ref Exception pException, Window pOwner, string pText)
        {
            string text = pText;
            // Messages follow pText from the outer exception inward, each on a new line.
            for (Exception exception = pException; exception != null; exception = exception.InnerException)
            {
                text += Environment.NewLine + exception.Message;
            }

            // Trim drops the leading newline when pText is empty, as in MainWindow.OnClosing. A
            // null owner shows the box without tying it to a window.
            if (pOwner == null)
                MessageBox.Show(text.Trim(), "VMInfoFace", MessageBoxButton.OK, MessageBoxImage.Error);
            else
                MessageBox.Show(pOwner, text.Trim(), "VMInfoFace", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
