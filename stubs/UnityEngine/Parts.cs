// Part of the engine stand-in for Unity (Unity does not run here): renderers, animation, sound, physics parts and camera; they only hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material materialValue;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public Material material
		{
			get => materialValue ?? (materialValue = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null));
			set => materialValue = sharedMaterial = value;
		}
		/// <summary>
		/// Only one material slot here: the getter gives a one-element array, and the setter keeps
		/// just the first element (null for an empty array), where Unity keeps every slot.
		/// </summary>
		public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		/// <summary>
		/// Each lookup builds a new state, so a speed or time set through it is not kept.
		/// </summary>
		public AnimationState this[string name] => new AnimationState { name = name, clip = clip };
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
		public bool Play(string animation) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public sealed class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public float speed { get; set; } = 1;
		public float time { get; set; }
		public float normalizedTime { get; set; }
	}

	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		/// <summary>
		/// Only speed is kept: parameters, playback and cross-fades are ignored, state info is
		/// always default and IsName is always false, so code waiting for a named state never sees
		/// it.
		/// </summary>
		public void SetBool(string name, bool value) { }
		public void StartPlayback() { }
		public void StopPlayback() { }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) => new AnimationInfo[0];
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; set; }
		public bool IsName(string name) => false;
	}

	public struct AnimationInfo
	{
		public AnimationClip clip { get; set; }
	}

	public class ParticleSystem : Component
	{
		public float startSpeed { get; set; } = 5;
		public bool loop { get; set; } = true;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => isPlaying = false;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class CharacterController : Collider { }

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public CollisionDetectionMode collisionDetectionMode { get; set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The ray starts at the camera shifted by the screen point's x and y and points along the
		/// camera's forward, with no projection through the view as Unity makes.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0), transform.forward);
	}

	public class GUITexture : Behaviour
	{
		public Color color { get; set; } = Color.gray;
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public sealed class GUILayoutOption { }

	// Immediate-mode GUI: nothing is drawn. Each OnGUI pass lists its labels and buttons (EngineHost.GuiShown), and the
	// button the host pressed (EngineHost.PressGuiButton) returns true in the next pass.
	public static class GUILayout
	{
		internal static List<string> shown = new List<string>(), drawing = new List<string>();
		internal static string pressed;

		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) => drawing.Add(text);
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			drawing.Add("[" + text + "]");
			return text == pressed;
		}
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
	}

	// No Java runtime and no device here: Java objects are blanks, calls do nothing and return defaults.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		protected AndroidJavaObject() { }
		static T Blank<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
		public T Call<T>(string methodName, params object[] args) => Blank<T>();
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) => Blank<T>();
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
