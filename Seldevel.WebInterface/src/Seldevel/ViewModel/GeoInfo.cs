namespace Seldevel.ViewModel
{
    /// <summary>
    /// Where a route's target is; the tree has no location data, so the country is unknown.
    /// </summary>
    public class GeoInfo
    {
        public string GetCountryCode()
        {
            return string.Empty;
        }

        public string GetFlagUrl()
        {
            return string.Empty;
        }
    }
}
