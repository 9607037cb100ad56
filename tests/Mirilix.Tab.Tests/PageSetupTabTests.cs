/*
 * Drives the settings dialog and the page setup management form as a user would, reaching controls
 * by their names, and checks what the controls show and what is written to disk. Each test points
 * the data folder at its own new temporary folder through an environment variable, so settings and
 * globals saved by one test don't carry into the next. Modal forms are scripted by a timer that
 * finds the newly opened form by type and acts on it while the modal call is still running.
 * Opening a new dialog after OK reads back what was saved, which is how saving is checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mirilix.SDK.GUI;
using Mirilix.Tab;
using PowerPoint;
using Xunit;

public class PageSetupTabTests : IDisposable
{
    /// <summary>
    /// The text the dialog shows when OK meets a custom size outside that range.
    /// </summary>
    private const string BAD_SIZE = "The custom page width and height must be between 1 and 129 inches.";
    /// <summary>
    /// A new folder name per test, since xUnit makes a new instance of the class for each test.
    /// </summary>
    private readonly string m_sData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly List<Form> m_aForms = new List<Form>();

    public PageSetupTabTests()
    {
        // Set before any dialog is built, since the page setup reads its files in its constructor.
        Environment.SetEnvironmentVariable("MIRILIX_DATA", m_sData);
    }

    public void Dispose()
    {
        foreach (Form form in m_aForms)
            form.Dispose();
        // The recursive delete removes the settings and globals the test wrote.
        if (Directory.Exists(m_sData))
            Directory.Delete(m_sData, true);
    }

    private SettingsDialog Open(params string[] args)
    {
        SettingsDialog dialog = Program.CreateDialog(args);
        // Show rather than ShowDialog, so the test keeps running and can read and change the
        // controls.
        dialog.Show();
        m_aForms.Add(dialog);
        return dialog;
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        // Searches nested controls too; a missing name throws when the empty result is indexed.
        return (T)form.Controls.Find(name, true)[0];
    }

    private static void Select(Form form, string comboBox, string text)
    {
        ComboBox box = Find<ComboBox>(form, comboBox);
        // Matches the items' display text, e.g. a global shown with " (read-only)"; text not in
        // the list gives -1, which clears the selection.
        box.SelectedIndex = box.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf(text);
    }

    private static void Invoke(Control control, string method, EventArgs e)
    {
        // Reaches protected handlers such as OnKeyPress and OnClick, raising the event as a
        // keystroke or click would.
        control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    // Runs open, which shows a modal form; once a form of that type is open, script drives it and closes it.
    private static void Drive(Action open, string formType, Action<Form> script)
    {
        Exception error = null;
        // A WinForms timer ticks through this thread's message loop, which the modal call inside
        // open keeps pumping, so the script runs while open is still blocked.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += delegate
        {
            // Matched by type name so form types that aren't public can be found too.
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType);
            if (form == null)
                return;
            // Stopped before the script so a script that opens its own modal form isn't handed the
            // same form again by a later tick.
            timer.Stop();
            try { script(form); }
            catch (Exception e) { error = e; form.Close(); }
        };
        timer.Start();
        // Returns only once the script has closed the form.
        open();
        timer.Dispose();
        if (error != null)
            throw error;
    }

    private static string MessageOf(Action open)
    {
        string text = null;
        Drive(open, "MessageBoxForm", box =>
        {
            // Reads the private text field of the message box form of the WinForms implementation
            // the tests run on.
            text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            // Closing the box lets the click that showed it return.
            box.Close();
        });
        return text;
    }

    private void WriteGlobal(string name, string values)
    {
        Directory.CreateDirectory(Path.Combine(m_sData, "PowerPoint", "Global"));
        // Writes one global file in the app's global folder, in the name=value lines the page
        // setup reads.
        File.WriteAllText(Path.Combine(m_sData, "PowerPoint", "Global", name + ".txt"), values);
    }

    [Fact]
    public void OpeningShowsTheDocumentsPageSetup()
    {
        // Arguments are inches: 11 by 8.5 gives a slide of 792 by 612 points, which the tab shows
        // back as 11 and 8.5.
        SettingsDialog dialog = Open("11", "8.5");

        Assert.Equal("PowerPoint Page Setup", Find<ComboBox>(dialog, "comboBoxPageSetup").Text);
        Assert.Equal("Custom", Find<ComboBox>(dialog, "comboBoxPaperSize").Text);
        Assert.Equal("11", Find<TextBox>(dialog, "textBoxWidth").Text);
        Assert.Equal("8.5", Find<TextBox>(dialog, "textBoxHeight").Text);
        Assert.Equal("Slides", Find<ComboBox>(dialog, "comboBoxPrintStyle").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonColor").Checked);
        Assert.False(Find<CheckBox>(dialog, "checkBoxIncludeComments").Checked);
        Assert.NotNull(Find<PictureBox>(dialog, "pictureBoxGraphic").Image);
    }

    [Fact]
    public void ChoosingTheSourceSetsValuesAndAvailability()
    {
        // Selecting this global must bring each of its values into the controls checked below.
        WriteGlobal("Office", "DrawingColor=2\nOutputType=3\nPlotSizeType=1\nMediaName=A4\nPageOrientation=2\n");
        SettingsDialog dialog = Open();
        GroupBox drawingColor = Find<GroupBox>(dialog, "groupBoxDrawingColor");
        // With the native page setup selected, the drawing color group is disabled.
        Assert.False(drawingColor.Enabled);
        Assert.True(Find<Button>(dialog, "buttonManage").Enabled);

        Select(dialog, "comboBoxPageSetup", "Office");
        Assert.True(drawingColor.Enabled);
        Assert.True(Find<RadioButton>(dialog, "radioButtonMonochrome").Checked);
        Assert.Equal("4", Find<ComboBox>(dialog, "comboBoxSlidesPerPage").Text);
        Assert.Equal("A4", Find<ComboBox>(dialog, "comboBoxPaperSize").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonLandscape").Checked);

        // Custom has no saved file yet, so it starts from the native values and the width is back
        // to the default 10.
        Select(dialog, "comboBoxPageSetup", "Custom");
        Assert.True(Find<RadioButton>(dialog, "radioButtonColor").Checked);
        Assert.Equal("10", Find<TextBox>(dialog, "textBoxWidth").Text);

        // OK with a writable global page setup saves its values too
        Select(dialog, "comboBoxPageSetup", "Office");
        Find<RadioButton>(dialog, "radioButtonGrayscale").Checked = true;
        // OK with the global selected writes its file back because the probe write succeeds, and
        // the reopened dialog reads grayscale from it.
        Find<Button>(dialog, "buttonOK").PerformClick();
        dialog = Open();
        Assert.Equal("Office", Find<ComboBox>(dialog, "comboBoxPageSetup").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonGrayscale").Checked);

        Select(dialog, "comboBoxPageSetup", "PowerPoint Page Setup");
        Assert.False(Find<GroupBox>(dialog, "groupBoxDrawingColor").Enabled);
        Assert.True(Find<ComboBox>(dialog, "comboBoxPageSetup").Enabled);

        // where the global page setups can't be written, they are read-only
        Directory.CreateDirectory(Path.Combine(m_sData, "PowerPoint", "Global", ".writable"));
        // The folder named like the probe file makes the probe write fail, so the reopened dialog
        // lists the global as read-only.
        dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Office (read-only)");
        Assert.False(Find<GroupBox>(dialog, "groupBoxDrawingColor").Enabled);
        // Managing the globals is turned off too when they can't be written.
        Assert.False(Find<Button>(dialog, "buttonManage").Enabled);
    }

    [Fact]
    public void PrintStyleEnablesTheHandoutControls()
    {
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Custom");
        ComboBox slidesPerPage = Find<ComboBox>(dialog, "comboBoxSlidesPerPage");
        // Slides per page is disabled for the starting print style.
        Assert.False(slidesPerPage.Enabled);

        Select(dialog, "comboBoxPrintStyle", "Handouts");
        Assert.True(slidesPerPage.Enabled);
        Assert.True(Find<RadioButton>(dialog, "radioButtonVertical").Enabled);

        Select(dialog, "comboBoxPrintStyle", "Notes Pages");
        Assert.False(slidesPerPage.Enabled);
        Find<Button>(dialog, "buttonOK").PerformClick();
        // The reopened dialog shows the saved print style.
        Assert.Equal("Notes Pages", Find<ComboBox>(Open(), "comboBoxPrintStyle").Text);
    }

    [Fact]
    public void PaperSizeSetsWidthHeightAndOrientation()
    {
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Custom");
        TextBox width = Find<TextBox>(dialog, "textBoxWidth");
        RadioButton portrait = Find<RadioButton>(dialog, "radioButtonPortrait");
        // Executive must not be offered among the papers.
        Assert.DoesNotContain("Executive", Find<ComboBox>(dialog, "comboBoxPaperSize").Items.Cast<object>().Select(item => item.ToString()));

        Select(dialog, "comboBoxPaperSize", "Default");
        // The Default paper leaves the size empty and fixed, and orientation can't be chosen.
        Assert.Equal("", width.Text);
        Assert.False(width.Enabled);
        Assert.False(portrait.Enabled);

        Select(dialog, "comboBoxPaperSize", "A4");
        // A named paper fills in its size in inches, fixed, while orientation stays selectable.
        Assert.Equal("8.27", width.Text);
        Assert.Equal("11.69", Find<TextBox>(dialog, "textBoxHeight").Text);
        Assert.False(width.Enabled);
        Assert.True(portrait.Enabled);

        Select(dialog, "comboBoxPaperSize", "Custom");
        // Custom brings back the slide's 10 inch width, editable.
        Assert.Equal("10", width.Text);
        Assert.True(width.Enabled);
    }

    [Fact]
    public void EnterFormatsTheWidthInInches()
    {
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Custom");
        TextBox width = Find<TextBox>(dialog, "textBoxWidth");
        width.Text = "21 cm";
        // A carriage return key press makes the box format itself: 21 / 2.54 = 8.2677, rounded to
        // 8.27.
        Invoke(width, "OnKeyPress", new KeyPressEventArgs('\r'));
        Assert.Equal("8.27", width.Text);
    }

    /// <summary>
    /// 254 / 25.4 = 10, 144 / 72 = 2, inches pass through and text without a number gives 0; the
    /// expected strings assume a current culture with a decimal point.
    /// </summary>
    [Theory]
    [InlineData("254 mm", "10")]
    [InlineData("144pt", "2")]
    [InlineData("8.5 in", "8.5")]
    [InlineData("wide", "0")]
    public void OnTextFormatTurnsUnitsIntoInches(string text, string inches)
    {
        TextBox box = new TextBox { Text = text };
        // Only the plugin's formatting runs, with no dialog; 720 by 540 points is 10 by 7.5
        // inches.
        new PPTPlugin(new Presentation(720, 540)).OnTextFormat(box);
        Assert.Equal(inches, box.Text);
    }

    [Fact]
    public void OkSavesTheValuesAndRefusesABadCustomSize()
    {
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Custom");
        Find<RadioButton>(dialog, "radioButtonGrayscale").Checked = true;
        Find<CheckBox>(dialog, "checkBoxScaleToFit").Checked = true;
        Select(dialog, "comboBoxPrintStyle", "Handouts");
        Select(dialog, "comboBoxSlidesPerPage", "6");
        Find<RadioButton>(dialog, "radioButtonVertical").Checked = true;
        Select(dialog, "comboBoxPaperSize", "Legal");
        Find<RadioButton>(dialog, "radioButtonLandscape").Checked = true;
        Find<Button>(dialog, "buttonOK").PerformClick();
        // A valid OK closes the dialog with the OK result.
        Assert.Equal(DialogResult.OK, dialog.DialogResult);

        // Every choice reads back from the saved custom values.
        dialog = Open();
        Assert.Equal("Custom", Find<ComboBox>(dialog, "comboBoxPageSetup").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonGrayscale").Checked);
        Assert.True(Find<CheckBox>(dialog, "checkBoxScaleToFit").Checked);
        Assert.Equal("Handouts", Find<ComboBox>(dialog, "comboBoxPrintStyle").Text);
        Assert.Equal("6", Find<ComboBox>(dialog, "comboBoxSlidesPerPage").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonVertical").Checked);
        Assert.Equal("Legal", Find<ComboBox>(dialog, "comboBoxPaperSize").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonLandscape").Checked);

        Select(dialog, "comboBoxPaperSize", "Custom");
        Find<TextBox>(dialog, "textBoxWidth").Text = "200";
        // 200 inches is outside the range, so OK shows the message inside the click and leaves the
        // dialog open with no result.
        Assert.Equal(BAD_SIZE, MessageOf(() => Find<Button>(dialog, "buttonOK").PerformClick()));
        Assert.Equal(DialogResult.None, dialog.DialogResult);
    }

    [Fact]
    public void CancelRestoresThePageSetupAndSavesNothing()
    {
        PPTPlugin plugin = new PPTPlugin(new Presentation(720, 540));
        // Built here to keep hold of the plugin, whose page setup is checked after Cancel.
        SettingsDialog dialog = new SettingsDialog(plugin, new PPTPageSetupTab());
        m_aForms.Add(dialog);
        dialog.Show();
        Select(dialog, "comboBoxPageSetup", "Custom");
        Find<RadioButton>(dialog, "radioButtonGrayscale").Checked = true;
        Find<Button>(dialog, "buttonCancel").PerformClick();

        // UsePageSetup is back at 0, the native choice, as loaded before the Custom selection.
        Assert.Equal(0, plugin.GetActiveDoc().PageSetup.GetInt("UsePageSetup"));
        // Cancel writes no settings file.
        Assert.False(File.Exists(Path.Combine(m_sData, "PowerPoint", "PageSetup.txt")));
    }

    [Fact]
    public void ManageAddsDeletesAndSetsTheDefault()
    {
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "Custom");
        Find<RadioButton>(dialog, "radioButtonGrayscale").Checked = true;
        // Saves Custom with grayscale first, so the globals added next copy those values.
        Find<Button>(dialog, "buttonOK").PerformClick();

        Drive(() => Find<Button>(dialog, "buttonManage").PerformClick(), "PageSetupManagementForm", form =>
        {
            ListBox list = Find<ListBox>(form, "listBoxPageSetups");
            foreach (string name in new[] { "Draft", "Final" })
            {
                Find<TextBox>(form, "textBoxName").Text = name;
                Find<Button>(form, "buttonAdd").PerformClick();
            }
            // The list is sorted, Draft before Final: deleting row 0 removes Draft, and row 0 is
            // then Final.
            list.SelectedIndex = 0;
            Find<Button>(form, "buttonDelete").PerformClick();
            list.SelectedIndex = 0;
            Find<Button>(form, "buttonSetDefault").PerformClick();
            // The default is the only row left and carries the marker.
            Assert.Equal(new object[] { "Final (default)" }, list.Items.Cast<object>());
            Find<Button>(form, "buttonOK").PerformClick();
        });

        ComboBox pageSetup = Find<ComboBox>(dialog, "comboBoxPageSetup");
        // After OK the dialog lists the native entry, Custom and the remaining global, and keeps
        // Custom selected.
        Assert.Equal(new[] { "PowerPoint Page Setup", "Custom", "Final" }, pageSetup.Items.Cast<object>().Select(item => item.ToString()));
        Assert.Equal("Custom", pageSetup.Text);
        Select(dialog, "comboBoxPageSetup", "PowerPoint Page Setup");
        Select(dialog, "comboBoxPageSetup", "Final");
        // Final shows grayscale, the value copied when it was added.
        Assert.True(Find<RadioButton>(dialog, "radioButtonGrayscale").Checked);
    }

    [Fact]
    public void DeletingTheSelectedGlobalSelectsTheDefault()
    {
        WriteGlobal("A", "DrawingColor=1\n");
        WriteGlobal("B", "DrawingColor=2\n");
        SettingsDialog dialog = Open();
        Select(dialog, "comboBoxPageSetup", "A");

        Drive(() => Find<Button>(dialog, "buttonManage").PerformClick(), "PageSetupManagementForm", form =>
        {
            ListBox list = Find<ListBox>(form, "listBoxPageSetups");
            // Rows are A then B: B becomes the default, then A, the one selected in the dialog, is
            // deleted.
            list.SelectedIndex = 1;
            Find<Button>(form, "buttonSetDefault").PerformClick();
            list.SelectedIndex = 0;
            Find<Button>(form, "buttonDelete").PerformClick();
            Find<Button>(form, "buttonOK").PerformClick();
        });

        // With its selection gone, the dialog falls back to the default B and shows its values.
        Assert.Equal("B", Find<ComboBox>(dialog, "comboBoxPageSetup").Text);
        Assert.True(Find<RadioButton>(dialog, "radioButtonMonochrome").Checked);
    }

    [Fact]
    public void ManageRefusesAnEmptyNameAndCancelChangesNothing()
    {
        SettingsDialog dialog = Open();
        string message = null;
        Drive(() => Find<Button>(dialog, "buttonManage").PerformClick(), "PageSetupManagementForm", form =>
        {
            // Add with the name box empty shows the message inside the click.
            message = MessageOf(() => Find<Button>(form, "buttonAdd").PerformClick());
            Find<TextBox>(form, "textBoxName").Text = "Draft";
            Find<Button>(form, "buttonAdd").PerformClick();
            // Cancel drops Draft, so the dialog still lists only the native entry and Custom.
            Find<Button>(form, "buttonCancel").PerformClick();
        });

        Assert.Equal("Please enter a name for the page setup.", message);
        Assert.Equal(2, Find<ComboBox>(dialog, "comboBoxPageSetup").Items.Count);
        // OK saves even when the global folder has gone since the dialog opened.
        Directory.Delete(Path.Combine(m_sData, "PowerPoint", "Global"), true);
        // With the folder gone the list is empty, and OK recreates the folder to write the Default
        // file.
        Drive(() => Find<Button>(dialog, "buttonManage").PerformClick(), "PageSetupManagementForm", form =>
        {
            Assert.Empty(Find<ListBox>(form, "listBoxPageSetups").Items);
            Find<Button>(form, "buttonOK").PerformClick();
        });
        Assert.True(File.Exists(Path.Combine(m_sData, "PowerPoint", "Global", "Default")));
    }

    [Fact]
    public void ClickingTheLogoOpensTheCompanysAddress()
    {
        // Mono runs a file named like the address from the working folder before any browser: stand one there
        string opened = Path.Combine(m_sData, "opened");
        // The address's scheme and host become a folder and a file under the data folder.
        Directory.CreateDirectory(Path.Combine(m_sData, "https:"));
        string opener = Path.Combine(m_sData, "https:", "www.mirilix.com");
        // The script only creates the marker file, so its existence proves the click launched the
        // address.
        File.WriteAllText(opener, "#!/bin/sh\ntouch '" + opened + "'\n");
        // The script needs the execute bit to be run.
        Process.Start("chmod", "+x " + opener).WaitForExit();
        string folder = Directory.GetCurrentDirectory();
        // The data folder must be the working folder for the relative path to find the script.
        Directory.SetCurrentDirectory(m_sData);
        try
        {
            // Clicking the graphic panel launches the company's address.
            Invoke(Find<Panel>(Open(), "panelGraphic"), "OnClick", EventArgs.Empty);
            // Polls up to 50 times at 100 ms, 5 seconds in all, since the launched process runs on
            // its own.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
        }
        finally
        {
            // Restored in finally so a failed click doesn't leave the working folder changed for
            // later tests.
            Directory.SetCurrentDirectory(folder);
        }
        Assert.True(File.Exists(opened));
    }
}
