/*
 * The main window builds one tab per Tabs value except none, each hosting a Frame with a login
 * page or a list-details page, and keeps the frames in Frames by tab. The machines ribbon button
 * saves the login fields to settings, calls VCenter.GetMachines, then fills the datacenter,
 * machine and folder pages from VCenter's collections. It stops at the first step that throws and
 * shows that message in the status line. Selecting a machine turns its Details into a fixed-width
 * report. Every status update forces a render and pauses half a second, so progress shows while
 * the UI thread is busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using SIC = TORVIVANData.Helper.Convert;

using VMInfoFace.Data;
using VMInfoFace.Win.Pages;

using TORVIVANWin.Helper.Pages;
using TORVIVANData.Helper.Interface;
using TORVIVANWin.Helper;
using System.Windows.Threading;

namespace VMInfoFace.Win
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Enumeration

        /// <summary>
        /// With none at -1, Login to Folder take the values 0 to 3. Because none is skipped when
        /// the tabs are built, these values match the tab indices.
        /// </summary>
        enum Tabs { none = -1, Login, Machine, Datacenter, Folder }
        #endregion

        #region Property

        /// <summary>
        /// Filled once by InitializeFrame. Later code casts Frames[tab].Content to the page type
        /// chosen there.
        /// </summary>
        Dictionary<Tabs, Frame> Frames { get; set; }
        #endregion

        #region Method

        #region Construction

        public MainWindow()
        {
            InitializeComponent();
            // The tabs must exist before the saved index below is applied.
            InitializeFrame();

            // Restores the last open tab. TabMain_SelectionChanged keeps the setting current, and
            // OnClosing persists it.
            TabMain.SelectedIndex = Properties.Settings.Default.TabPageIndex;
            StatusBarVersion.Content = "Program Version: " + App.Version;

            SetForm();
        }
        private void SetForm()
        {
            RibbonMain.Title = "";
            StatusBarServer.Content = "no server connected";
            StatusBarUser.Content = "no user logged";

            StatusInformation.Text = "";
        }

        private void TabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only changes the setting in memory. It reaches disk on the next Save, at login or on
            // close.
            Properties.Settings.Default.TabPageIndex = TabMain.SelectedIndex;
        }
        private void InitializeFrame()
        {
            Frames = new Dictionary<Tabs, Frame>();

            Tabs tab;
            TabItem item;
            Frame frame;
            PageListDetails pageListDetails;

            // GetNames returns names ordered by value, so the tabs appear as Login, Machine,
            // Datacenter, Folder.
            foreach (string iEnum in Enum.GetNames(typeof(Tabs)))
            {
                if (iEnum != Tabs.none.ToString())
                {
                    tab = TORVIVANData.Helper.Enumeration.Parse<Tabs>(iEnum);

                    item = new TabItem() { Header = tab.ToString() };
                    // Hiding the navigation UI shows the page without back and forward controls.
                    frame = new Frame()
                    {
                        Name = "Frame" + tab.ToString(),
                        NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden
                    };

                    // Only the Machine page subscribes to Selected, so only machine items get the
                    // formatted report.
                    switch (tab)
                    {
                        case Tabs.Login:
                            frame.Content = new PageLogin();
                            break;
                        case Tabs.Machine:
                            pageListDetails = new PageListDetails();
                            pageListDetails.Selected += PageMachine_Selected;
                            frame.Content = pageListDetails;
                            break;
                        case Tabs.Datacenter:
                            frame.Content = new PageListDetails();
                            break;
                        case Tabs.Folder:
                            frame.Content = new PageListDetails();
                            break;
                        case Tabs.none:
                            break;
                    }

                    Frames.Add(tab, frame);

                    item.Content = frame;
                    TabMain.Items.Add(item);
                }
            }
        }
        private void SetPageListDetails(string pStatusInformation, Tabs pTab, IList<IListDetails> pList)
        {
            try
            {
                SetStatusInformation(pStatusInformation);

                PageListDetails page = (PageListDetails)Frames[pTab].Content;
                if (pList != null)
                {
                    page.Items = pList.ToList();
                }
            }
            catch (Exception e)
            {
                SetStatusInformation(GetExceptionMessage(e));
            }
        }
        #endregion

        #region PageMachine

        /// <summary>
        /// Rewrites the selected machine's Details into an aligned report, with any original
        /// Details appended under a Summary heading.
        /// </summary>
        private void PageMachine_Selected(PageListDetails pPageListDetails, IListDetails pItem)
        {
            StringBuilder information = new StringBuilder();
            // Assumes the Machine page holds Machine objects, as RibbonButtonMachines_Click loads
            // it.
            Machine item = (Machine)pItem;
            // the report is already built: it starts with the name and holds the summary
            if (pItem.Details.StartsWith(item.Name + Environment.NewLine))
            {
                return;
            }

            information.AppendLine(item.Name);
            information.AppendLine(GetLabel("Datacenter:") + item.Datacenter);
            information.AppendLine(GetLabel("Path:") + item.Path);
            information.AppendLine(GetLabel("OS:") + item.OS);
            information.AppendLine(GetLabel("CPU:") + GetValue(item.CPU));
            information.AppendLine(GetLabel("RAM in MB:") + GetValue(item.RAM));
            information.AppendLine(GetLabel("Dedicated graphics card:") + item.GraphicsCard.ToString());
            information.AppendLine(GetLabel("Screen width x height:") + item.Screen.Width.ToString() + " x " + item.Screen.Height.ToString());
            information.AppendLine(GetLabel("HD in MB:") + GetValue(item.HD));
            information.AppendLine(GetLabel("Network name:") + item.NetworkName);
            information.AppendLine(GetLabel("Network Adapters:") + GetValue(item.NetworkAdapter));
            information.AppendLine(GetLabel("Network Bandwidth:") + GetValue(item.NetworkBandwidth));
            information.AppendLine(GetLabel("Host Name:") + item.HostName);
            information.AppendLine(GetLabel("IP:") + item.IP);
            information.AppendLine(GetLabel("IPs:"));
            foreach (string iIP in item.IPs)
            {
                information.AppendLine(GetLabel(" ") + iIP);
            }
            information.AppendLine("Disks:");
            foreach (string iDisk in item.Disks)
            {
                information.AppendLine(GetLabel(" ") + iDisk);
            }
            information.AppendLine("Storages in MB:");
            foreach (Storage iStorage in item.Storages)
            {
                // Pads so that name, spaces and capacity total 35 characters, right-aligning
                // capacities. Example: "ds1" with 2048 gives 35 - (3 + 4) = 28 spaces. Math.Max
                // keeps the count from going negative for long entries, because new string throws
                // on a negative count.
                information.AppendLine(GetLabel(" ") + iStorage.Name + ": " + new string(' ', Math.Max(0, 35 - (iStorage.Name.Length + iStorage.Capacity.ToString().Length))) + iStorage.Capacity.ToString());
            }

            // Appends the Summary block only when the machine came with non-empty Details.
            if (item.Details.Length > 0)
            {
                information.AppendLine(new string('-', 50));
                information.AppendLine("Summary");
                information.AppendLine(pItem.Details);
            }

            pItem.Details = information.ToString();
        }
        /// <summary>
        /// Pads labels to 27 characters so values line up. Example: "IP:" gets 24 spaces. Longer
        /// labels come back unchanged. Any exception is returned as text, so the report is still
        /// built.
        /// </summary>
        private string GetLabel(string pLabel)
        {
            int maxLength = 27;
            try
            {
                if (pLabel.Length < maxLength)
                {
                    return pLabel + new string(' ', maxLength - pLabel.Length);
                }
                else
                {
                    return pLabel;
                }
            }
            catch (Exception e)
            {
                return "#Exception (GetLabel): " + e.Message;
            }
        }
        /// <summary>
        /// Right-aligns numbers in a 20-character column. Example: 4096 gets 16 spaces. A number
        /// longer than 20 characters makes new string throw; that exception, or one from a null
        /// value, becomes the returned text.
        /// </summary>
        private string GetValue(object pValue)
        {
            int maxLength = 20;
            try
            {
                if (SIC.IsNumber(pValue))
                {
                    return new string(' ', maxLength - pValue.ToString().Length) + pValue.ToString();
                }
                else
                {
                    return pValue.ToString();
                }
            }
            catch (Exception e)
            {
                return "#Exception (GetValue): " + e.Message;
            }
        }
        #endregion

        #region Event
        
        #region MenuItemExit_Click
        
        /// <summary>
        /// Close runs OnClosing, which saves the settings.
        /// </summary>
        private void MenuItemExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region RibbonButtonMachines_Click

        /// <summary>
        /// Saves the login, reads from the server, then fills the datacenter, machine and folder
        /// pages. Each step has its own try, and a failure shows its message and returns. Later
        /// pages then keep their old items, and the status bar server and user stay unchanged.
        /// </summary>
        private void RibbonButtonMachines_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetStatusInformation("Login vSphere server and start read ...");

                PageLogin page = (PageLogin)Frames[Tabs.Login].Content;

                try
                {
                    SetStatusInformation("Save setting...");

                    Properties.Settings.Default.VServer = page.Server;
                    Properties.Settings.Default.VUser = page.User;
                    // Stored encrypted; PageLogin decrypts it when it is created.
                    Properties.Settings.Default.VPassword = SIC.Encrypt(page.Password);
                    Properties.Settings.Default.VSummary = page.Summary;
                    Properties.Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    SetStatusInformation(GetExceptionMessage(ex));
                    return;
                }

                try
                {
                    SetStatusInformation("Get vSphere server...");

                    // Reads the edit controls directly, which hold the same values the Server,
                    // User and Password properties return.
                    VCenter.GetMachines(page.EditServer.Text,
                                      page.EditUser.Text,
                                      page.EditPassword.Password,
                                      page.Summary,
                                      false,
                                      Properties.Settings.Default.LastNetworkConfigFile);
                }
                catch (Exception ex)
                {
                    SetStatusInformation(GetExceptionMessage(ex));
                    return;
                }

                PageListDetails pageListDetails;

                try
                {
                    SetStatusInformation("Put datacenter list...");

                    pageListDetails = (PageListDetails)Frames[Tabs.Datacenter].Content;
                    // A null collection leaves the page's previous items in place.
                    if (VCenter.Datacenters != null)
                    {
                        // Cast throws InvalidCastException if an element does not implement
                        // IListDetails; the catch below reports it.
                        pageListDetails.Items = VCenter.Datacenters.Cast<IListDetails>().ToList();
                    }
                }
                catch (Exception ex)
                {
                    SetStatusInformation(GetExceptionMessage(ex));
                    return;
                }

                try
                {
                    SetStatusInformation("Put machine list...");

                    pageListDetails = (PageListDetails)Frames[Tabs.Machine].Content;
                    if (VCenter.Machines != null)
                    {
                        pageListDetails.Items = VCenter.Machines.Cast<IListDetails>().ToList();
                    }
                }
                catch (Exception ex)
                {
                    SetStatusInformation(GetExceptionMessage(ex));
                    return;
                }

                try
                {
                    SetStatusInformation("Put folder list...");

                    pageListDetails = (PageListDetails)Frames[Tabs.Folder].Content;
                    if (VCenter.Folders != null)
                    {
                        pageListDetails.Items = VCenter.Folders.Cast<IListDetails>().ToList();
                    }
                }
                catch (Exception ex)
                {
                    SetStatusInformation(GetExceptionMessage(ex));
                    return;
                }

                SetStatusInformation("Put information about server...");

                // Reached only when every step above succeeded.
                StatusBarServer.Content = page.Server;
                StatusBarUser.Content = page.User;

                SetStatusInformation("Read finished");
            }
            catch (Exception ex)
            {
                SetStatusInformation(GetExceptionMessage(ex));
            }
        }
        #endregion

        #region RibbonButtonNetwork_Click

        private void RibbonButtonNetwork_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetStatusInformation("... not implement ...");

                // Read runs before the dialog opens, so the file prompt and loading happen first.
                Window window = new Window() { Content = new PageNetwork() };
                ((PageNetwork)window.Content).Read();
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                SetStatusInformation(GetExceptionMessage(ex));
            }
        }
        #endregion

        #region Window_Closing

        /// <summary>
        /// Persists all settings, including the tab index. A save failure is shown but does not
        /// cancel the close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Properties.Settings.Default.Save();
                
            }
            catch (Exception ex)
            {
                Message.Show(ref ex, null, "");
            }

            base.OnClosing(e);
        }
        
        /// <summary>
        /// The read runs on the UI thread, so the text would not appear until the handler ended.
        /// Both the Invoke and Refresh push a Render-priority pass. The sleep then blocks the UI
        /// for 500 ms. A successful machine read makes eight calls, adding about four seconds.
        /// </summary>
        private void SetStatusInformation(string pText)
        {
            StatusInformation.Text = pText;
            StatusInformation.Dispatcher.Invoke(DispatcherPriority.Render, Helper.EmptyDelegate);
            Helper.Refresh(StatusInformation);
            System.Threading.Thread.Sleep(500);
        }
        /// <summary>
        /// Adds only the first inner exception's message; deeper ones are left out.
        /// </summary>
        private string GetExceptionMessage(Exception pException)
        {
            string message = pException.Message;
            if (pException.InnerException != null)
            {
                message += Environment.NewLine + pException.InnerException.Message;
            }

            return message;
        }
        #endregion
        #endregion
        #endregion
    }
}
