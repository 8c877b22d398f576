/*
 * Manages one current GUI frame and a navigation stack of earlier frames, where each stack element
 * keeps a Hash of saved view state. Show, Hide and Back each build a FrameShowData and pass it
 * through StartFrameChange to C_ShowFrame. C_ShowFrame hides and recycles the current frame and
 * adjusts the stack. It then creates the new frame and either loads saved data (back or restore)
 * or pushes a fresh element. _frameData is the shared record of the current frame and its
 * in-flight change. Scene events clear the stack on hide, and save or load it when the scene sets
 * saveGUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;

namespace Vellatix
{

    public class GUIFrames : GUIModule<GUIFrameInfo>
    {
        // Events
        public static event Action stackCleared;
        /// <summary>
        /// Raised with the frame being left on a back change, before its views get SendViewsBack
        /// and before its stack element is popped.
        /// </summary>
        public static event Action<GUIFormInfo> beforeBack;



        // Classes
        public class StackElementData
        {
            public readonly GUIFrameInfo frameInfo;
            /// <summary>
            /// Saved view state for this frame: SaveCurrentPanel writes it, and LoadViewsData reads
            /// it back on back or restore.
            /// </summary>
            public readonly Hash data;



            /// <summary>
            /// Starts with an empty Hash, as PushElement does for a newly shown frame.
            /// </summary>
            public StackElementData(GUIFrameInfo frameInfo)
                : this(frameInfo, new Hash())
            { }
            public StackElementData(GUIFrameInfo frameInfo, Hash data)
            {
                this.frameInfo = frameInfo;
                this.data = data;
            }
        }
        /// <summary>
        /// back means the target comes from the stack and the stack is unwound down to it; restore
        /// means a stack top is reshown after loading without being pushed again.
        /// </summary>
        protected class FrameShowData : ShowData
        {
            public bool back;
            public bool restore;
        }

        // Members
        ElementData _frameData = new ElementData();
        /// <summary>
        /// Navigation history with the top last. It holds only frames whose stack flag is set, and
        /// a stacked current frame's own element is the top entry.
        /// </summary>
        List<StackElementData> _stackElements = new List<StackElementData>();
        /// <summary>
        /// Frames already removed from _frameData that are still playing hide effects.
        /// </summary>
        HashSet<GUIFrame> _hidingFrames = new HashSet<GUIFrame>();



        // Properties
        public static new GUIFrames instance
        {
            // Casts the shared base-class instance, which is a GUIFrames only when the registered
            // module component is one.
            get { return (GUIFrames)GUIModule<GUIFrameInfo>.instance; }
        }

        /// <summary>
        /// True from the start of a change until Ready at its end, so callers can tell a frame
        /// transition is running.
        /// </summary>
        public override bool blocked { get { return _frameData.inProcess; } }



        // Methods
        void OnEnable()
        {
            // Paired with the removals in OnDisable, so a disabled module does not react to scene
            // events.
            Scenes.SceneHide += OnSceneHide;
            Scenes.SceneSaveData += OnSceneSaveData;
            Scenes.SceneLoadData += OnSceneLoadData;
        }
        void OnDisable()
        {
            Scenes.SceneHide -= OnSceneHide;
            Scenes.SceneSaveData -= OnSceneSaveData;
            Scenes.SceneLoadData -= OnSceneLoadData;
        }


        /// <summary>
        /// Any scene hide drops the current frame and the whole stack.
        /// </summary>
        void OnSceneHide()
        {
            ClearStack();
        }
        void OnSceneSaveData( Hash data )
        {
            // Saving and loading happen only for scenes with saveGUI set, and both use the same
            // "frames" child, which is created if absent.
            if ( Scenes.instance.currentScene.saveGUI )
                SaveFramesStack( data.GetChildOrCreate<Hash>("frames") );
        }
        void OnSceneLoadData( Hash data )
        {
            if ( Scenes.instance.currentScene.saveGUI )
                LoadFramesStack( data.GetChildOrCreate<Hash>("frames") );
        }


        protected override ElementData GetElementData(GUIFrameInfo item)
        {
            // Only the current frame has element data, so base queries such as GetState report
            // None for frames that are only on the stack.
            return (_frameData.item == item) ? _frameData : null;
        }


        public Coroutine Back(GUIFrameInfo item)
        {
            return StartBack(item, GetDefaultHideOptions());
        }
        public Coroutine Back(GUIFrameInfo item, ShowOptions options)
        {
            return StartBack(item, options);
        }
        protected Coroutine StartBack(GUIFrameInfo item, ShowOptions options)
        {
            // The back target must already be in the stack, and C_ShowFrame unwinds down to it.
            // E.g. with stack [A, B, C], C current and Back(A), C's element is removed, then B's,
            // leaving A on top, and A is shown with its saved data.
            if (!_stackElements.Any(e => e.frameInfo == item))
            {
                Debug.LogError("No frame in stack: " + item);
                return null;
            }

            var data = new FrameShowData
            {
                item = item,
                back = true,
                options = options
            };

            return StartFrameChange(data);
        }

        /// <summary>
        /// Copies base ShowData into a FrameShowData with back and restore false, which makes a
        /// forward show that pushes a new element.
        /// </summary>
        protected override Coroutine StartShow(ShowData data)
        {
            var frameData = new FrameShowData
            {
                item = data.item,
                options = data.options,
                args = data.args
            };

            return StartShow(frameData);
        }
        protected Coroutine StartShow(FrameShowData data) // must not be inside other coroutine!
        {
            if (data.item == null)
            {
                Debug.LogError("Can't show null frame info");
                return null;
            }

            // Reshowing the frame that is already current is refused and logged.
            if (_frameData.item != null && _frameData.item == data.item)
            {
                Debug.LogError(data.item + " already showed");
                return null;
            }

            return StartFrameChange(data);
        }
        protected override Coroutine StartHide(ShowData data)
        {
            // Only the current frame can be hidden. Hiding is a back change to the frame beneath
            // it, chosen by GetPreviousFrameInfo.
            if (data.item != _frameData.item)
            {
                Debug.LogError("Current frame is not " + data.item + ", is " + _frameData.item);
                return null;
            }

            var frameData = new FrameShowData
            {
                back = true,
                item = GetPreviousFrameInfo(),
                options = data.options
            };

            return StartHide(frameData);
        }
        protected Coroutine StartHide(FrameShowData data)
        {
            // Null when nothing lies below the current frame, so the bottom stacked frame cannot
            // be hidden this way.
            if (data.item == null)
            {
                Debug.LogError("No previous frame");
                return null;
            }

            return StartFrameChange(data);
        }

        // Refused while another show, hide or back runs, unless forced; a forced one stops it first.
        private Coroutine StartFrameChange(FrameShowData data)
        {
            if (_frameData.inProcess && !data.options.IsFlag(ShowOptions.Force))
            {
                Debug.LogError("Some showing was started: " + _frameData.item);
                return null;
            }

            // Sets the previous change's stop flag so its coroutine leaves at its next stop check;
            // the new coroutine then takes over _frameData.
            _frameData.Stop();
            _frameData.showData = data;

            return this.StartCoroutine(C_ShowFrame, data);
        }

        IEnumerator C_ShowFrame(FrameShowData showData)
        {
            GUIFrameInfo frameInfo = showData.item;
            bool hideImmediate = showData.options.IsFlag(ShowOptions.HideImmediate);
            bool showImmediate = showData.options.IsFlag(ShowOptions.ShowImmediate);
            var args = showData.args;
            bool back = showData.back;
            bool restore = showData.restore; // просто не сохранять его повторно в стек
			
            // Hide old frame
            GUIFrame oldFrame = _frameData.GetComponent<GUIFrame>();
            // Hiding is set even when there is no old frame, so blocked is true for the whole
            // change.
            GUIFrameInfo oldFrameInfo = _frameData.item;
            _frameData.state = GUIModuleState.Hiding;
            if (oldFrame != null)
            {
                // Back / Stack
                if (back)
                {
                    // On a back change the old frame's element is discarded, not saved. PopElement
                    // removes nothing if the old frame is not stacked, because it is still
                    // _frameData.item here.
                    beforeBack.SafeInvoke(oldFrameInfo);

                    oldFrame.SendViewsBack();

                    // Destroy stack data
                    PopElement(remove: true);
                }
                else
                {
                    // On a forward change the old frame stays on the stack, and its current view
                    // state is written into its element so a later back can restore it.
                    oldFrame.SendViewsStack();

                    SaveCurrentPanel();
                }

                // Hide views
                InvokeBeforeHide(oldFrameInfo);
                oldFrame.HideViews();
                // If a handler of these events started a forced change, stop is now set and the
                // coroutine exits below before clearing _frameData, leaving the old frame for the
                // new change to hide.
                InvokeAfterHide(oldFrameInfo);

                // Check 'stop'
                if (showData.stop)
                    yield break;

                // Clear frame data
                _frameData.Clear(clearShowData: false, clearItem: true);
                // Tracked while its hide effects play because _frameData no longer holds it;
                // ClearStack recycles frames left here when it stops this coroutine.
                _hidingFrames.Add(oldFrame);

                // Hide effects
                if (hideImmediate)
                    oldFrame.HideEffectsImmediate();
                else
                {
                    Coroutine coroutine = oldFrame.HideEffects();
                    if (coroutine != null)
                        yield return coroutine;
                }

                // Destroy old frame
                DestroyInstance(oldFrame);
                _hidingFrames.Remove(oldFrame);

                // Check 'stop'
                if (showData.stop)
                    yield break;
            }
            else
            {
                // With no old frame the item is still cleared, so the stack code below sees no
                // current frame.
                _frameData.Clear(clearShowData: false, clearItem: true);
            }

            // Back
            if (back)
            {
                // Unwinds until the target is on top. _frameData.item is null now, so PopElement's
                // non-stack guard cannot block removal. If the target is absent, this empties the
                // stack.
                while (_stackElements.Count > 0 && _stackElements[_stackElements.Count - 1].frameInfo != frameInfo)
                    PopElement(remove: true);
            }

            // Create new frame
            _frameData.state = GUIModuleState.Showing;
            // Component and item are set before the stack step, so PopElement and PushElement
            // below judge the new frame.
            var nowFrame = CreateInstance<GUIFrame>(frameInfo);
            _frameData.component = nowFrame;
            _frameData.item = frameInfo;
            if (back || restore)
            {
                // On back or restore the top element is the target's own; it is left in place and
                // its saved data is loaded into the new views.
                var element = PopElement(remove: false); // in C_RestoreStack() its not added yet
                nowFrame.LoadViewsData(element.data);
            }
            else
            {
                // On a forward show a new empty element is pushed, only for stacked frames, and
                // the show arguments go to the views.
                PushElement(frameInfo);
                nowFrame.SetViewsParams(args);
            }

            InvokeBeforeShow(frameInfo);

            // Show views
            var createdFrame = _frameData.GetComponent<GUIFrame>(); // cash frame (if frame close during show process, _frameData will become empty)
            if (back || restore)
                createdFrame.SendViewsRestore();
            else
                createdFrame.SendViewsCreate();
			
            createdFrame.ShowViews();

            // Check 'stop'
            if (showData.stop)
                yield break;

            // Show effects
            if (showImmediate)
                createdFrame.ShowEffectsImmediate();
            else
            {
                Coroutine coroutine = createdFrame.ShowEffects();

                if (coroutine != null)
                    yield return coroutine;
            }

            // Check 'stop'
            if (showData.stop)
                yield break;

            // Marks the change done and clears showData, so a later forced change has nothing to
            // stop.
            _frameData.Ready();

            InvokeAfterShow(frameInfo);
        }

        bool PushElement(GUIFrameInfo info)
        {
            // Non-stack frames never get an element, so the stack stays as it is while they are
            // current.
            if (!info.stack)
                return false;

            // Peeks without removing. If the top is already this frame, which can happen when a
            // non-stack frame sat above it, an error is logged and nothing is pushed.
            var last = PopElement();
            if (last != null && last.frameInfo == info)
            {
                Debug.LogError("Duplicate frame in stack: " + info, info);
                return false;
            }

            var element = new StackElementData(info);
            _stackElements.Add(element);

            return true;
        }
        /// <summary>
        /// Returns the top element and removes it when remove is true. It returns null for an empty
        /// stack or while the current frame is not stacked, so non-stack frames never change the
        /// stack.
        /// </summary>
        StackElementData PopElement(bool remove = false)
        {
            if (_stackElements.Count == 0)
                return null;

            var frame = _frameData.item;
            if (frame != null && !frame.stack)
            {
                Debug.LogWarning("Current frame is not in stack: " + frame, frame);
                return null;
            }

            var element = _stackElements[_stackElements.Count - 1];

            if (remove)
                _stackElements.RemoveAt(_stackElements.Count - 1);

            return element;
        }
        void SaveCurrentPanel()
        {
            var oldFrameInfo = _frameData.item;
            var oldFrame = _frameData.GetComponent<GUIFrame>();
            if (oldFrameInfo == null || oldFrame == null)
            {
                Debug.LogWarning("No current frame");
                return;
            }

            // Non-stack frames have no element to write into.
            if (!oldFrameInfo.stack)
                return;

            var element = PopElement(); // не удаляем, присвоим обратно
            if (element == null)
            {
                Debug.LogError("no data in stack");
                return;
            }

            // The top must be the element pushed when this frame was shown; on a mismatch nothing
            // is saved.
            if (oldFrameInfo != element.frameInfo)
            {
                Debug.LogError("uncorrect data for frame " + oldFrameInfo + "/" + element.frameInfo);
                return;
            }

            oldFrame.SaveViewsData(element.data);
        }


        public void SaveFramesStack(Hash data)
        {
            // Clears the target first, so it holds only this snapshot.
            data.Clear();

            // Writes the live frame's view state into its element first, so the snapshot includes
            // it.
            SaveCurrentPanel();

            data.Set("stack", _stackElements.Select(se =>
            {
                var dataFrame = new Hash();
                dataFrame.Set("frameInfo", se.frameInfo);
                // Stores CloneJsonObject's result rather than the live Hash.
                dataFrame.Set("frameData", se.data.CloneJsonObject());
                return dataFrame;
            }).ToArray());

            Debug.Log("Save ui stack: " + data);
        }
        public void ClearStack()
        {
            // Stop showing
            this.StopCoroutine<FrameShowData>(C_ShowFrame);

            // clear current frame
            var oldFrame = _frameData.GetComponent<GUIFrame>();
            if (oldFrame != null)
            {
                oldFrame.HideViews();
                oldFrame.HideEffectsImmediate();
                DestroyInstance(oldFrame);
            }

            // clear hiding frames
            _hidingFrames.ForEach(DestroyInstance);
            _hidingFrames.Clear();

            // Clearing showData also resets state to None, so blocked is false afterwards.
            _frameData.Clear(clearShowData: true, clearItem: true);
            _stackElements.Clear();

            stackCleared.SafeInvoke();
        }
        public Coroutine LoadFramesStack(Hash data)
        {
            // Clear current stack
            ClearStack();

            // load stack
            _stackElements = data.GetChildren<Hash>("stack")
                .Select(h => new StackElementData(h.GetDBItem<GUIFrameInfo>("frameInfo"), h.GetChild<Hash>("frameData"))).ToList();

            var last = _stackElements.Select(se => se.frameInfo).LastOrDefault();
            // An empty saved stack shows nothing and returns null.
            if (last == null)
                return null;

            // restore makes C_ShowFrame load the top element's data without pushing it again;
            // ClearStack above already reset the state, so the change is not refused.
            FrameShowData frameData = new FrameShowData
            {
                item = last,
                options = ShowOptions.ForceImmediate,

                restore = true
            };

            return StartShow(frameData);
        }


        public GUIFrameInfo GetPreviousFrameInfo()
        {
            var curentLayer = _frameData.item;

            // A non-stack current frame has no element, so the previous frame is the stack top;
            // for a stacked current frame it is second from top. E.g. stack [A, B] gives A with B
            // current, B with a non-stack frame current, and stack [A] with A current gives null.
            if (curentLayer != null && !curentLayer.stack)
                return _stackElements.Count <= 0 ? null : _stackElements[_stackElements.Count - 1].frameInfo;
            else
                return _stackElements.Count <= 1 ? null : _stackElements[_stackElements.Count - 2].frameInfo;
        }
        public bool InProcess()
        {
            return _frameData.inProcess;
        }

        public GUIFrameInfo GetCurrentFrameInfo()
        {
            return _frameData.item;
        }
        public GUIFrame GetCurrentFrame()
        {
            return _frameData.GetComponent<GUIFrame>();
        }

        public bool ContainsInStack(GUIFrameInfo item)
        {
            return _stackElements.Any(e => e.frameInfo == item);
        }
    }
}
