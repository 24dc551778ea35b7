using System.Reflection;
using System.Windows;

namespace VMInfoFace.Win
{
    /// <summary>
    /// Interaction logic for App.xaml: starts with MainWindow
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Version of the program
        /// </summary>
        public static string Version
        {
            get
            {
                // GetExecutingAssembly is the assembly holding this getter, so this is the
                // program's own version and not that of a library.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
    }
}
