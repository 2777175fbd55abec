namespace Seldevel.Licensing
{
    /// <summary>
    /// A message the license server sent with its answer on a key (ILicense.G()).
    /// </summary>
    public class LicenseServerMessage
    {
        public string ShortDisplayMessage { get; }
    }
}
