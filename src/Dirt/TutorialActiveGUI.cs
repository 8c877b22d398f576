/*
 * Controls the tutorial highlight overlay. SetActiveElements moves the given views under the
 * active element of a dedicated popup and shows it, and a UI click clears them: any click when
 * closeByAnyTap is set, otherwise a click on the active element. Clearing moves each view back to
 * its parentTransform and hides the popup, and elementsChanged fires after every set or clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt
{
    public class TutorialActiveGUI : MonoBehaviour
    {
        public static event Action elementsChanged;

        [NotNullField]
        public GUIPopupInfo tutorialElementsPopupInfo;

        private bool _closeByAnyTap;
        private bool _blockInput;

        private List<GUIViewTutorialElement> _currentElements = new List<GUIViewTutorialElement>();

        public bool hasActiveElement { get { return _currentElements.Count > 0; } }
        public ICollection<GUIViewTutorialElement> currentElements { get { return _currentElements; } }
        /// <summary>
        /// Both flags read false once the element list is empty, whatever values were last set.
        /// </summary>
        public bool closeByAnyTap { get { return hasActiveElement && _closeByAnyTap; } }
        public bool blockInput { get { return hasActiveElement && _blockInput; } }

        private void OnEnable()
        {
            UICamera.onClick += OnClick;
        }

        private void OnDisable()
        {
            UICamera.onClick -= OnClick;
        }

        private void OnClick(GameObject go)
        {
            if (!hasActiveElement)
            {
                return;
            }

            // In this mode any click dismisses the overlay. Otherwise only a click on an object
            // under a GUIViewTutorialActiveElement does.
            if (_closeByAnyTap)
            {
                ClearElements();
                return;
            }

            var element = go.GetComponentInParent<GUIViewTutorialActiveElement>();
            if (element != null)
            {
                ClearElements();
            }
        }

        public void SetActiveElement(GUIViewTutorialElement element, bool blockInput, bool closeByAnyTap)
        {
            SetActiveElements(new[] { element }, blockInput, closeByAnyTap);
        }

        public void SetActiveElements(ICollection<GUIViewTutorialElement> elements, bool blockInput, bool closeByAnyTap)
        {
            // Elements shown earlier are restored to their parents first, so a repeated call does
            // not leave them attached to the popup.
            InternalClearElements();

            // An empty collection hides the popup and leaves the list empty, which works as a
            // clear. The flags keep their old values but read false through hasActiveElement.
            GUIGame.SetPopupState(tutorialElementsPopupInfo, elements.Count > 0);
            if (elements.Count > 0)
            {
                var activePopup = GUIPopups.instance.GetComponent(tutorialElementsPopupInfo);
                var activeElement = activePopup.GetComponentInChildren<GUIViewTutorialActiveElement>();

                foreach (var element in elements)
                {
                    _currentElements.Add(element);

                    // Reparenting moves root transforms. InternalClearElements relies on
                    // parentTransform to put each view back.
                    element.root.parent = activeElement.root;
                }

                _blockInput = blockInput;
                _closeByAnyTap = closeByAnyTap;
            }

            elementsChanged.SafeInvoke();
        }

        public void ClearElements()
        {
            InternalClearElements();
            // Listeners are notified before the popup is hidden.
            elementsChanged.SafeInvoke();

            GUIGame.SetPopupState(tutorialElementsPopupInfo, false);
        }

        private void InternalClearElements()
        {
            foreach (var element in _currentElements)
            {
                element.root.parent = element.parentTransform;
            }

            _currentElements.Clear();
        }
    }
}
