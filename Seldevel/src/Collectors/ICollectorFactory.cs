namespace Collectors
{
    /// <summary>
    /// The engine that creates collectors for targets.
    /// </summary>
    public interface ICollectorFactory
    {
    }
}
