namespace Mirilix.SDK
{
    /// <summary>
    /// A document of the host application, with its page setup.
    /// </summary>
    public abstract class ANativeDoc
    {
        public APageSetup PageSetup;
    }
}
