/*
 * Window that displays a bundled RTF document when it is constructed.
 */
using System.IO;
using System.Windows;

namespace pelbeTo
{
    public partial class AboutOSSWindow : Window
    {
        public AboutOSSWindow()
        {
            this.InitializeComponent();
            // Resolves OSL.rtf against the application's base directory rather than the working
            // directory, and loads it into the box as RTF.
            this._RTFBox.Selection.Load(new StreamReader(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "OSL.rtf")).BaseStream, System.Windows.DataFormats.Rtf);
        }
    }
}
