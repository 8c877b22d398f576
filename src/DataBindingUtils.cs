/*
 * Links data sources and receivers: the extension methods forward registration and notification to
 * the source's receiver list, and DataEventReceivers orders that list by each receiver's priority
 * and updates only enabled receivers.
 */
using UnityEngine;

#pragma warning disable 618

namespace Vellatix
{
public static class DataBindingUtils
{
    #region Receiver

    public static void AddRecevier(this IDataSource source, IDataReceiver receiver)
    {
        source.receivers.AddReceiver(receiver);
    }

    public static void RemoveRecevier(this IDataSource source, IDataReceiver receiver)
    {
        source.receivers.RemoverReceiver(receiver);
    }

    public static void UpdateReceivers(this IDataSource source)
    {
        source.receivers.Invoke();
    }
    
    #endregion
}

public class DataEventReceivers : EventReceivers<IDataReceiver>
{
    protected override int GetPriority(IDataReceiver receiver)
    {
        return receiver.priority;
    }

    protected override void InvokeReceiver(IDataReceiver receiver)
    {
        // A disabled receiver is skipped for this pass but stays registered.
        if (!receiver.receiverEnabled)
        {
            return;
        }

        receiver.UpdateReceiver();
    }
    
}
}
