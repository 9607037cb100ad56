/*
 * Edits the global page setups of the document's page setup in memory and writes them to disk only
 * when OK closes the form. Add stores a copy of the page setup's current values under the typed
 * name. Delete and Set Default act on the list's selection, and each change refreshes the list
 * from the page setup. Any other close reads the globals and the default back from disk, so the
 * in-memory edits are dropped.
 */
using System;
using System.Windows.Forms;

using Mirilix.SDK;

namespace Mirilix.Tab
{
    /// <summary>
    /// Adds, deletes and sets the default of the application's global page setups.
    /// OK saves the changes; any other close leaves the global page setups as they were.
    /// </summary>
    public class PageSetupManagementForm : Form
    {
        private System.Windows.Forms.ListBox listBoxPageSetups;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonSetDefault;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private ANativeDoc m_oDoc = null;
        /// <summary>
        /// The document's own page setup object, so the globals changed here are the ones the
        /// document sees.
        /// </summary>
        private APageSetup m_xPageSetup = null;

        public PageSetupManagementForm(ANativeDoc doc)
        {
            InitializeComponent();
            m_oDoc = doc;
            m_xPageSetup = doc.PageSetup;
            UpdateList();
        }

        /// <summary>
        /// Lists the global page setups, the default one marked.
        /// </summary>
        private void UpdateList()
        {
            listBoxPageSetups.Items.Clear();
            foreach (string name in m_xPageSetup.GlobalPageSetupNames)
            {
                // Rows follow the order of GlobalPageSetupNames, which SelectedName relies on to
                // map a row back to its name.
                listBoxPageSetups.Items.Add(name == m_xPageSetup.DefaultPageSetup ? name + " (default)" : name);
            }
        }

        private string SelectedName
        {
            get
            {
                int index = listBoxPageSetups.SelectedIndex;
                // Takes the name from the page setup rather than the row text, so the " (default)"
                // suffix never reaches Delete or Set Default; no selection gives null.
                return index < 0 ? null : m_xPageSetup.GlobalPageSetupNames[index];
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.listBoxPageSetups = new System.Windows.Forms.ListBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonSetDefault = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxPageSetups
            // 
            this.listBoxPageSetups.Location = new System.Drawing.Point(8, 8);
            this.listBoxPageSetups.Name = "listBoxPageSetups";
            this.listBoxPageSetups.Size = new System.Drawing.Size(220, 160);
            this.listBoxPageSetups.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(8, 182);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(50, 16);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(60, 180);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(168, 20);
            this.textBoxName.TabIndex = 2;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(236, 178);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(96, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(236, 8);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(96, 23);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Location = new System.Drawing.Point(236, 38);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Size = new System.Drawing.Size(96, 23);
            this.buttonSetDefault.TabIndex = 5;
            this.buttonSetDefault.Text = "Set Default";
            this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(176, 216);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(257, 216);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            // 
            // PageSetupManagementForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(340, 248);
            this.Controls.Add(this.listBoxPageSetups);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonSetDefault);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageSetupManagementForm";
            this.ShowInTaskbar = false;
            this.Text = "Manage Page Setups";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PageSetupManagementForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Trimming makes a name of only spaces count as empty.
            string name = textBoxName.Text.Trim();
            if (name.Length == 0)
            {
                PushbuttonPub.MsgBox(Handle, "PAGE_SETUP_EMPTY_NAME");
                return;
            }
            // An existing name is replaced with the current values rather than added twice.
            m_xPageSetup.AddGlobal(name);
            textBoxName.Text = "";
            UpdateList();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (SelectedName != null)
            {
                m_xPageSetup.DeleteGlobal(SelectedName);
                UpdateList();
            }
        }

        private void buttonSetDefault_Click(object sender, EventArgs e)
        {
            if (SelectedName != null)
            {
                m_xPageSetup.DefaultPageSetup = SelectedName;
                UpdateList();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs before the form closes with the OK result set by the button's DialogResult, so
            // the close handler keeps these changes.
            m_xPageSetup.SaveGlobalPageSetups();
        }

        private void PageSetupManagementForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cancel, Escape through CancelButton and the close box all end with a result other
            // than OK.
            if (DialogResult != DialogResult.OK)
            {
                // forget the changes that were not saved
                m_xPageSetup.LoadGlobalPageSetups(m_oDoc);
            }
        }
    }
}
