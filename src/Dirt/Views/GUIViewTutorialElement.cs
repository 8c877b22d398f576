/*
 * Marks a UI object as a tutorial target identified by a string key. Enabled instances join a
 * static registry that FindElements searches by exact key or prefix, and SetAsActive hands the
 * element to the tutorial module. If its root has been moved to another parent, it copies the
 * original parent's position and rotation each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt.Views {

public class GUIViewTutorialElement : GUIView
{
    [SerializeField]
    [PropertyDelegateSettings(typeof(object), typeof(string))]
    private PropertyDelegate _keyProperty;

    [SerializeField]
    private Transform _customRoot;

    private Transform _transform;

    private Transform _parent;

    public Transform parentTransform { get { return _parent; } }

    public Transform root { get { return _transform; } }

    public string key { get { return _keyProperty.Get<string>(); } }

    /// <summary>
    /// True only while the module exists and lists this element among its current ones.
    /// </summary>
    public bool isActiveElement
    {
        get
        {
            var module = AppModules.GetInstance<TutorialActiveGUI>();
            return module != null && module.currentElements.Contains(this);
        }
    }

    private void Awake()
    {
        // The custom root, if assigned, is the transform that moves; otherwise this object's own
        // transform is used. Its parent at Awake becomes the anchor.
        _transform = _customRoot;
        if (_transform == null)
        {
            _transform = transform;
        }
        _parent = _transform.parent;
        _keyProperty.Initialize<string>();
    }

    private void OnEnable()
    {
        StaticItemsUtils.AddToItems(this);
        TutorialActiveGUI.elementsChanged += OnBehaviourUpdated;
    }

    private void OnDisable()
    {
        StaticItemsUtils.RemoveFromItems(this);
        TutorialActiveGUI.elementsChanged -= OnBehaviourUpdated;
    }

    private void Update()
    {
        // While still under the original parent, the hierarchy already keeps it in place.
        if (_transform.parent == _parent)
        {
            return;
        }

        // Values are written only when they differ, so an unchanged pose is left alone.
        if (_transform.position != _parent.position)
        {
            _transform.position = _parent.position;
        }
        if (_transform.rotation != _parent.rotation)
        {
            _transform.rotation = _parent.rotation;
        }
    }

    public void SetAsActive()
    {
        var module = AppModules.GetInstance<TutorialActiveGUI>();
        if (module == null)
        {
            // Without the module the request is only logged.
            Debug.LogWarning("No tutorial active element view");
            return;
        }

        module.SetActiveElement(this, false, false);
    }

    [System.Obsolete("Auto clear")]
    public void ClearIfActive()
    {
    }

    public static IEnumerable<GUIViewTutorialElement> FindElements(string key, bool softSearch)
    {
        if (softSearch)
        {
            // Soft search matches keys that start with the given text, so "shop" matches
            // "shop_buy". Both queries run lazily over the live registry.
            return StaticItems<GUIViewTutorialElement>.items.Where(i => i.key.StartsWith(key));
        }
        return StaticItems<GUIViewTutorialElement>.items.Where(i => i.key == key);
    }
}

}
