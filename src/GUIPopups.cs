/*
 * Tracks every popup defined in DB and shows or hides it through coroutines, keeping one
 * ElementData record per popup. Init must run first: it builds the per-popup records and a lookup
 * of popups by layer name. StartShow and StartHide check the popup's current state. They may wait
 * for a running transition, refuse the call, or stop the record and start C_Show or C_Hide. Those
 * coroutines create or destroy the GUIPopup instance, run its effects and fire the before and
 * after callbacks. The listing methods report only popups whose show finished and whose component
 * still exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Vellatix
{
    public class GUIPopups : GUIModule<GUIPopupInfo>
    {
        public static new GUIPopups instance
        {
            get { return (GUIPopups)GUIModule<GUIPopupInfo>.instance; }
        }

        public const string DefaultLayerName = "";

        /// <summary>
        /// Layer name to the popups on that layer; popups with no layer sit under the empty string,
        /// which equals DefaultLayerName.
        /// </summary>
        private readonly Dictionary<string, GUIPopupInfo[]> _popupsByLayer = new Dictionary<string, GUIPopupInfo[]>();
        /// <summary>
        /// One ElementData per popup info, holding its component, state and current ShowData;
        /// filled once in Init.
        /// </summary>
        private Dictionary<GUIPopupInfo, ElementData> _popups;

        protected override void Init()
        {
            _popups = DB.GetItems<GUIPopupInfo>().ToDictionary(k => k, v =>
            {
                var data = new ElementData();
                data.item = v;

                return data;
            });

            // Dictionary.Add throws ArgumentException on a repeated key, so layer names must be
            // unique and no layer may be named with an empty string.
            foreach (var layer in DB.GetItems<GUILayerInfo>())
            {
                _popupsByLayer.Add(layer.name,
                    DB.GetItems<GUIPopupInfo>().Where(i => i.layer == layer).ToArray());
            }

            // Added after the named layers so GetPopups(null) finds the layerless popups under
            // DefaultLayerName.
            _popupsByLayer.Add(string.Empty,
                DB.GetItems<GUIPopupInfo>().Where(i => i.layer == null).ToArray());
        }

        protected override ElementData GetElementData(GUIPopupInfo item)
        {
            return _popups.GetValue(item);
        }

        public override ShowOptions GetDefaultShowOptions()
        {
            return ShowOptions.Force;
        }

        public override ShowOptions GetDefaultHideOptions()
        {
            return ShowOptions.Force;
        }

        /// <summary>
        /// Decides from the popup's live component whether to start showing. If it is mid-show, the
        /// caller gets a coroutine that waits for that show. If it is hiding without Force, or
        /// already shown and idle, the result is null. If there is no instance, or it is hiding and
        /// Force is set, any running transition is stopped and C_Show starts.
        /// </summary>
        protected override Coroutine StartShow(ShowData data)
        {
            var elementData = _popups.GetValue(data.item);
            var popup = elementData.GetComponent<GUIPopup>();

            if (popup != null)
            {
                if (popup.showing)
                {
                    Debug.LogWarning(data.item + " already showing");
                    return this.WaitWhile(s => popup.showing);
                }

                // A hiding popup is only re-shown with Force; with Force the code falls through
                // and replaces the hide.
                if (popup.hiding)
                {
                    if (!data.options.IsFlag(ShowOptions.Force))
                    {
                        Debug.LogError(data.item + " hiding");
                        return null;
                    }
                }
                else
                {
                    // Reached when the component exists and is neither showing nor hiding, i.e.
                    // the popup is already fully shown.
                    Debug.LogWarning(data.item + " already created");
                    return null;
                }
            }

            {
                // Stops the previous transition before the new ShowData is stored, so that only
                // one coroutine drives this record.
                elementData.Stop();
                elementData.showData = data;
                return StartCoroutine(C_Show(data));
            }
        }

        /// <summary>
        /// The instance is created here, not in StartShow, so a popup that is still hiding is
        /// reused rather than duplicated.
        /// </summary>
        private IEnumerator C_Show(ShowData showData)
        {
            var showImmediate = showData.options.IsFlag(ShowOptions.ShowImmediate);
            var info = showData.item;
            var args = showData.args;
            var elementData = _popups.GetValue(info);
            var form = elementData.GetComponent<GUIPopup>();
            if (form == null)
            {
                form = CreateInstance<GUIPopup>(info);
                elementData.component = form;
            }

            InvokeBeforeShow(info);

            // Parameters are applied before ShowViews so that the views start with the caller's
            // args.
            form.SetViewsParams(args);
            form.ShowViews();
            elementData.state = GUIModuleState.Showing;

            if (showImmediate)
            {
                form.ShowEffectsImmediate();
            }
            else
            {
                var routine = form.ShowEffects();
                if (routine != null)
                    yield return routine;
            }

            // If showData.stop was set while the effects ran, the coroutine ends before Ready and
            // the after-show callback. The popup then never appears in the current-popup lists.
            if (showData.stop)
            {
                Debug.LogWarning("Stop showing");
                yield break;
            }

            elementData.Ready();

            InvokeAfterShow(info);
        }

        /// <summary>
        /// Mirrors StartShow. A missing instance gives null, and a hide in progress is waited on. A
        /// popup still showing is refused unless Force is set. Otherwise the record is stopped and
        /// C_Hide starts.
        /// </summary>
        protected override Coroutine StartHide(ShowData data)
        {
            var elementData = _popups.GetValue(data.item);
            var popup = elementData.GetComponent<GUIPopup>();

            if (popup == null)
            {
                Debug.LogWarning(data.item + " already destroyed");
                return null;
            }
            else
            {
                if (popup.hiding)
                {
                    Debug.LogWarning(data.item + " already hiding");
                    return this.WaitWhile(s => popup.hiding);
                }

                if (!data.options.IsFlag(ShowOptions.Force))
                {
                    if (popup.showing)
                    {
                        Debug.LogError(data.item + " showing");
                        return null;
                    }
                }

                {
                    elementData.Stop();
                    elementData.showData = data;

                    return this.StartCoroutine(C_Hide, data);
                }
            }
        }

        private IEnumerator C_Hide(ShowData showData)
        {
            var hideImmediate = showData.options.IsFlag(ShowOptions.HideImmediate);
            var info = showData.item;
            var elementData = _popups.GetValue(info);
            // The state is marked Hiding before the null check, so a missing component still ends
            // with the record cleared.
            elementData.state = GUIModuleState.Hiding;

            var form = elementData.GetComponent<GUIPopup>();
            if (form == null)
            {
                Debug.LogWarning("No popup");
                elementData.Clear(true, false);
                yield break;
            }

            InvokeBeforeHide(info);

            form.HideViews();

            if (hideImmediate)
            {
                form.HideEffectsImmediate();
            }
            else
            {
                var routine = form.HideEffects();
                if (routine != null)
                    yield return routine;
            }

            // A stopped hide leaves the instance alive and skips the after-hide callback, so a new
            // show can take it over.
            if (showData.stop)
            {
                Debug.LogWarning("Stop hiding");
                yield break;
            }

            // The instance is destroyed before the record is cleared and before listeners hear
            // about the hide.
            DestroyInstance(form);
            elementData.Clear(true, false);

            InvokeAfterHide(info);
        }

        /// <summary>
        /// Lazily yields only popups whose record is ready and still holds a component; one that is
        /// mid-show or mid-hide is skipped.
        /// </summary>
        public IEnumerable<GUIPopup> GetCurrentPopups()
        {
            foreach (var pair in _popups)
            {
                var data = pair.Value;

                if (data.isReady && data.component != null)
                    yield return data.GetComponent<GUIPopup>();
            }
        }

        public IEnumerable<GUIPopupInfo> GetCurrentPopupInfoList()
        {
            foreach (var pair in _popups)
            {
                var data = pair.Value;

                if (data.isReady && data.component != null)
                    yield return data.item;
            }
        }

        public ReadOnlyCollection<GUIPopupInfo> GetPopups(GUILayerInfo layer)
        {
            var layerName = (layer != null) ? layer.name : DefaultLayerName;

            // A null layer maps to DefaultLayerName, the key under which Init stored the popups
            // without a layer.
            return _popupsByLayer.GetValue(layerName).AsReadOnly();
        }
    }
}
