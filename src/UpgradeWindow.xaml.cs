/*
 * One handler opens a web page in the default browser, and the other saves the don't-show checkbox
 * to the settings right away.
 */
using System.Windows;

namespace pelbeTo
{
    public partial class UpgradeWindow : Window
    {
        public UpgradeWindow()
        {
            this.InitializeComponent();
        }

        private void AboutCydaTra(object sender, RoutedEventArgs e)
        {
            DevKit.URL.Open("https://product.example?utm_source=heic-converter&utm_medium=app");
        }

        private void ToggleDontShow(object sender, RoutedEventArgs e)
        {
            // A null check state counts as unchecked.
            Properties.Settings.Default.DontShowUpgradeWindow = _DontShowCheckBox.IsChecked == true;
            Properties.Settings.Default.Save();
        }
    }
}
