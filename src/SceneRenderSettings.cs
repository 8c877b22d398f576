/*
 * Asset that stores a scene's fog, ambient, reflection, halo, flare, skybox and sun settings, with
 * extension methods that copy them between the asset and Unity's global RenderSettings.
 * CopyFromCurrentSettings captures the live values into the asset, and Init writes the asset back,
 * so a scene's look can be saved and later reapplied.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Vellatix
{
	public static class RenderSettingsUtils
	{
		/// <summary>
		/// Overwrites each listed global value; settings the asset does not hold keep their current
		/// values.
		/// </summary>
		public static void Init(this SceneRenderSettings settings)
		{
			RenderSettings.fog = settings.fog;
			RenderSettings.fogMode = settings.fogMode;
			RenderSettings.fogColor = settings.fogColor;
			RenderSettings.fogDensity = settings.fogDensity;
			RenderSettings.fogStartDistance = settings.fogStartDistance;
			RenderSettings.fogEndDistance = settings.fogEndDistance;
			RenderSettings.ambientMode = settings.ambientMode;
			RenderSettings.ambientSkyColor = settings.ambientSkyColor;
			RenderSettings.ambientEquatorColor = settings.ambientEquatorColor;
			RenderSettings.ambientGroundColor = settings.ambientGroundColor;
			RenderSettings.ambientLight = settings.ambientLight;
			RenderSettings.ambientIntensity = settings.ambientIntensity;
			RenderSettings.subtractiveShadowColor = settings.subtractiveShadowColor;
			RenderSettings.reflectionIntensity = settings.reflectionIntensity;
			RenderSettings.reflectionBounces = settings.reflectionBounces;
			RenderSettings.haloStrength = settings.haloStrength;
			RenderSettings.flareStrength = settings.flareStrength;
			RenderSettings.flareFadeSpeed = settings.flareFadeSpeed;
            RenderSettings.skybox = settings.skybox;
            RenderSettings.sun = settings.sun;
			RenderSettings.defaultReflectionMode = settings.defaultReflectionMode;
			RenderSettings.defaultReflectionResolution = settings.defaultReflectionResolution;
			RenderSettings.customReflection = settings.customReflection;
		}

		/// <summary>
		/// Reads the same fields Init writes, so a capture followed by Init restores the same
		/// global state.
		/// </summary>
		public static void CopyFromCurrentSettings(this SceneRenderSettings settings)
		{
			settings.fog = RenderSettings.fog;
			settings.fogMode = RenderSettings.fogMode;
			settings.fogColor = RenderSettings.fogColor;
			settings.fogDensity = RenderSettings.fogDensity;
			settings.fogStartDistance = RenderSettings.fogStartDistance;
			settings.fogEndDistance = RenderSettings.fogEndDistance;
			settings.ambientMode = RenderSettings.ambientMode;
			settings.ambientSkyColor = RenderSettings.ambientSkyColor;
			settings.ambientEquatorColor = RenderSettings.ambientEquatorColor;
			settings.ambientGroundColor = RenderSettings.ambientGroundColor;
			settings.ambientLight = RenderSettings.ambientLight;
			settings.ambientIntensity = RenderSettings.ambientIntensity;
			settings.subtractiveShadowColor = RenderSettings.subtractiveShadowColor;
			settings.reflectionIntensity = RenderSettings.reflectionIntensity;
			settings.reflectionBounces = RenderSettings.reflectionBounces;
			settings.haloStrength = RenderSettings.haloStrength;
			settings.flareStrength = RenderSettings.flareStrength;
			settings.flareFadeSpeed = RenderSettings.flareFadeSpeed;
            settings.skybox = RenderSettings.skybox;
            settings.sun = RenderSettings.sun;
			settings.defaultReflectionMode = RenderSettings.defaultReflectionMode;
			settings.defaultReflectionResolution = RenderSettings.defaultReflectionResolution;
			settings.customReflection = RenderSettings.customReflection;
		}
	}

	/// <summary>
	/// Serialized fields mirroring RenderSettings one to one; both extension methods must be kept
	/// in step when a field is added.
	/// </summary>
	public class SceneRenderSettings : ScriptableObject
	{
		public bool fog;

		/// <summary>
		/// Exponential modes use fogDensity; linear mode uses the start and end distances.
		/// </summary>
		public FogMode fogMode;
		public Color fogColor;
		public float fogDensity;
		public float fogStartDistance;
		public float fogEndDistance;

		/// <summary>
		/// Sky, equator and ground colors apply in trilight mode; ambientLight is the flat ambient
		/// color.
		/// </summary>
		public AmbientMode ambientMode;
		public Color ambientSkyColor;
		public Color ambientEquatorColor;
		public Color ambientGroundColor;
		public Color ambientLight;
		public float ambientIntensity;

		/// <summary>
		/// Shadow color used for lights in subtractive mixed lighting.
		/// </summary>
		public Color subtractiveShadowColor;

		public float reflectionIntensity;
		public int reflectionBounces;

		public float haloStrength;

		public float flareStrength;
		public float flareFadeSpeed;
        
        public Material skybox;
        public Light sun;

		/// <summary>
		/// customReflection is used when the mode is Custom; otherwise the resolution sets the
		/// skybox reflection size.
		/// </summary>
		public DefaultReflectionMode defaultReflectionMode;
		public int defaultReflectionResolution;
		public Cubemap customReflection;
	}
}
