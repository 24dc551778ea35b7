/*
 * Lists the networks in a network configuration file, one name, tab and bandwidth line each. The
 * path comes from the LastNetworkConfigFile setting or from a file dialog that writes the choice
 * back to it. MainWindow passes the same setting to VCenter.GetMachines. The constructor only
 * shows the path; Read must be called to load the file.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using TORVIVANWin.Helper;
using VMInfoFace.Network;


namespace VMInfoFace.Win.Pages
{
    /// <summary>
    /// Interaction logic for PageNetwork.xaml
    /// </summary>
    public partial class PageNetwork : Page
    {
        public PageNetwork()
        {
            InitializeComponent();

            TextPath.Text = Properties.Settings.Default.LastNetworkConfigFile;
        }

        private void ButtonPath_Click(object sender, RoutedEventArgs e)
        {
            SetPath();
        }
        private void SetPath()
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Network configuration files (*.cfg)|*.cfg|All files (*.*)|*.*";
                dialog.FilterIndex = 0;
                // ShowDialog returns a nullable bool that is true only when a file is confirmed;
                // cancelling leaves the path and setting unchanged.
                if ((bool)dialog.ShowDialog())
                {
                    Properties.Settings.Default.LastNetworkConfigFile = dialog.FileName;
                    TextPath.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                Message.Show(ref ex, null, "");
            }
        }
        /// <summary>
        /// Prompts when no path is known. If the prompt is cancelled the path stays empty and
        /// nothing loads. It opens the file named by the setting, which the constructor and SetPath
        /// keep equal to TextPath.
        /// </summary>
        public void Read()
        {
            if (TextPath.Text.Length == 0)
            {
                SetPath();
            }
            if (TextPath.Text.Length > 0)
            {
                Open(Properties.Settings.Default.LastNetworkConfigFile);
            }
        }
        /// <summary>
        /// A file that fails to open or parse is reported in a message box, and the previous text
        /// stays.
        /// </summary>
        private void Open(string pFileName)
        {
            try
            {
                VMInfoFace.Network.Configuration data = new VMInfoFace.Network.Configuration(pFileName);
                StringBuilder text = new StringBuilder();

                foreach (VMInfoFace.Data.Network iNetwork in data.Networks)
                {
                    text.AppendLine(iNetwork.Name + "\t" + iNetwork.Bandwidth.ToString());
                }

                TextContent.Text = text.ToString();
            }
            catch (Exception ex)
            {
                Message.Show(ref ex, null, "");
            }
        }
    }
}
