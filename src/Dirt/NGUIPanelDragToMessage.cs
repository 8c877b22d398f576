/*
 * Watches a scroll view and fires its messages when a drag ends with the panel's clip offset past
 * a threshold. A drag shorter than impulseTime is judged against minImpulseDrag first and then, if
 * that fails, against minDrag, so a quick flick can use a smaller distance. The check is against
 * the absolute clip offset, not the distance moved during the drag. ClearState resets tracking and
 * makes the next Update do nothing.
 */
using UnityEngine;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
    public class NGUIPanelDragToMessage : MonoBehaviour
    {
        public UIScrollView scrollView;
        public Vector2 minDrag;
        public Vector2 minImpulseDrag;
        public float impulseTime;
        public Vector2 resetOffset;
        public MessageDelegate[] message;

        private bool _wasDragging;
        private float _dragTime;
        private bool _ignoreNext;

        private void Update()
        {
            // After ClearState the next frame is skipped entirely, so leftover drag state from
            // before the reset cannot fire a message.
            if (_ignoreNext)
            {
                _ignoreNext = false;
                return;
            }

            bool isDragging = scrollView.isDragging;
            Vector2 currentFocus = scrollView.panel.clipOffset;

            // A drag counts as complete only on the single frame where dragging goes from true to
            // false.
            bool isDragComplete = _wasDragging && !isDragging;

            // _dragTime still holds the full drag duration here, because it is only reset further
            // down in this same Update.
            if (isDragComplete && _dragTime <= impulseTime && DetectMinDrag(currentFocus, minImpulseDrag))
            {
                SendMessage();
            }
            else if (isDragComplete && DetectMinDrag(currentFocus, minDrag))
            {
                SendMessage();
            }

            _wasDragging = isDragging;

            if (isDragging)
            {
                // Drag time accumulates while dragging, using Time.deltaTime, and resets to zero
                // on any frame without a drag.
                _dragTime += Time.deltaTime;
            }
            else
            {
                _dragTime = 0f;
            }
        }

        public void ClearState()
        {
            _wasDragging = false;
            _dragTime = 0f;
            _ignoreNext = true;
        }

        public void ResetScroll()
        {
            // Releases any active press on the scroll view, then focuses the panel at resetOffset
            // and then at zero.
            scrollView.Press(false);
            NGUIUtils.SetPanelFocus(scrollView, true, resetOffset, false, false);
            NGUIUtils.SetPanelFocus(scrollView, false, Vector3.zero, false, false);
        }

        private bool DetectMinDrag(Vector2 currentOffset, Vector2 targetOffset)
        {
            // A threshold of zero on both axes disables that check, so the corresponding branch in
            // Update never fires.
            if (Mathf.Abs(targetOffset.x) <= 0f && Mathf.Abs(targetOffset.y) <= 0f)
            {
                return false;
            }

            return DetectMinDrag(currentOffset.x, targetOffset.x) && DetectMinDrag(currentOffset.y, targetOffset.y);
        }

        /// <summary>
        /// The sign of the target chooses the direction: a negative target needs the offset at or
        /// below it, a positive one needs it at or above it, and zero leaves that axis
        /// unconstrained. For example, a target of (0, -100) with offset (30, -120) passes.
        /// </summary>
        private bool DetectMinDrag(float currentOffset, float targetOffset)
        {
            if (targetOffset < 0f)
            {
                return currentOffset <= targetOffset;
            }
            else if (targetOffset > 0f)
            {
                return currentOffset >= targetOffset;
            }

            return true;
        }

        public void SendMessage()
        {
            MessageDelegateUtils.Invoke(message);
        }
    }
}
