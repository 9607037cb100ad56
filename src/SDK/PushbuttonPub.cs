using System;
using System.IO;
using System.Windows.Forms;

namespace Mirilix.SDK
{
    /// <summary>
    /// Writes the product's log file.
    /// </summary>
    public class Logger
    {
        public void Err(string where, string message, Exception exception)
        {
            Directory.CreateDirectory(PushbuttonPub.DataFolder);
            File.AppendAllText(Path.Combine(PushbuttonPub.DataFolder, "Mirilix.log"),
                DateTime.Now + " ERROR " + where + ": " + message + " " + exception + Environment.NewLine);
        }
    }

    public static class PushbuttonPub
    {
        public static readonly Logger log = new Logger();

        /// <summary>
        /// The folder of the saved settings, the global page setups and the log:
        /// the MIRILIX_DATA environment variable, else Mirilix in the machine's application data.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("MIRILIX_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mirilix");
            }
        }

        /// <summary>
        /// Shows the text of a resource key over the owner window.
        /// </summary>
        public static void MsgBox(IntPtr handle, string key)
        {
            MessageBox.Show(Control.FromHandle(handle), Mirilix.Tab.Properties.Resources.ResourceManager.GetString(key));
        }
    }
}
