/*
 * GetCompoment finds the component for a DBItem through the static manager for that item and
 * component type pair. With no manager, it logs an error and returns null.
 */
namespace Vellatix.Dirt
{


public static class DBItemsManagerUtils
{
  public static TComponent GetCompoment<TItem, TComponent>(this TItem item) where TItem : DBItem where TComponent : UnityEngine.Component
  {
    DBItemsManager<TItem, TComponent> instance = DBItemsManager<TItem, TComponent>.manager;
    if (instance == null)
    {
      UnityEngine.Debug.LogError((object) ("No instance for " + typeof (TItem).Name + "/" + typeof (TComponent).Name));
      return null;
    }
    return DBItemsManager<TItem, TComponent>.GetComponent(item);
  }
}


}
