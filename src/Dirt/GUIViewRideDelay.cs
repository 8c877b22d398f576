/*
 * Hides _root when shown and reveals it after _time seconds, unless the view has loaded data, in
 * which case _root appears at once.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewRideDelay : GUIView
    {
        [SerializeField]
        GameObject _root;

        [SerializeField]
        float _time;

        bool _noDelay;

        protected override void OnShow()
        {
            if (_root == null)
            {
                Debug.LogError("No root");
                return;
            }

            if (_noDelay)
            {
                _root.ChangeActive(true);
            }
            else
            {
                _root.ChangeActive(false);
                this.WaitTime(_time, () => _root.ChangeActive(true));
            }
        }

        protected override void OnHide()
        {
        }

        public override void OnLoadData(Json.Hash hash)
        {
            // Any loaded data, whatever its contents, skips the delay for every later show of this
            // instance.
            _noDelay = true;
        }
    }
}
