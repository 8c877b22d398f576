// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Camera, Light, ParticleSystem, ParticleEmitter):
// plain data holders; nothing is drawn. Camera projects points with a real pinhole model.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool _enabled = true;
		Material[] _sharedMaterials = new Material[0];
		bool[] _instanced = new bool[0];

		public bool enabled { get => _enabled; set => _enabled = value; }
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		/// <summary>
		/// Always a zero-size box at the transform's position in this stub; Unity's Renderer.bounds
		/// encloses the drawn geometry in world space.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Material[] sharedMaterials
		{
			get => (Material[])_sharedMaterials.Clone();
			set { _sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; _instanced = new bool[_sharedMaterials.Length]; }
		}
		public Material sharedMaterial
		{
			get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
			set
			{
				if (_sharedMaterials.Length == 0) sharedMaterials = new[] { value };
				else { _sharedMaterials[0] = value; _instanced[0] = false; }
			}
		}

		// Like the engine: reading material(s) makes this renderer's own copies of the shared materials once.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < _sharedMaterials.Length; i++) MakeInstance(i);
				return (Material[])_sharedMaterials.Clone();
			}
			set { sharedMaterials = value; for (int i = 0; i < _instanced.Length; i++) _instanced[i] = true; }
		}
		public Material material
		{
			get { if (_sharedMaterials.Length == 0) return null; MakeInstance(0); return _sharedMaterials[0]; }
			set { sharedMaterial = value; if (_instanced.Length > 0) _instanced[0] = true; }
		}

		void MakeInstance(int i)
		{
			if (_instanced[i] || _sharedMaterials[i] == null) return;
			var copy = new Material(_sharedMaterials[i]);
			copy.name = _sharedMaterials[i].name + " (Instance)";
			_sharedMaterials[i] = copy;
			_instanced[i] = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Reading mesh gives the shared mesh itself here, whereas Unity makes a copy for this
		/// filter on first read.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Camera : Behaviour
	{
		public delegate void CameraCallback(Camera cam);
		public static CameraCallback onPreCull;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

		float? _aspect;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}
		public float aspect
		{
			get { if (_aspect.HasValue) return _aspect.Value; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set => _aspect = value;
		}
		public void ResetAspect() { _aspect = null; }
		/// <summary>
		/// Draws nothing in this stub, while Unity renders the camera's view at once.
		/// </summary>
		public void Render() { }

		float HalfHeightAt(float z) => z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeightAt(local.z), hw = hh * aspect;
			Rect p = pixelRect;
			float nx = hw != 0f ? local.x / hw : 0f, ny = hh != 0f ? local.y / hh : 0f;
			return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float nx = p.width != 0f ? (position.x - p.x) / p.width * 2f - 1f : 0f;
			float ny = p.height != 0f ? (position.y - p.y) / p.height * 2f - 1f : 0f;
			float hh = HalfHeightAt(position.z), hw = hh * aspect;
			return transform.position + transform.rotation * new Vector3(nx * hw, ny * hh, position.z);
		}

	}

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool _playing;
		public bool isPlaying => _playing;
		public void Play() { _playing = true; }
		public void Play(bool withChildren) { _playing = true; }
		public void Stop() { _playing = false; }
		public void Stop(bool withChildren) { _playing = false; }
		/// <summary>
		/// True only between Play and Stop here; in Unity the system stays alive after Stop while
		/// particles remain.
		/// </summary>
		public bool IsAlive() => _playing;
		public bool IsAlive(bool withChildren) => _playing;
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public Vector3 worldVelocity { get; set; }
	}
}
