/*
 * Binds two colors from data sources to the top and bottom gradient of the NGUI sprite on this
 * object. Init caches the sprite and prepares both color properties, and it fails if any of these
 * is missing. Each update switches the gradient on and then writes both colors, so the bound
 * values always show, even on a sprite set up without a gradient.
 */
using UnityEngine;
using Vellatix.Binding;
using System.Collections.Generic;

namespace Vellatix.Dirt {
    [RequireComponent(typeof(UISprite))]
    [AddComponentMenu("Data binding receivers/NGUI sprite gradient")]
    public class DateReceiverUIWidgetGradient: DataReceiver {
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(Color))]
        private PropertyDelegate _topColorProperty;
        [SerializeField][PropertyDelegateSettings(typeof(IDataSource), typeof(Color))]
        private PropertyDelegate _bottomColorProperty;

        private UISprite _widget;


        protected override bool Init() {
            this._widget = this.GetComponent<UISprite>();

            // The && chain stops at the first failure, so a missing sprite leaves both color
            // properties uninitialized.
            return this._widget != null &&
                   this._topColorProperty.Initialize<Color>() &&
                   this._bottomColorProperty.Initialize<Color>();
        }

        protected override void OnUpdateReceiver() {
            this._widget.applyGradient = true;
            this._widget.gradientTop = this._topColorProperty.Get<Color>();
            this._widget.gradientBottom = this._bottomColorProperty.Get<Color>();
        }

        /// <summary>
        /// Both sources are yielded, top first and then bottom, so the base receiver gets every
        /// bound object.
        /// </summary>
        protected override IEnumerable<object> GetDataSources() {
            yield return this._topColorProperty.GetTarget();
            yield return this._bottomColorProperty.GetTarget();
        }
    }
}
