/*
 * A login page that fills its fields from saved settings when created, decrypting the stored
 * password. Its properties read and write the controls directly. The main window reads them to
 * save the settings and to connect.
 */
using System;
using System.Windows.Controls;
using SIC = TORVIVANData.Helper.Convert;

namespace VMInfoFace.Win.Pages
{
    /// <summary>
    /// Interaction logic for PageLogin.xaml
    /// </summary>
    public partial class PageLogin : Page
    {
        public PageLogin()
        {
            InitializeComponent();

            EditServer.Text = Properties.Settings.Default.VServer;
            EditUser.Text = Properties.Settings.Default.VUser;
            // Reverses the Encrypt applied when MainWindow saves the password.
            EditPassword.Password = SIC.Decrypt(Properties.Settings.Default.VPassword);
            // IsChecked is nullable; the Summary getter casts it to bool, which throws if it is
            // ever null.
            EditSummary.IsChecked = Properties.Settings.Default.VSummary;
        }

        #region Property
        
        /// <summary>
        /// EditServer.Text
        /// </summary>
        public string Server { get => EditServer.Text; set => EditServer.Text = value; }
        
        /// <summary>
        /// EditUser.Text
        /// </summary>
        public string User { get => EditUser.Text; set => EditUser.Text = value; }
        
        /// <summary>
        /// EditPassword.Password
        /// </summary>
        public string Password { get => EditPassword.Password; set => EditPassword.Password = value; }

        /// <summary>
        /// EditSummary.IsChecked
        /// </summary>
        public bool Summary { get => (bool)EditSummary.IsChecked; set => EditSummary.IsChecked = value; }
        #endregion
    }
}
