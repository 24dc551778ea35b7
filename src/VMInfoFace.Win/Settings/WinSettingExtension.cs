/*
 * A Binding preset two-way against the application settings, so XAML can bind a setting path and
 * write changes back.
 */
using System.Windows.Data;

namespace VMInfoFace.Win.Settings
{
    public class WinSettingExtension : Binding
    {
        public WinSettingExtension() : base() { Initialize(); }
        public WinSettingExtension(string path) : base(path) { Initialize(); }

        private void Initialize()
        {
            this.Source = Properties.Settings.Default;
            this.Mode = BindingMode.TwoWay;
        }
    }
}
