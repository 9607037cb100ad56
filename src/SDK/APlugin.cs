using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Mirilix.SDK
{
    /// <summary>
    /// The conversion settings shared by all the documents of one application.
    /// </summary>
    public class ConversionSettings
    {
        public string AppName;
    }

    /// <summary>
    /// Base of the application plugins: gives the settings tabs the active document
    /// and formats the lengths they show.
    /// </summary>
    public abstract class APlugin
    {
        public ConversionSettings GlobalConversionSettings = new ConversionSettings();

        public abstract ANativeDoc GetActiveDoc();

        /// <summary>
        /// The unit of the lengths the tabs show: inches.
        /// </summary>
        public string DefaultUnit()
        {
            return " in";
        }

        /// <summary>
        /// Turns the text of a width or height box, a number with an optional unit
        /// (in, cm, mm or pt), into the plain number of inches; a text without a number becomes 0.
        /// </summary>
        public void OnTextFormat(object sender)
        {
            TextBox textBox = (TextBox)sender;
            Match match = Regex.Match(textBox.Text, @"^\s*([-+]?[\d.,]+)\s*(in|""|cm|mm|pt)?\s*$", RegexOptions.IgnoreCase);
            double inches = 0;
            if (match.Success && double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.CurrentCulture, out inches))
            {
                switch (match.Groups[2].Value.ToLowerInvariant())
                {
                    case "cm": inches /= 2.54; break;
                    case "mm": inches /= 25.4; break;
                    case "pt": inches /= 72; break;
                }
            }
            textBox.Text = Math.Round(inches, 2).ToString(CultureInfo.CurrentCulture);
        }
    }
}
