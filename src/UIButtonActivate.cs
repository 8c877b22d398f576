/*
 * Clicking sets target active or inactive according to state, which defaults to active; a null
 * target is ignored.
 */
using UnityEngine;

/// <summary>
/// Sets the specified widget or game object active or inactive when the object this script is attached to is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick ()
    {
        if (target != null) NGUITools.SetActive(target, state);
    }
}
