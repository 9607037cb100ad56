using Mirilix.SDK;
using PowerPoint;

namespace Mirilix.Tab
{
    /// <summary>
    /// The plugin of the PowerPoint add-in: its document is the active presentation.
    /// </summary>
    public class PPTPlugin : APlugin
    {
        private readonly PPTDoc m_oActiveDoc;

        public PPTPlugin(Presentation presentation)
        {
            GlobalConversionSettings.AppName = "PowerPoint";
            m_oActiveDoc = new PPTDoc(presentation);
        }

        public override ANativeDoc GetActiveDoc()
        {
            return m_oActiveDoc;
        }
    }

    public class PPTDoc : ANativeDoc
    {
        public readonly Presentation Presentation;

        public PPTDoc(Presentation presentation)
        {
            Presentation = presentation;
            PageSetup = new PPTPageSetup(this);
        }
    }

    /// <summary>
    /// The page setup of a presentation: its own paper is the slide size.
    /// </summary>
    public class PPTPageSetup : APageSetup
    {
        public PPTPageSetup(PPTDoc doc) : base(doc, "PowerPoint")
        {
        }

        protected override void SetNativeValues(ANativeDoc doc)
        {
            Presentation presentation = ((PPTDoc)doc).Presentation;
            Set(PPTPageSetupTab.PLOT_SIZE_TYPE, 2);
            Set(PPTPageSetupTab.PAPER_WIDTH, presentation.SlideWidth);
            Set(PPTPageSetupTab.PAPER_HEIGHT, presentation.SlideHeight);
        }
    }
}
