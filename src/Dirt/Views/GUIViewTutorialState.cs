/*
 * View reporting whether the tutorial has matching active elements, refreshing on each element
 * change while enabled.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt.Views {
public class GUIViewTutorialState : GUIView
{
    public string[] keys;

    public bool hasElements
    {
        get
        {
            var module = AppModules.GetInstance<TutorialActiveGUI>();
            if (module == null)
            {
                return false;
            }
            // With no keys configured, any active element counts; otherwise an active element's
            // key must exactly equal one of the keys.
            if (keys == null || !keys.Any())
            {
                return module.hasActiveElement;
            }
            return keys.Any(key => module.currentElements.Any(i => i.key == key));
        }
    }

    private void OnEnable()
    {
        TutorialActiveGUI.elementsChanged += OnBehaviourUpdated;
    }

    private void OnDisable()
    {
        TutorialActiveGUI.elementsChanged -= OnBehaviourUpdated;
    }
}

}
