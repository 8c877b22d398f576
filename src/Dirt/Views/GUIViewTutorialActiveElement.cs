/*
 * View exposing the tutorial module's active-element state. It fetches the module when shown and
 * refreshes its behaviours on each element change while enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views {
public class GUIViewTutorialActiveElement : GUIView
{
    public Transform root;

    private TutorialActiveGUI _module;

    /// <summary>
    /// These properties need OnShow to have run first, because _module is set there.
    /// </summary>
    public bool hasActiveElement { get { return _module.hasActiveElement; } }

    public bool closeByAnyTap { get { return _module.closeByAnyTap; } }

    public bool blockInput { get { return _module.blockInput; } }

    protected override void OnShow()
    {
        _module = AppModules.GetInstance<TutorialActiveGUI>();
    }

    private void OnEnable()
    {
        TutorialActiveGUI.elementsChanged += OnBehaviourUpdated;
    }

    private void OnDisable()
    {
        TutorialActiveGUI.elementsChanged -= OnBehaviourUpdated;
    }

    public void ClearElement()
    {
        _module.ClearElements();
    }
}

}
