// Stand-in for the Unity engine: the built-in components, holding their settings only (nothing is drawn,
// simulated or heard).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool iEnabled = true;
		[SerializeField] bool iIsTrigger;

		public bool enabled { get { return iEnabled; } set { iEnabled = value; } }
		public bool isTrigger { get { return iIsTrigger; } set { iIsTrigger = value; } }
		/// <summary>
		/// Every collider but BoxCollider reports zero-size bounds at its transform's position,
		/// unlike Unity, whose bounds cover the collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 iCenter;
		[SerializeField] Vector3 iSize = Vector3.one;

		public Vector3 center { get { return iCenter; } set { iCenter = value; } }
		public Vector3 size { get { return iSize; } set { iSize = value; } }
		public override Bounds bounds
		{
			get
			{
				// Only the two opposite corners centre ± size/2 are enclosed, so on a rotated
				// transform the box can come out smaller than Unity's, which encloses all eight
				// corners.
				Bounds b = new Bounds(transform.TransformPoint(iCenter), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(iCenter + iSize * 0.5f));
				b.Encapsulate(transform.TransformPoint(iCenter - iSize * 0.5f));
				return b;
			}
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// An orthographic camera looking down +z: screen pixels map onto [-size*aspect, size*aspect] x [-size, size].
	public class Camera : Behaviour
	{
		[SerializeField] bool iOrthographic = true;
		[SerializeField] float iOrthographicSize = 1f;
		[SerializeField] float iDepth;
		[SerializeField] int iCullingMask = -1;
		[SerializeField] float iNear = 0.3f;
		[SerializeField] float iFar = 1000f;
		[SerializeField] Color iBackgroundColor = Color.black;
		[SerializeField] CameraClearFlags iClearFlags = CameraClearFlags.Skybox;

		public bool orthographic { get { return iOrthographic; } set { iOrthographic = value; } }
		public float orthographicSize { get { return iOrthographicSize; } set { iOrthographicSize = value; } }
		public float depth { get { return iDepth; } set { iDepth = value; } }
		public int cullingMask { get { return iCullingMask; } set { iCullingMask = value; } }
		public float nearClipPlane { get { return iNear; } set { iNear = value; } }
		public float farClipPlane { get { return iFar; } set { iFar = value; } }
		public Color backgroundColor { get { return iBackgroundColor; } set { iBackgroundColor = value; } }
		public CameraClearFlags clearFlags { get { return iClearFlags; } set { iClearFlags = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// Picks the first enabled camera on an active object, in registration order, with no check
		/// for the MainCamera tag that Unity requires.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllObjects())
				{
					Camera c = go.FindComponent(typeof(Camera)) as Camera;
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = Screen.height / 2f;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / half * iOrthographicSize, (position.y - half) / half * iOrthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float half = Screen.height / 2f;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / iOrthographicSize * half + Screen.width / 2f, local.y / iOrthographicSize * half + half, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool iEnabled = true;
		[SerializeField] Material iMaterial;
		[SerializeField] int iSortingOrder;

		public bool enabled { get { return iEnabled; } set { iEnabled = value; } }
		public Material material { get { return iMaterial ?? (iMaterial = new Material((Shader)null)); } set { iMaterial = value; } }
		/// <summary>
		/// sharedMaterial and material are one object here; Unity's material getter gives the
		/// renderer its own copy.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { iMaterial = value; } }
		public int sortingOrder { get { return iSortingOrder; } set { iSortingOrder = value; } }
		public bool isVisible { get { return false; } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class AnimationState
	{
		public string name;
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return 0f; } }
	}

	// No clips exist: Play finds none and reports false, as Unity does for a missing clip.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> iStates = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!iStates.TryGetValue(name, out s))
				{
					s = new AnimationState();
					s.name = name;
					iStates[name] = s;
				}
				return s;
			}
		}
		public bool isPlaying { get { return false; } }
		public bool playAutomatically { get; set; }
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public bool IsPlaying(string name) { return false; }
		public void Stop() { }
		public void Stop(string name) { }
		public void CrossFade(string animation) { }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] Color iStartColor = Color.white;
		[SerializeField] float iStartSize = 1f;
		[SerializeField] bool iPlayOnAwake = true;
		bool iPlaying;

		public Color startColor { get { return iStartColor; } set { iStartColor = value; } }
		public float startSize { get { return iStartSize; } set { iStartSize = value; } }
		public bool playOnAwake { get { return iPlayOnAwake; } set { iPlayOnAwake = value; } }
		public bool isPlaying { get { return iPlaying; } }
		public void Play() { iPlaying = true; }
		public void Play(bool withChildren) { iPlaying = true; }
		public void Stop() { iPlaying = false; }
		public void Stop(bool withChildren) { iPlaying = false; }
		public void Clear() { }
	}

	// Keeps what it was told to play; there is no audio device.
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip iClip;
		[SerializeField] float iVolume = 1f;
		[SerializeField] bool iLoop;
		[SerializeField] bool iMute;
		[SerializeField] float iPitch = 1f;
		[SerializeField] bool iPlayOnAwake = true;
		bool iPlaying;

		public AudioClip clip { get { return iClip; } set { iClip = value; } }
		public float volume { get { return iVolume; } set { iVolume = Mathf.Clamp01(value); } }
		public bool loop { get { return iLoop; } set { iLoop = value; } }
		public bool mute { get { return iMute; } set { iMute = value; } }
		public float pitch { get { return iPitch; } set { iPitch = value; } }
		public bool playOnAwake { get { return iPlayOnAwake; } set { iPlayOnAwake = value; } }
		/// <summary>
		/// Reads true only for a looping clip after Play, so a non-looping clip reads false at
		/// once, while Unity reports it playing until the clip ends.
		/// </summary>
		public bool isPlaying { get { return iPlaying && iClip != null && iLoop; } }
		public float time { get; set; }
		public void Play() { iPlaying = true; }
		public void Stop() { iPlaying = false; }
		public void Pause() { iPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
