/*
 * A form driven by a GUIFrameInfo record. It forwards create, back, restore and stack
 * notifications only to child views of type GUIViewFrame. Back is kept as a logged alias for
 * Close.
 */
using System;
using UnityEngine;

namespace Vellatix {
    public class GUIFrame : GUIForm<GUIFrameInfo> {
        public void SendViewsCreate() {
            SendMessageToViews<GUIViewFrame>(v => v.OnCreate());
        }
        public void SendViewsBack() { 
            SendMessageToViews<GUIViewFrame>(v => v.OnBack());
        }
        public void SendViewsRestore() { 
            SendMessageToViews<GUIViewFrame>(v => v.OnRestore());
        }
        public void SendViewsStack() { 
            SendMessageToViews<GUIViewFrame>(v => v.OnStack());
        }

        [Obsolete("Use Close instead of Back")]
        public void Back() {
            Debug.LogWarning("Use Close instead of Back");
            Close();
        }
    }
}
