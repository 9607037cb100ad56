/*
 * Binds a settings tab to the active document's page setup store, moving values between that store
 * and the tab's controls by string keys. LoadSettings fills the page setup list, selects the
 * stored choice with change events muted, then UpdateAllControls copies stored values into the
 * controls and UpdateControlAvailability enables them. The first page setup list entry is the
 * native setup, the second is custom, and any later entries are global setups. OnOk writes the
 * controls back through UpdateSettings and then updates the document. OnCancel asks the store to
 * restore. Paper sizes are kept in points and shown in inches, with 72 points to the inch.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Mirilix.SDK;
using Mirilix.SDK.GUI;

namespace Mirilix.Tab
{
    public class PPTPageSetupTab : ATabin
    {
        #region Member variables

        /// <summary>
        /// Keys into the page setup store; LoadSettings, UpdateAllControls and UpdateSettings must
        /// use the same key for a value to survive a load and save.
        /// </summary>
        public const string USE_PAGE_SETUP = "UsePageSetup";

        public const string MEDIAS = "Medias";

        public const string DRAWING_COLOR = "DrawingColor";

        public const string FIT_TO_PAGE = "FitToPage";

        public const string FRAME_SLIDES = "FrameSlides";

        public const string INCLUDE_COMMENTS = "IncludeComments";

        public const string OUTPUT_TYPE = "OutputType";

        public const string HANDOUT_ORDER = "HandoutOrder";

        public const string PAGE_ORIENTATION = "PageOrientation";

        public const string PLOT_SIZE_TYPE = "PlotSizeType";

        public const string MEDIA_NAME = "MediaName";

        public const string PAPER_WIDTH = "PaperWidth";

        public const string PAPER_HEIGHT = "PaperHeight";

        /// <summary>
        /// Stored paper sizes are in points and the text boxes show inches, so a stored width of
        /// 612 shows as 612 / 72 = 8.5.
        /// </summary>
        public const double INCHES_TO_POINTS = 72D;

        private System.Windows.Forms.Label labelPageSetup;
        private System.Windows.Forms.ComboBox comboBoxPageSetup;
        private System.Windows.Forms.GroupBox groupBoxPaperSize;
        private System.Windows.Forms.GroupBox groupBoxPrintStyle;
        private System.Windows.Forms.GroupBox groupBoxDrawingColor;
        private System.Windows.Forms.ComboBox comboBoxPaperSize;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.Label labelHeight;
        private System.Windows.Forms.RadioButton radioButtonLandscape;
        private System.Windows.Forms.RadioButton radioButtonPortrait;
        private System.Windows.Forms.TextBox textBoxWidth;
        private System.Windows.Forms.TextBox textBoxHeight;
        private System.Windows.Forms.Label labelHeightInches;
        private System.Windows.Forms.Label labelWidthInches;
        private System.Windows.Forms.ComboBox comboBoxSlidesPerPage;
        private System.Windows.Forms.RadioButton radioButtonHorizontal;
        private System.Windows.Forms.RadioButton radioButtonColor;
        private System.Windows.Forms.RadioButton radioButtonGrayscale;
        private System.Windows.Forms.RadioButton radioButtonMonochrome;
        private System.Windows.Forms.CheckBox checkBoxIncludeComments;
        private System.Windows.Forms.CheckBox checkBoxFrameSlides;
        private System.Windows.Forms.CheckBox checkBoxScaleToFit;
        private System.Windows.Forms.GroupBox groupBoxMiscSettings;
        private System.Windows.Forms.Panel panelGraphic;
        private System.Windows.Forms.PictureBox pictureBoxGraphic;
        private System.Windows.Forms.RadioButton radioButtonVertical;
        private System.Windows.Forms.GroupBox groupBoxPrintStyle2;
        private System.Windows.Forms.ComboBox comboBoxPrintStyle;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Page setup of the active document, fetched in LoadSettings; every method other than the
        /// constructor and the event handlers assumes LoadSettings has already set it.
        /// </summary>
        private APageSetup m_xPageSetup = null;
        /// <summary>
        /// Media list taken from the page setup under MEDIAS; UpdateAllControls adds its displayed
        /// entries to the paper size list after Default and Custom.
        /// </summary>
        private ArrayList m_aMedias = null;

        private System.Windows.Forms.Label labelOrder;
        private System.Windows.Forms.Label labelSlidesPerPage;
        private System.Windows.Forms.Button buttonManage;
        /// <summary>
        /// While true, comboBoxPageSetup_SelectedIndexChanged returns at once, so selections set
        /// from code do not re-initialize the document's page setup; the other handlers do not
        /// check it.
        /// </summary>
        private bool m_bIgnoreChangeEvents = false;
        /// <summary>
        /// Set by AddGlobalPageSetups; decides whether global setups can be edited and whether the
        /// Manage button is enabled.
        /// </summary>
        private bool m_bGlobalWritable = true;

        #endregion

        #region Constructor and Dispose methods

        public PPTPageSetupTab()
        {
            // This function is necessary for the initialization of VC by the Windows Form Designer.
            InitializeComponent();
            // Set the help topic information for this tab.
            HelpContextID = 25;
            // Both flags start from known values before LoadSettings runs.
            m_bIgnoreChangeEvents = false;
            m_bGlobalWritable = true;

            pictureBoxGraphic.Image = Mirilix.Utilities.Brand.BrandManager.LogoLong;
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the designer's component container; the base class is
            // always called.
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Sets the settings for all the tab controls to the current values
        /// for this plugin
        /// </summary>
        public override void LoadSettings()
        {
            // The store and media list are read before AddGlobalPageSetups runs, because that
            // method reads the native and global names from m_xPageSetup.
            m_xPageSetup = m_oPlugin.GetActiveDoc().PageSetup;
            m_aMedias = (ArrayList)m_xPageSetup.Get(MEDIAS);
            AddGlobalPageSetups();

            // Muted so that selecting the stored entry only shows it and does not re-initialize
            // the page setup; UpdateAllControls is then called directly once the flag is cleared.
            m_bIgnoreChangeEvents = true;
            int ups = m_xPageSetup.GetInt(USE_PAGE_SETUP);
            // 0 selects native, 1 selects custom and 2 selects a global setup by name; any other
            // value leaves the list selection unchanged.
            switch (ups)
            {
                case 0:
                    {
                        comboBoxPageSetup.SelectedIndex = 0;
                        break;
                    }
                case 1:
                    {
                        comboBoxPageSetup.SelectedIndex = 1;
                        break;
                    }
                case 2:
                    {
                        bool found = false;
                        string globalName = m_xPageSetup.GetString("GlobalPageSetupSelected");
                        // Global entries begin at index 2, after the native and custom entries.
                        for (int i = 2; i < comboBoxPageSetup.Items.Count; i++)
                        {
                            if (((PageSetupListItem)comboBoxPageSetup.Items[i]).Name == globalName)
                            {
                                comboBoxPageSetup.SelectedIndex = i;
                                found = true;
                                break;
                            }
                        }

                        // A stored global name that no longer exists falls back to the native
                        // entry.
                        if (!found)
                        {
                            comboBoxPageSetup.SelectedIndex = 0;
                        }
                        break;
                    }
            }

            m_bIgnoreChangeEvents = false;

            UpdateAllControls();
        }

        /// <summary>
        /// Fills the page setup list with the native, custom and global page setups.
        /// </summary>
        private void AddGlobalPageSetups()
        {
            try
            {
                // Builds the list in a fixed order: native at 0, custom at 1, then one entry for
                // each global name, which every index-based switch in this class depends on.
                m_bGlobalWritable = APageSetup.IsGlobalWritable(m_oPlugin.GlobalConversionSettings.AppName);
                buttonManage.Enabled = m_bGlobalWritable;
                comboBoxPageSetup.Items.Clear();

                string nativeName = m_xPageSetup.NativePageSetupName;
                // The -1 argument goes with the native and custom entries; global entries get
                // their position in globalNames instead.
                comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.NATIVE, nativeName, -1, false));
                comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.CUSTOM, "Custom", -1, false));
                string[] globalNames = m_xPageSetup.GlobalPageSetupNames;
                // The global setups are loaded into the store after their names are read, so the
                // list is built from the names returned before loading.
                m_xPageSetup.LoadGlobalPageSetups(m_oPlugin.GetActiveDoc());
                for (int i = 0; i < globalNames.Length; i++)
                {
                    // When global setups are not writable, each global entry is built with the
                    // last flag set to true.
                    comboBoxPageSetup.Items.Add(new PageSetupListItem(pbPageSetupTypeEnu.GLOBAL, globalNames[i], i, !m_bGlobalWritable));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Updates all the controls based on what data the current selection is.
        /// </summary>
        private void UpdateAllControls()
        {
            // Copies every stored value into its control; the drawing color values 0, 1 and 2 pick
            // a radio button, and any other value shows as color.
            int dc = m_xPageSetup.GetInt(DRAWING_COLOR);

            switch (dc)
            {
                case 0:
                    {
                        radioButtonColor.Checked = true;
                        break;
                    }
                case 1:
                    {
                        radioButtonGrayscale.Checked = true;
                        break;
                    }
                case 2:
                    {
                        radioButtonMonochrome.Checked = true;
                        break;
                    }
                default:
                    {
                        radioButtonColor.Checked = true;
                        break;
                    }
            }

            checkBoxScaleToFit.Checked = m_xPageSetup.GetBool(FIT_TO_PAGE);
            checkBoxFrameSlides.Checked = m_xPageSetup.GetBool(FRAME_SLIDES);
            checkBoxIncludeComments.Checked = m_xPageSetup.GetBool(INCLUDE_COMMENTS);

            // OUTPUT_TYPE maps to the print style index: 0 or 9 give index 0, 1 through 6 give
            // handouts at index 1, 8 gives index 2 and 7 gives index 3. Other values leave the
            // print style as it was.
            int ot = m_xPageSetup.GetInt(OUTPUT_TYPE);
            switch (ot)
            {
                case 0:
                case 9:
                    {
                        comboBoxPrintStyle.SelectedIndex = 0;
                        break;
                    }
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        comboBoxPrintStyle.SelectedIndex = 1;
                        break;
                    }
                case 7:
                    {
                        comboBoxPrintStyle.SelectedIndex = 3;
                        break;
                    }
                case 8:
                    {
                        comboBoxPrintStyle.SelectedIndex = 2;
                        break;
                    }
            }

            // For handout types 1 to 6 the slides-per-page index is the output type minus one;
            // every other type shows the first entry.
            switch (ot)
            {
                case 1:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 0; // 1
                        break;
                    }
                case 2:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 1; // 2
                        break;
                    }
                case 3:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 2; // 4
                        break;
                    }
                case 4:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 3; // 6
                        break;
                    }
                case 5:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 4; // 8
                        break;
                    }
                case 6:
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 5; // 9
                        break;
                    }
                default: // default is 1 slide per page
                    {
                        comboBoxSlidesPerPage.SelectedIndex = 0; // 1
                        break;
                    }
            }

            // Handout order 0 checks horizontal and 1 checks vertical; other values change neither
            // button.
            int ho = m_xPageSetup.GetInt(HANDOUT_ORDER);
            switch (ho)
            {
                case 0:
                    {
                        radioButtonHorizontal.Checked = true;
                        break;
                    }
                case 1:
                    {
                        radioButtonVertical.Checked = true;
                        break;
                    }
            }

            // The paper list is rebuilt on each call, with Default at 0, Custom at 1 and then only
            // the media whose Display is true. Selecting an entry runs UpdatePaperControls through
            // the change handler.
            comboBoxPaperSize.Items.Clear();
            comboBoxPaperSize.Items.Add("Default");
            comboBoxPaperSize.Items.Add("Custom");

            foreach (Media media in m_aMedias)
            {
                if (media.Display == true)
                {
                    comboBoxPaperSize.Items.Add(media);
                }
            }

            // PLOT_SIZE_TYPE 0 is default paper, 1 is a named medium and 2 is a custom size;
            // UpdateSettings writes the same values.
            int pst = m_xPageSetup.GetInt(PLOT_SIZE_TYPE);
            switch (pst)
            {
                case 0:
                    {
                        comboBoxPaperSize.SelectedIndex = 0; // Default
                        break;
                    }
                case 1:
                    {
                        // media, or default
                        string mediaName = m_xPageSetup.GetString(MEDIA_NAME);
                        // Media are searched from index 2 by MediaName; if none matches, nothing
                        // is selected and the check below falls back to Default.
                        for (int i = 2; i < comboBoxPaperSize.Items.Count; i++)
                        {
                            if (mediaName == ((Media)comboBoxPaperSize.Items[i]).MediaName)
                            {
                                comboBoxPaperSize.SelectedIndex = i;
                                break;
                            }
                        }

                        int po = m_xPageSetup.GetInt(PAGE_ORIENTATION);
                        // Orientation value 2 means landscape; any other value shows portrait.
                        if (po == 2)
                        {
                            radioButtonLandscape.Checked = true;
                        }
                        else
                        {
                            radioButtonPortrait.Checked = true;
                        }
                        break;
                    }
                case 2:
                    {
                        comboBoxPaperSize.SelectedIndex = 1; // Custom
                        // The stored points are shown as inches followed by the plugin's default
                        // unit, for example 792 / 72 = 11; OnTextFormat is then applied to each
                        // box.
                        textBoxWidth.Text = ((m_xPageSetup.GetDouble(PAPER_WIDTH)) / INCHES_TO_POINTS).ToString() + m_oPlugin.DefaultUnit();
                        m_oPlugin.OnTextFormat(textBoxWidth);
                        textBoxHeight.Text = ((m_xPageSetup.GetDouble(PAPER_HEIGHT)) / INCHES_TO_POINTS).ToString() + m_oPlugin.DefaultUnit();
                        m_oPlugin.OnTextFormat(textBoxHeight);
                        break;
                    }
            }

            // Covers a stored media name that was not found and a plot size type outside 0 to 2.
            if (comboBoxPaperSize.SelectedItem == null)
            {
                comboBoxPaperSize.SelectedItem = comboBoxPaperSize.Items[0]; // Default
            }

            UpdateControlAvailability();
        }

        /// <summary>
        /// Enables or disables controls on the tab. If page setup is not available, all controls are disabled.
        /// </summary>
        private void UpdateControlAvailability()
        {
            // Native (index 0) disables the settings, custom (index 1) enables them, and a global
            // setup enables them only if global setups are writable.
            bool controlsOn = false;
            switch (comboBoxPageSetup.SelectedIndex)
            {
                case 0:
                    controlsOn = false;
                    break;
                case 1:
                    controlsOn = true;
                    break;
                default:
                    controlsOn = m_bGlobalWritable;
                    break;
            }

            // Only the tab's direct children are switched, which turns off whole group boxes
            // together with their contents.
            foreach (Control control in Controls)
            {
                // disable everything except the page setup controls.
                control.Enabled = controlsOn;
            }

            // The page setup list and the graphic panel stay usable in every state, and Manage
            // follows write access, so the user can always change the selection.
            comboBoxPageSetup.Enabled = true;
            panelGraphic.Enabled = true;
            buttonManage.Enabled = m_bGlobalWritable;

            // The finer enabling runs only when the settings are on, because it would turn handout
            // and size controls back on inside disabled groups.
            if (controlsOn)
            {
                UpdateOutputControls();
                UpdatePaperControls();
            }
        }


        /// <summary>
        /// Enables or disables controls for the output control section.
        /// </summary>
        private void UpdateOutputControls()
        {
            // Slides per page and the order radio buttons apply only to the handout print style at
            // index 1.
            if (comboBoxPrintStyle.SelectedIndex == 1)
            {
                // Handout controls
                comboBoxSlidesPerPage.Enabled = true;
                radioButtonHorizontal.Enabled = true;
                radioButtonVertical.Enabled = true;
            }
            else
            {
                comboBoxSlidesPerPage.Enabled = false;
                radioButtonHorizontal.Enabled = false;
                radioButtonVertical.Enabled = false;
            }
        }

        /// <summary>
        /// Enables or disables controls for the paper control section.
        /// </summary>
        private void UpdatePaperControls()
        {
            // With no paper size selected, Default is selected first; that selection runs this
            // method again through the change handler before the rest of this call runs.
            if (comboBoxPaperSize.SelectedIndex == -1)
            {
                comboBoxPaperSize.SelectedIndex = 0;
            }

            // Default paper forces landscape, locks orientation and clears both size boxes.
            if (comboBoxPaperSize.SelectedIndex == 0)
            {
                // Default
                radioButtonPortrait.Checked = false;
                radioButtonLandscape.Checked = true;

                radioButtonPortrait.Enabled = false;
                radioButtonLandscape.Enabled = false;

                textBoxWidth.Text = "";
                textBoxHeight.Text = "";

                textBoxWidth.Enabled = false;
                textBoxHeight.Enabled = false;
            }
            else if (comboBoxPaperSize.SelectedIndex == 1)
            {
                // Custom
                radioButtonPortrait.Checked = false;
                radioButtonLandscape.Checked = true;

                radioButtonPortrait.Enabled = false;
                radioButtonLandscape.Enabled = false;

                textBoxWidth.Enabled = true;
                textBoxHeight.Enabled = true;

                textBoxWidth.Text = (m_xPageSetup.GetDouble(PAPER_WIDTH) / INCHES_TO_POINTS).ToString() + m_oPlugin.DefaultUnit();
                m_oPlugin.OnTextFormat(textBoxWidth);
                textBoxHeight.Text = (m_xPageSetup.GetDouble(PAPER_HEIGHT) / INCHES_TO_POINTS).ToString() + m_oPlugin.DefaultUnit();
                m_oPlugin.OnTextFormat(textBoxHeight);
            }
            else
            {
                // A named medium enables orientation and takes its check from the store, not from
                // the current radio state.
                radioButtonPortrait.Enabled = true;
                radioButtonLandscape.Enabled = true;

                int po = m_xPageSetup.GetInt(PAGE_ORIENTATION);
                if (po == 2)
                {
                    radioButtonLandscape.Checked = true;
                }
                else
                {
                    radioButtonPortrait.Checked = true;
                }

                // Media Width and Height are shown as they are, without dividing by 72, while
                // UpdateSettings multiplies them by 72 when saving.
                textBoxWidth.Text = ((Media)comboBoxPaperSize.SelectedItem).Width.ToString() + m_oPlugin.DefaultUnit();
                m_oPlugin.OnTextFormat(textBoxWidth);
                textBoxHeight.Text = ((Media)comboBoxPaperSize.SelectedItem).Height.ToString() + m_oPlugin.DefaultUnit();
                m_oPlugin.OnTextFormat(textBoxHeight);

                textBoxWidth.Enabled = false;
                textBoxHeight.Enabled = false;
            }
        }

        /// <summary>
        /// This routine provides processing when the user presses File/OK button in the dialog
        /// Regeust the dialog to update its settings to the conversion engine and the settings file
        /// </summary>
        public override void OnOk(object sender, EventArgs e)
        {
            // The controls are written into the store first, then the document's page setup is
            // updated under the name of the selected list entry.
            UpdateSettings();
            ANativeDoc doc = m_oPlugin.GetActiveDoc();
            doc.PageSetup.Update(doc, ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
        }

        /// <summary>
        /// This routine provides processing when the user presses File/Cancel button in the dialog.
        /// Request the dialog to close the dialog without update.
        /// </summary>
        public override void OnCancel(object sender, EventArgs e)
        {
            // Cancelling restores the page setup store.
            m_xPageSetup.Restore();
        }

        /// <summary>
        /// Updates the settings in the page setup class based on what the user has set in the set up tab
        /// </summary>
        private void UpdateSettings()
        {
            // Native setup stores only USE_PAGE_SETUP = 0 and returns, so no other value is
            // written; custom and global setups go on to save every control.
            switch (comboBoxPageSetup.SelectedIndex)
            {
                case 0:
                    {
                        m_xPageSetup.Set(USE_PAGE_SETUP, 0);
                        return;
                    }
                case 1:
                    {
                        m_xPageSetup.Set(USE_PAGE_SETUP, 1);
                        break;
                    }
                default:
                    {
                        m_xPageSetup.Set(USE_PAGE_SETUP, 2);
                        // For a global setup its name is stored as well, and LoadSettings uses
                        // that name to find it again.
                        m_xPageSetup.Set("GlobalPageSetupSelected", ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
                        break;
                    }
            }


            // Values are saved as strings "0", "1" and "2", matching the integers
            // UpdateAllControls reads; with no color button checked the stored value is left
            // alone.
            if (radioButtonColor.Checked)
                m_xPageSetup.Set(DRAWING_COLOR, "0");
            else if (radioButtonGrayscale.Checked)
                m_xPageSetup.Set(DRAWING_COLOR, "1");
            else if (radioButtonMonochrome.Checked)
                m_xPageSetup.Set(DRAWING_COLOR, "2");


            m_xPageSetup.Set(FIT_TO_PAGE, checkBoxScaleToFit.Checked ? "1" : "0");
            m_xPageSetup.Set(FRAME_SLIDES, checkBoxFrameSlides.Checked ? "1" : "0");
            m_xPageSetup.Set(INCLUDE_COMMENTS, checkBoxIncludeComments.Checked ? "1" : "0");

            // do this here too so the user doesn't have to lose focus on
            // the text boxes above to make pages update
            m_oPlugin.OnTextFormat(textBoxHeight);
            m_oPlugin.OnTextFormat(textBoxWidth);

            // The reverse of the mapping in UpdateAllControls: print style 2 saves "8" and 3 saves
            // "7", and handouts save the slides-per-page index plus one.
            switch (comboBoxPrintStyle.SelectedIndex)
            {
                case 0:
                    {
                        m_xPageSetup.Set(OUTPUT_TYPE, "0");
                        break;
                    }
                case 1:
                    {
                        switch (comboBoxSlidesPerPage.SelectedIndex)
                        {
                            case 0:
                                m_xPageSetup.Set(OUTPUT_TYPE, "1");
                                break; // 1 slide per page
                            case 1:
                                m_xPageSetup.Set(OUTPUT_TYPE, "2");
                                break; // 2 slides
                            case 2:
                                m_xPageSetup.Set(OUTPUT_TYPE, "3");
                                break; // 4 slides
                            case 3:
                                m_xPageSetup.Set(OUTPUT_TYPE, "4");
                                break; // 6 slides
                            case 4:
                                m_xPageSetup.Set(OUTPUT_TYPE, "5");
                                break; // 8 slides
                            case 5:
                                m_xPageSetup.Set(OUTPUT_TYPE, "6");
                                break; // 9 slides
                        }

                        // Handout order is written only for the handout style; other styles keep
                        // the earlier stored order.
                        if (radioButtonHorizontal.Checked)
                        {
                            m_xPageSetup.Set(HANDOUT_ORDER, "0");
                        }
                        else
                        {
                            m_xPageSetup.Set(HANDOUT_ORDER, "1");
                        }
                        break;
                    }
                case 2:
                    {
                        m_xPageSetup.Set(OUTPUT_TYPE, "8");
                        break;
                    }
                case 3:
                    {
                        m_xPageSetup.Set(OUTPUT_TYPE, "7");
                        break;
                    }
            }
            // The paper list index maps to a plot size type: 0 gives default (0), 1 gives custom
            // (2) and any later index gives a named medium (1).
            Media media;
            int pst = 0;
            if (comboBoxPaperSize.SelectedIndex == 0)
            {
                pst = 0;
            }
            else if (comboBoxPaperSize.SelectedIndex == 1)
            {
                pst = 2;
            }
            else
            {
                pst = 1;
            }

            // A custom size must be between 1 and 129 on each side, compared in the units shown in
            // the boxes; for example, width 130 fails.
            if (pst == 2)
            {
                // check that the page size doesn't violate a limit
                double width = double.Parse(textBoxWidth.Text);
                double height = double.Parse(textBoxHeight.Text);
                if (width < 1 || width > 129 || height < 1 || height > 129)
                {
                    // On failure a message is shown and DialogResult is set to None so the form
                    // stays open; the paper values are then left unsaved.
                    PushbuttonPub.MsgBox(Handle, "PAGE_SETUP_INVALID_CUSTOM_PAGE_SIZE");
                    FindForm().DialogResult = DialogResult.None;
                    return;
                }
            }

            // For default paper only the plot size type is written, and the stored media and sizes
            // keep their earlier values.
            m_xPageSetup.Set(PLOT_SIZE_TYPE, pst);
            switch (pst)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        media = (Media)comboBoxPaperSize.SelectedItem;
                        m_xPageSetup.Set(MEDIA_NAME, media.MediaName);
                        // Media sizes in inches are saved as points, for example 8.5 × 72 = 612.
                        m_xPageSetup.Set(PAPER_HEIGHT, media.Height * INCHES_TO_POINTS);
                        m_xPageSetup.Set(PAPER_WIDTH, media.Width * INCHES_TO_POINTS);

                        int po = 0;
                        // Portrait saves 0 and anything else saves 2, the value that reads back as
                        // landscape.
                        if (radioButtonPortrait.Checked)
                        {
                            po = 0;
                        }
                        else
                        {
                            po = 2;
                        }
                        m_xPageSetup.Set(PAGE_ORIENTATION, po);
                        break;
                    }
                case 2:
                    {
                        // Custom sizes are parsed from the boxes and saved in points, for example
                        // 11 × 72 = 792.
                        double width = double.Parse(textBoxWidth.Text) * INCHES_TO_POINTS;
                        double height = double.Parse(textBoxHeight.Text) * INCHES_TO_POINTS;

                        m_xPageSetup.Set(PAPER_WIDTH, width);
                        m_xPageSetup.Set(PAPER_HEIGHT, height);
                        break;
                    }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PPTPageSetupTab));
            this.labelPageSetup = new System.Windows.Forms.Label();
            this.comboBoxPageSetup = new System.Windows.Forms.ComboBox();
            this.groupBoxPaperSize = new System.Windows.Forms.GroupBox();
            this.labelHeightInches = new System.Windows.Forms.Label();
            this.labelWidthInches = new System.Windows.Forms.Label();
            this.radioButtonLandscape = new System.Windows.Forms.RadioButton();
            this.radioButtonPortrait = new System.Windows.Forms.RadioButton();
            this.textBoxHeight = new System.Windows.Forms.TextBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.labelHeight = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.comboBoxPaperSize = new System.Windows.Forms.ComboBox();
            this.groupBoxPrintStyle = new System.Windows.Forms.GroupBox();
            this.comboBoxPrintStyle = new System.Windows.Forms.ComboBox();
            this.labelOrder = new System.Windows.Forms.Label();
            this.labelSlidesPerPage = new System.Windows.Forms.Label();
            this.comboBoxSlidesPerPage = new System.Windows.Forms.ComboBox();
            this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
            this.radioButtonVertical = new System.Windows.Forms.RadioButton();
            this.groupBoxDrawingColor = new System.Windows.Forms.GroupBox();
            this.radioButtonMonochrome = new System.Windows.Forms.RadioButton();
            this.radioButtonGrayscale = new System.Windows.Forms.RadioButton();
            this.radioButtonColor = new System.Windows.Forms.RadioButton();
            this.groupBoxMiscSettings = new System.Windows.Forms.GroupBox();
            this.checkBoxIncludeComments = new System.Windows.Forms.CheckBox();
            this.checkBoxFrameSlides = new System.Windows.Forms.CheckBox();
            this.checkBoxScaleToFit = new System.Windows.Forms.CheckBox();
            this.panelGraphic = new System.Windows.Forms.Panel();
            this.pictureBoxGraphic = new System.Windows.Forms.PictureBox();
            this.buttonManage = new System.Windows.Forms.Button();
            this.groupBoxPaperSize.SuspendLayout();
            this.groupBoxPrintStyle.SuspendLayout();
            this.groupBoxDrawingColor.SuspendLayout();
            this.groupBoxMiscSettings.SuspendLayout();
            this.panelGraphic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGraphic)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPageSetup
            // 
            resources.ApplyResources(this.labelPageSetup, "labelPageSetup");
            this.labelPageSetup.Name = "labelPageSetup";
            // 
            // comboBoxPageSetup
            // 
            resources.ApplyResources(this.comboBoxPageSetup, "comboBoxPageSetup");
            this.comboBoxPageSetup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPageSetup.Items.AddRange(new object[] {
            resources.GetString("comboBoxPageSetup.Items"),
            resources.GetString("comboBoxPageSetup.Items1"),
            resources.GetString("comboBoxPageSetup.Items2")});
            this.comboBoxPageSetup.Name = "comboBoxPageSetup";
            this.comboBoxPageSetup.SelectedIndexChanged += new System.EventHandler(this.comboBoxPageSetup_SelectedIndexChanged);
            // 
            // groupBoxPaperSize
            // 
            resources.ApplyResources(this.groupBoxPaperSize, "groupBoxPaperSize");
            this.groupBoxPaperSize.Controls.Add(this.labelHeightInches);
            this.groupBoxPaperSize.Controls.Add(this.labelWidthInches);
            this.groupBoxPaperSize.Controls.Add(this.radioButtonLandscape);
            this.groupBoxPaperSize.Controls.Add(this.radioButtonPortrait);
            this.groupBoxPaperSize.Controls.Add(this.textBoxHeight);
            this.groupBoxPaperSize.Controls.Add(this.textBoxWidth);
            this.groupBoxPaperSize.Controls.Add(this.labelHeight);
            this.groupBoxPaperSize.Controls.Add(this.labelWidth);
            this.groupBoxPaperSize.Controls.Add(this.comboBoxPaperSize);
            this.groupBoxPaperSize.Name = "groupBoxPaperSize";
            this.groupBoxPaperSize.TabStop = false;
            // 
            // labelHeightInches
            // 
            resources.ApplyResources(this.labelHeightInches, "labelHeightInches");
            this.labelHeightInches.Name = "labelHeightInches";
            // 
            // labelWidthInches
            // 
            resources.ApplyResources(this.labelWidthInches, "labelWidthInches");
            this.labelWidthInches.Name = "labelWidthInches";
            // 
            // radioButtonLandscape
            // 
            resources.ApplyResources(this.radioButtonLandscape, "radioButtonLandscape");
            this.radioButtonLandscape.Name = "radioButtonLandscape";
            // 
            // radioButtonPortrait
            // 
            resources.ApplyResources(this.radioButtonPortrait, "radioButtonPortrait");
            this.radioButtonPortrait.Name = "radioButtonPortrait";
            // 
            // textBoxHeight
            // 
            resources.ApplyResources(this.textBoxHeight, "textBoxHeight");
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxWidthHeight_KeyPress);
            // 
            // textBoxWidth
            // 
            resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxWidthHeight_KeyPress);
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // 
            // comboBoxPaperSize
            // 
            resources.ApplyResources(this.comboBoxPaperSize, "comboBoxPaperSize");
            this.comboBoxPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPaperSize.Name = "comboBoxPaperSize";
            this.comboBoxPaperSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxPaperSize_SelectedIndexChanged);
            // 
            // groupBoxPrintStyle
            // 
            resources.ApplyResources(this.groupBoxPrintStyle, "groupBoxPrintStyle");
            this.groupBoxPrintStyle.Controls.Add(this.comboBoxPrintStyle);
            this.groupBoxPrintStyle.Controls.Add(this.labelOrder);
            this.groupBoxPrintStyle.Controls.Add(this.labelSlidesPerPage);
            this.groupBoxPrintStyle.Controls.Add(this.comboBoxSlidesPerPage);
            this.groupBoxPrintStyle.Controls.Add(this.radioButtonHorizontal);
            this.groupBoxPrintStyle.Controls.Add(this.radioButtonVertical);
            this.groupBoxPrintStyle.Name = "groupBoxPrintStyle";
            this.groupBoxPrintStyle.TabStop = false;
            // 
            // comboBoxPrintStyle
            // 
            resources.ApplyResources(this.comboBoxPrintStyle, "comboBoxPrintStyle");
            this.comboBoxPrintStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrintStyle.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrintStyle.Items"),
            resources.GetString("comboBoxPrintStyle.Items1"),
            resources.GetString("comboBoxPrintStyle.Items2"),
            resources.GetString("comboBoxPrintStyle.Items3")});
            this.comboBoxPrintStyle.Name = "comboBoxPrintStyle";
            this.comboBoxPrintStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxPriteStyle_SelectedIndexChanged);
            // 
            // labelOrder
            // 
            resources.ApplyResources(this.labelOrder, "labelOrder");
            this.labelOrder.Name = "labelOrder";
            // 
            // labelSlidesPerPage
            // 
            resources.ApplyResources(this.labelSlidesPerPage, "labelSlidesPerPage");
            this.labelSlidesPerPage.Name = "labelSlidesPerPage";
            // 
            // comboBoxSlidesPerPage
            // 
            resources.ApplyResources(this.comboBoxSlidesPerPage, "comboBoxSlidesPerPage");
            this.comboBoxSlidesPerPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlidesPerPage.Items.AddRange(new object[] {
            resources.GetString("comboBoxSlidesPerPage.Items"),
            resources.GetString("comboBoxSlidesPerPage.Items1"),
            resources.GetString("comboBoxSlidesPerPage.Items2"),
            resources.GetString("comboBoxSlidesPerPage.Items3"),
            resources.GetString("comboBoxSlidesPerPage.Items4"),
            resources.GetString("comboBoxSlidesPerPage.Items5")});
            this.comboBoxSlidesPerPage.Name = "comboBoxSlidesPerPage";
            // 
            // radioButtonHorizontal
            // 
            resources.ApplyResources(this.radioButtonHorizontal, "radioButtonHorizontal");
            this.radioButtonHorizontal.Name = "radioButtonHorizontal";
            // 
            // radioButtonVertical
            // 
            resources.ApplyResources(this.radioButtonVertical, "radioButtonVertical");
            this.radioButtonVertical.Name = "radioButtonVertical";
            // 
            // groupBoxDrawingColor
            // 
            resources.ApplyResources(this.groupBoxDrawingColor, "groupBoxDrawingColor");
            this.groupBoxDrawingColor.Controls.Add(this.radioButtonMonochrome);
            this.groupBoxDrawingColor.Controls.Add(this.radioButtonGrayscale);
            this.groupBoxDrawingColor.Controls.Add(this.radioButtonColor);
            this.groupBoxDrawingColor.Name = "groupBoxDrawingColor";
            this.groupBoxDrawingColor.TabStop = false;
            // 
            // radioButtonMonochrome
            // 
            resources.ApplyResources(this.radioButtonMonochrome, "radioButtonMonochrome");
            this.radioButtonMonochrome.Name = "radioButtonMonochrome";
            // 
            // radioButtonGrayscale
            // 
            resources.ApplyResources(this.radioButtonGrayscale, "radioButtonGrayscale");
            this.radioButtonGrayscale.Name = "radioButtonGrayscale";
            // 
            // radioButtonColor
            // 
            resources.ApplyResources(this.radioButtonColor, "radioButtonColor");
            this.radioButtonColor.Name = "radioButtonColor";
            // 
            // groupBoxMiscSettings
            // 
            resources.ApplyResources(this.groupBoxMiscSettings, "groupBoxMiscSettings");
            this.groupBoxMiscSettings.Controls.Add(this.checkBoxIncludeComments);
            this.groupBoxMiscSettings.Controls.Add(this.checkBoxFrameSlides);
            this.groupBoxMiscSettings.Controls.Add(this.checkBoxScaleToFit);
            this.groupBoxMiscSettings.Name = "groupBoxMiscSettings";
            this.groupBoxMiscSettings.TabStop = false;
            // 
            // checkBoxIncludeComments
            // 
            resources.ApplyResources(this.checkBoxIncludeComments, "checkBoxIncludeComments");
            this.checkBoxIncludeComments.Name = "checkBoxIncludeComments";
            // 
            // checkBoxFrameSlides
            // 
            resources.ApplyResources(this.checkBoxFrameSlides, "checkBoxFrameSlides");
            this.checkBoxFrameSlides.Name = "checkBoxFrameSlides";
            // 
            // checkBoxScaleToFit
            // 
            resources.ApplyResources(this.checkBoxScaleToFit, "checkBoxScaleToFit");
            this.checkBoxScaleToFit.Name = "checkBoxScaleToFit";
            // 
            // panelGraphic
            // 
            resources.ApplyResources(this.panelGraphic, "panelGraphic");
            this.panelGraphic.BackColor = System.Drawing.Color.White;
            this.panelGraphic.Controls.Add(this.pictureBoxGraphic);
            this.panelGraphic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelGraphic.Name = "panelGraphic";
            this.panelGraphic.Click += new System.EventHandler(this.panelGraphic_Click);
            // 
            // pictureBoxGraphic
            // 
            resources.ApplyResources(this.pictureBoxGraphic, "pictureBoxGraphic");
            this.pictureBoxGraphic.Name = "pictureBoxGraphic";
            this.pictureBoxGraphic.TabStop = false;
            // 
            // buttonManage
            // 
            resources.ApplyResources(this.buttonManage, "buttonManage");
            this.buttonManage.Name = "buttonManage";
            this.buttonManage.Click += new System.EventHandler(this.buttonManage_Click);
            // 
            // PPTPageSetupTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonManage);
            this.Controls.Add(this.panelGraphic);
            this.Controls.Add(this.groupBoxMiscSettings);
            this.Controls.Add(this.groupBoxDrawingColor);
            this.Controls.Add(this.groupBoxPrintStyle);
            this.Controls.Add(this.groupBoxPaperSize);
            this.Controls.Add(this.labelPageSetup);
            this.Controls.Add(this.comboBoxPageSetup);
            this.Name = "PPTPageSetupTab";
            this.groupBoxPaperSize.ResumeLayout(false);
            this.groupBoxPaperSize.PerformLayout();
            this.groupBoxPrintStyle.ResumeLayout(false);
            this.groupBoxDrawingColor.ResumeLayout(false);
            this.groupBoxMiscSettings.ResumeLayout(false);
            this.panelGraphic.ResumeLayout(false);
            this.panelGraphic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGraphic)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void comboBoxPageSetup_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored during LoadSettings and during the list rebuild after managing setups.
            if (m_bIgnoreChangeEvents)
                return;
            // Changing the selection re-initializes the document's page setup from the chosen
            // kind, which replaces the values the controls show before they are refreshed.
            ANativeDoc doc = m_oPlugin.GetActiveDoc();
            switch (comboBoxPageSetup.SelectedIndex)
            {
                case 0:
                    {
                        doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.NATIVE);
                        break;
                    }
                case 1:
                    {
                        doc.PageSetup.Initialize(doc, pbPageSetupTypeEnu.CUSTOM);
                        break;
                    }
                default:
                    {
                        // A global entry is initialized by its list name.
                        doc.PageSetup.InitalizeGlobal(doc, ((PageSetupListItem)comboBoxPageSetup.SelectedItem).Name);
                        break;
                    }
            }
            // Reloads every control from the re-initialized store and re-runs enabling.
            UpdateAllControls();
        }

        private void panelGraphic_Click(object sender, System.EventArgs e)
        {
            // Clicking the logo panel starts a process with the brand manager's company URL.
            System.Diagnostics.Process.Start(Mirilix.Utilities.Brand.BrandManager.CompanyURL);
        }

        private void comboBoxPriteStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changing the print style only re-runs enabling for the handout controls and does not
            // change stored values.
            UpdateOutputControls();
        }

        private void comboBoxPaperSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Changing the paper size refills the size boxes and orientation from the selected
            // entry.
            UpdatePaperControls();
        }

        private void textBoxWidthHeight_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Pressing Enter in either size box formats its text at once, without waiting for
            // OnOk.
            if (e.KeyChar == (char)System.Windows.Forms.Keys.Enter)
            {
                m_oPlugin.OnTextFormat(sender);
            }
        }

        private void buttonManage_Click(object sender, EventArgs e)
        {
            try
            {
                // The management form works on the active document; the list is rebuilt only when
                // it closes with OK.
                PageSetupManagementForm form = new PageSetupManagementForm(m_oPlugin.GetActiveDoc());
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Events are muted while the list is rebuilt, so keeping the same selection
                    // does not re-initialize the page setup.
                    m_bIgnoreChangeEvents = true;
                    // The current choice and the store's default setup name are read before the
                    // rebuild, and entries are then matched by their ToString text.
                    string selectedName = comboBoxPageSetup.SelectedItem.ToString();
                    string defaultName = m_xPageSetup.DefaultPageSetup;
                    AddGlobalPageSetups();

                    bool foundSelected = false;
                    PageSetupListItem defaultSetup = null;
                    // The loop stops at the first match for the old selection; an entry with the
                    // default name is recorded only if it comes before that match.
                    foreach (PageSetupListItem item in comboBoxPageSetup.Items)
                    {
                        string toString = item.ToString();
                        if (toString == selectedName)
                        {
                            comboBoxPageSetup.SelectedItem = item;
                            foundSelected = true;
                            break;
                        }
                        else if (toString == defaultName)
                        {
                            defaultSetup = item;
                        }
                    }

                    // Events are turned back on before any fallback selection, so choosing the
                    // default or the native entry re-initializes the page setup and refreshes the
                    // controls.
                    m_bIgnoreChangeEvents = false;
                    if (!foundSelected)
                    {
                        if (defaultSetup != null)
                        {
                            comboBoxPageSetup.SelectedItem = defaultSetup;
                        }
                        else
                        {
                            comboBoxPageSetup.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the rebuild is logged under this method's name
                // and the tab stays as it is.
                PushbuttonPub.log.Err("Tab.PPTPageSetupTab.buttonManage_Click()", null, ex);
            }
        }
    }
}
