using System;
using System.Globalization;
using System.Windows.Forms;
using Mirilix.SDK.GUI;
using PowerPoint;

namespace Mirilix.Tab
{
    public static class Program
    {
        /// <summary>
        /// Plays PowerPoint's part: opens a stand-in presentation, its slide width and height
        /// in inches from the command line, else 10 by 7.5, and shows the add-in's settings dialog.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            CreateDialog(args).ShowDialog();
        }

        public static SettingsDialog CreateDialog(string[] args)
        {
            float width = args.Length == 2 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
            float height = args.Length == 2 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 7.5f;
            Presentation presentation = new Presentation(width * 72, height * 72);
            return new SettingsDialog(new PPTPlugin(presentation), new PPTPageSetupTab());
        }
    }
}
