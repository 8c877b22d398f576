/*
 * Server object identified by a string id; base of the user and clan views.
 */
namespace Vellatix.Dirt
{
    public interface IServerItem
    {
        string id { get; }
    }
}
