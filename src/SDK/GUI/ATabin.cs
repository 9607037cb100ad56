using System;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
    /// <summary>
    /// Base of the tabs of the settings dialog.
    /// </summary>
    public abstract class ATabin : UserControl
    {
        /// <summary>
        /// The plugin whose settings the tab shows, handed in by the settings dialog.
        /// </summary>
        protected internal APlugin m_oPlugin;

        public int HelpContextID;

        public abstract void LoadSettings();

        public abstract void OnOk(object sender, EventArgs e);

        public abstract void OnCancel(object sender, EventArgs e);
    }
}
