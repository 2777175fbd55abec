namespace App.Web.Dashboard
{
    /// <summary>
    /// The service factory the host registers; nothing in the web interface resolves it.
    /// </summary>
    public interface IServiceFactory
    {
    }

    public class DefaultServiceFactory : IServiceFactory
    {
    }
}
