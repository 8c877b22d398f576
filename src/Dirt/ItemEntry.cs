/*
 * Wraps an info object and builds profile keys by passing itemKey, or a given name, plus a field
 * key to ServerProfileData.GetKey.
 */
namespace Vellatix.Dirt
{


public abstract class ItemEntry<T>
{
  public readonly T info;

  protected abstract string itemKey { get; }

  protected ItemEntry(T info)
  {
    this.info = info;
  }

  public string GetItemKey(string key)
  {
    return this.GetItemKey(this.itemKey, key);
  }

  public string GetItemKey(string name, string key)
  {
    return ServerProfileData.GetKey(name, key);
  }
}


}
