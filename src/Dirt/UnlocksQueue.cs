/*
 * First-in first-out queue of popups to show for unlocked items. Callers peek the current entry,
 * show it, then clear it to move on to the next.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class UnlockShowData
    {
        public GUIPopupInfo popup;
        public object item;
    }

    public class UnlocksQueue : MonoBehaviour
    {
        private Queue<UnlockShowData> _queue = new Queue<UnlockShowData>();

        public bool hasUnlocks { get { return _queue.Count > 0; } }

        /// <summary>
        /// Queue.Peek throws InvalidOperationException when the queue is empty, so check hasUnlocks
        /// first. Dequeue in ClearCurrentUnlock behaves the same way.
        /// </summary>
        public UnlockShowData GetCurrentUnlock()
        {
            return _queue.Peek();
        }

        public void ClearCurrentUnlock()
        {
            _queue.Dequeue();
        }

        public void AddUnlock(UnlockShowData data)
        {
            _queue.Enqueue(data);
        }
    }
}
