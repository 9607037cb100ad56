/*
 * Hosts a plugin's settings tabs in a fixed dialog. The constructor hands every tab the plugin and
 * a tab page; the form's Load then calls LoadSettings on each, and OK or Cancel reaches each tab
 * before the button's dialog result closes the form.
 */
using System;
using System.Windows.Forms;

namespace Mirilix.SDK.GUI
{
    /// <summary>
    /// The settings dialog: holds the plugin's tabs, loads their settings when it opens,
    /// and hands OK and Cancel on to each of them.
    /// </summary>
    public class SettingsDialog : Form
    {
        private System.Windows.Forms.TabControl tabControlSettings;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private readonly ATabin[] m_aTabs;

        public SettingsDialog(APlugin plugin, params ATabin[] tabs)
        {
            // Must come first: it creates tabControlSettings, which the loop below fills.
            InitializeComponent();
            m_aTabs = tabs;
            foreach (ATabin tab in tabs)
            {
                // Set before Load fires, so LoadSettings can already reach the plugin.
                tab.m_oPlugin = plugin;
                TabPage page = new TabPage(tab.Text);
                page.Controls.Add(tab);
                tabControlSettings.TabPages.Add(page);
            }
        }

        private void InitializeComponent()
        {
            this.tabControlSettings = new System.Windows.Forms.TabControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tabControlSettings
            // 
            this.tabControlSettings.Location = new System.Drawing.Point(8, 8);
            this.tabControlSettings.Name = "tabControlSettings";
            this.tabControlSettings.Size = new System.Drawing.Size(464, 396);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(316, 412);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(397, 412);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(480, 443);
            this.Controls.Add(this.tabControlSettings);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDialog";
            this.Text = "Mirilix Settings";
            this.Load += new System.EventHandler(this.SettingsDialog_Load);
            this.ResumeLayout(false);
        }

        private void SettingsDialog_Load(object sender, EventArgs e)
        {
            // Runs in the order the tabs were passed in.
            foreach (ATabin tab in m_aTabs)
                tab.LoadSettings();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (ATabin tab in m_aTabs)
                tab.OnOk(sender, e);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            foreach (ATabin tab in m_aTabs)
                tab.OnCancel(sender, e);
        }
    }
}
