using System;
using System.Reflection;
using System.Windows;
using System.Diagnostics;

namespace pelbeTo
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            Version appVersion = Assembly.GetEntryAssembly().GetName().Version;
            this.Version = appVersion.Major + "." + appVersion.Minor + "." + appVersion.Build;
            // The year comes from the local clock when the window is built.
            this.Copyright = "Copyright © " + DateTime.Now.ToString("yyyy") + ", PrivaZa. All Rights Reserved";
            this.InitializeComponent();
        }
        static DependencyProperty VersionProperty = DependencyProperty.Register("Version", typeof(string), typeof(AboutWindow), new PropertyMetadata(""));
        static DependencyProperty CopyrightProperty = DependencyProperty.Register("Copyright", typeof(string), typeof(AboutWindow), new PropertyMetadata(""));

        public string Version
        {
            get { return GetValue(VersionProperty) as string; }
            private set
            {
                SetValue(VersionProperty, value);
            }
        }

        public string Copyright
        {
            get { return GetValue(CopyrightProperty) as string; }
            private set
            {
                SetValue(CopyrightProperty, value);
            }
        }

        private void AboutCydaTra(object sender, RoutedEventArgs e)
        {
            Process.Start("https://cydatra.example");
        }

        private void ShowAcknowledgments(object sender, RoutedEventArgs e)
        {
            // A new window is created when none exists or the previous one has closed (IsLoaded is
            // false), and ShowDialog blocks until it closes.
            if (AboutOSSWindow == null || !AboutOSSWindow.IsLoaded)
            {
                AboutOSSWindow = new AboutOSSWindow();
                AboutOSSWindow.Owner = this;
                this.AboutOSSWindow.ShowDialog();
            }
            AboutOSSWindow.Focus();
        }

        private AboutOSSWindow AboutOSSWindow { get; set; }
    }
}
