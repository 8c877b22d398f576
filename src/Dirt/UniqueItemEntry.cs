/*
 * Item entry whose profile key is the name of its info.
 */
namespace Vellatix.Dirt
{


public class UniqueItemEntry<T> : ItemEntry<T> where T : IUnique
{
  public UniqueItemEntry(T info) : base(info)
  {
  }

  protected override string itemKey
  {
    get
    {
      return this.info.name;
    }
  }
}


}
