/*
 * Item view that binds to the game counter found for its counter info and shows the counter's
 * count. The count is formatted by a CountPrint component on the counter when there is one.
 * OnUpdateItem finds the counter. While the view is enabled it listens to the static
 * counterChanged event and asks for a refresh only when the event is for its own info.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewGameCounterInfo : GUIDBItemView
    {
        public GameCounterInfo counterInfo
        {
            get { return GetItem<GameCounterInfo>(); }
        }

        private GameCounter _counter;
        private CountPrint _print;

        public GameCounter counter
        {
            get { return _counter; }
        }

        public int count
        {
            get { return counter.count; }
        }

        public string countTitle
        {
            // Without a CountPrint the count is shown as plain integer text; for example, 42 gives
            // "42".
            get { return _print != null ? _print.Print(count) : count.ToString(); }
        }

        private void OnEnable()
        {
            GameCounter.counterChanged += OnCounterChanged;
        }

        private void OnDisable()
        {
            GameCounter.counterChanged -= OnCounterChanged;
        }

        protected override void OnUpdateItem()
        {
            // Must run before count or countTitle is read, since both go through _counter.
            _counter = GameCountersUtils.GetCounter(counterInfo);
            _print = _counter.GetComponent<CountPrint>();
        }

        private void OnCounterChanged(GameCounterInfo info)
        {
            // Comparing against the view's item drops events from other counters.
            if (info == item)
                OnBehaviourUpdated();
        }
    }
}
