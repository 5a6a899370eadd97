using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Remoting.Messaging;

namespace pelbeTo
{
    public partial class AboutOSSWindow : Window
    {
        public AboutOSSWindow()
        {
            this.InitializeComponent();
            // The file path is relative to the current working directory, not the executable's
            // folder.
            this._RTFBox.Selection.Load(new StreamReader("OSL.rtf").BaseStream, System.Windows.DataFormats.Rtf);
        }
    }
}
