namespace Vellatix
{
    /// <summary>
    /// Interface for application platform type distinguish.
    /// </summary>

    public interface IAppPlatformable
    {
        ImplementationAppPlatforms platforms { get; }
    }
}
