/*
 * Runs a GUIEffect over time: once, repeatedly, back and forth, or locked to a clock shared by
 * every player. Public entry points go through PlayWithDirection, which stops running coroutines
 * and starts the routine for playMode. Each pass is a C_Play coroutine that moves progress to 1
 * and then raises finished. GetTimer picks the time source on every frame from useRealtime,
 * updateMode and useTimeScale. CheckInitialization looks the GUIEffect up lazily, so any entry
 * point can be called first.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Vellatix.Dirt {
  public class GUIEffectPlayer : MonoBehaviour {
    public GUIEffectPlayer.PlayMode playMode = GUIEffectPlayer.PlayMode.Once;
    public UpdateMode updateMode;
    public bool useRealtime;
    public bool useTimeScale;
    private GUIEffect _effect;
    /// <summary>
    /// Set once the GUIEffect lookup has run, even if no component was found.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// True while C_Play or the global routine is driving the effect; InternalStop only stops
    /// coroutines when it is set.
    /// </summary>
    private bool _playing;
    public event Action finished;
    private void CheckInitialization()
    {
      if ( this._initialized )
        return;
      this._effect = this.GetComponent<GUIEffect>();
      this._initialized = true;
    }

    private System.Collections.IEnumerator C_PingPong( bool forward)
    {
      while (true)
      {
        // PlayEffect returns the C_Play coroutine, so yielding it waits for the pass to finish
        // before the direction flips.
        yield return this.PlayEffect( forward);
        yield return this.PlayEffect( !forward);
      }
    }

    private System.Collections.IEnumerator C_Loop( bool forward)
    {
      while (true)
      {
        yield return this.PlayEffect( forward);
        // Resets progress to the start, so the next C_Play begins from zero instead of finishing
        // at once.
        this._effect.SetProgress( forward, 0.0f);
      }
    }

    public void PlayWithDirection( bool forward)
    {
      this.CheckInitialization();
      this.StopAllCoroutines();
      this._playing = false;
      switch (this.playMode)
      {
        case GUIEffectPlayer.PlayMode.Once:
          // Once mode runs a single pass directly, with no wrapping coroutine.
          this.PlayEffect( forward);
          break;
        case GUIEffectPlayer.PlayMode.Loop:
          this.StartCoroutine( this.C_Loop( forward));
          break;
        case GUIEffectPlayer.PlayMode.PingPong:
          this.StartCoroutine( this.C_PingPong( forward));
          break;
        case GUIEffectPlayer.PlayMode.LoopGlobal:
          this.StartCoroutine( this.C_PlayGlobal( forward, false, this._effect, this._effect.defaultTime));
          break;
        case GUIEffectPlayer.PlayMode.PingPongGlobal:
          this.StartCoroutine( this.C_PlayGlobal( forward, true, this._effect, this._effect.defaultTime));
          break;
        default:
          UnityEngine.Debug.LogWarning( "Unknown play mode: " + this.playMode);
          break;
      }
    }

    private void InternalStop()
    {
      if ( !this._playing )
        return;
      this.StopAllCoroutines();
      this._playing = false;
    }

    public UnityEngine.Coroutine PlayEffect( bool forward)
    {
      this.CheckInitialization();
      return this.PlayEffect( forward, this._effect.defaultTime);
    }

    public UnityEngine.Coroutine PlayEffect( bool forward, float time)
    {
      this.CheckInitialization();
      this.InternalStop();
      // A zero or negative duration snaps the effect to its end and returns null, so a caller that
      // yields it just waits one frame.
      if ( time <= 0f )
      {
        this._effect.SetProgress( forward, 1f);
        CommonUtils.SafeInvoke( this.finished);
        return null;
      }
      return this.StartCoroutine( this.C_Play( forward, this._effect,  time));
    }

    private float GetTimer()
    {
      // Realtime ignores updateMode entirely. Otherwise UpdateModeUtils supplies the clock,
      // unscaled when useTimeScale is false.
      return !this.useRealtime ? UpdateModeUtils.GetTimer( this.updateMode, !this.useTimeScale) : UnityEngine.Time.realtimeSinceStartup;
    }

    protected IEnumerator C_Play( bool forward, GUIEffect effect, float length)
    {
      this._playing = true;
      float startTime = this.GetTimer();
      // Playback resumes from the current progress, and backward play measures it from the other
      // end. With progress 0.25, backward play and length 2, the start is 0.75 and the pass
      // completes after 0.5 seconds.
      float startEffectTime = effect.progress;
      if ( !forward )
        startEffectTime = 1f - startEffectTime;
      float effectTime = startEffectTime;
      while ( effectTime < 1f )
      {
        float timer = this.GetTimer();
        float elapsed = timer - startTime;
        float progress = elapsed / length + startEffectTime;
        // Clamping keeps a long frame from pushing progress past 1, and reaching 1 also ends the
        // loop.
        effectTime = Mathf.Clamp01( progress);
        effect.SetProgress( forward, effectTime);
        yield return UpdateModeUtils.SkipFrame( this.updateMode);
      }
      // Sets the end value explicitly before clearing _playing and raising finished.
      effect.SetProgress( forward, 1f);
      this._playing = false;
      CommonUtils.SafeInvoke( this.finished);
    }

    private IEnumerator C_PlayGlobal( bool forward, bool pingPong, GUIEffect effect, float length)
    {
      this._playing = true;
      // This loop never ends by itself; only StopAllCoroutines stops it, and finished is never
      // raised.
      while ( true )
      {
        float effectTime = this.GetGlobalEffectTime( pingPong, length);
        effect.SetProgress( forward, effectTime);
        yield return UpdateModeUtils.SkipFrame( this.updateMode);
      }
    }

    private float GetGlobalEffectTime( bool pingPong, float length)
    {
      float time = this.GetTimer();
      // Without ping-pong, the clock is wrapped into the range from 0 to length and scaled to 0..1.
      if ( !pingPong )
        return Mathf.Repeat( time, length) / length;
      float period = length * 2f;
      float phase = Mathf.Repeat( time, period);
      // Ping-pong folds the clock into a triangle wave over twice the length. With length 1, times
      // 0.5, 1 and 1.5 give 0.5, 1 and 0.5.
      return 1f - Mathf.Abs( (float) (1.0 - (double) phase / (double) period * 2.0));
    }

    public void PlayEffect()
    {
      this.PlayWithDirection( true);
    }

    public void PlayEffectInverse()
    {
      this.PlayWithDirection( false);
    }

    public void StopEffect()
    {
      // Stops coroutines unconditionally, then InternalStop clears _playing if it was set.
      this.StopAllCoroutines();
      this.InternalStop();
    }

    public void SetEffectToStart()
    {
      this.CheckInitialization();
      this._effect.SetProgress( true, 0.0f);
    }

    public void SetEffectToEnd()
    {
      this.CheckInitialization();
      this._effect.SetProgress( true, 1f);
    }

    public void ResetEffect()
    {
      this.StopEffect();
      this.SetEffectToStart();
    }

    public void RestartEffect()
    {
      this.ResetEffect();
      this.PlayEffect();
    }

    private void OnDisable()
    {
      this.StopEffect();
    }

    public enum PlayMode
    {
      Once = 1,
      Loop = 2,
      PingPong = 3,
      LoopGlobal = 4,
      PingPongGlobal = 5,
    }
  }
}
