/*
 * Abstract view base with empty virtual OnCreate, OnBack, OnRestore and OnStack hooks.
 */
using UnityEngine;

namespace Vellatix
{

    public abstract class GUIViewFrame : GUIView
    {
        // Methods
        public virtual void OnCreate() { }
        public virtual void OnBack() { }
        public virtual void OnRestore() { }
        public virtual void OnStack() { }
    }
}
