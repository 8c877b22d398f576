/*
 * Scrubs an Animation clip to a given progress instead of playing it, using the custom clip when
 * set, otherwise the Animation's default clip.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectAnimation : GUIEffect
	{
		[SerializeField]
		[Header("Empty for animation.clip")]
		AnimationClip _customClip;
		
		Animation _animation;
		AnimationClip _clip;
		AnimationState _state;
		
		protected override void SetProgress(float percent)
		{
			AnimationUtils.SetClipProgress(_animation, _state, percent);
		}
		
		protected override bool Initialize()
		{
			if (_animation == null)
			{
				_animation = GetComponentInChildren<Animation>();
			}

			if (_animation == null)
			{
				return false;
			}

			_clip = _customClip;

			if (_clip == null)
			{
				_clip = _animation.clip;
			}
			
			if (_clip == null)
			{
				return false;
			}

			_state = _animation[_clip.name];
			// Speed 0 keeps the state from advancing by itself, so only SetProgress moves it.
			_state.speed = 0.0f;
			return true;
		}
	}
}
