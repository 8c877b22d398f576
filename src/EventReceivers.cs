/*
 * Keeps receivers in a linked list sorted by ascending priority and calls InvokeReceiver on each
 * during Invoke. An Invoke made while a pass is running does not nest; it marks a repeat, and the
 * whole list is invoked again after the current pass, at most maxDeep times in a row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
// Подписчик
#pragma warning disable 618
public abstract class EventReceivers<T>
{
    private bool _invoking;
    private bool _repeat;
    private int _deep;

    public int maxDeep = 100;

    private readonly LinkedList<T> _receivers = new LinkedList<T>();
    private readonly List<T> _invoke = new List<T>();

    public void AddReceiver(T receiver)
    {
        LinkedListNode<T> node = _receivers.Last;
        // Walks back from the tail past receivers with higher priority, so the new one lands after
        // the last equal or lower one: with priorities 0, 5, 10, adding 5 gives 0, 5, new 5, 10,
        // while adding -1 reaches the head.
        for (int p = GetPriority(receiver); node != null && GetPriority(node.Value) > p; node = node.Previous)
        {
        }

        if (node != null)
        {
            _receivers.AddAfter(node, receiver);
        }
        else
        {
            _receivers.AddFirst(receiver);
        }
    }

    public void RemoverReceiver(T receiver)
    {
        _receivers.Remove(receiver);
    }

    protected virtual int GetPriority(T receiver)
    {
        return 0;
    }

    public void Invoke()
    {
        if (_receivers.Count == 0)
        {
            return;
        }

        if (_invoking)
        {
            _repeat = true;
            return;
        }

        _invoking = true;

        PrepareCache();
        InvokeCache();

        _invoking = false;

        if (_repeat)
        {
            _deep++;
            // Past maxDeep consecutive repeats the pending repeat is dropped with an error, and
            // the else branch below resets the counter.
            if (_deep > maxDeep)
            {
                Debug.LogError("Invoking stack overflow: " + maxDeep);
                _repeat = false;
            }
        }

        if (_repeat)
        {
            _repeat = false;
            Invoke();
        }
        else
        {
            _deep = 0;
        }
    }


    private void PrepareCache()
    {
        _invoke.SetItems(_receivers);
    }

    private void InvokeCache()
    {
        for (int i = 0; i < _invoke.Count; i++)
        {
            InvokeReceiver(_invoke[i]);
        }
    }

    protected abstract void InvokeReceiver(T receiver);
}
}
