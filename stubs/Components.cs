// Stand-in for Unity's built-in components, UI and assets (UnityEngine, UnityEngine.UI,
// UnityEngine.Events): there is no renderer, device or sound here, so each keeps what it was given,
// readable, and does nothing else.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1;
		public readonly List<string> triggers = new List<string>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		/// <summary>
		/// The value is dropped in this stub, while Unity's Animator stores the bool parameter for
		/// its transitions.
		/// </summary>
		public void SetBool(string name, bool value) { }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var state))
					states[name] = state = new AnimationState();
				return state;
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Collider : Component { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		/// <summary>
		/// isPlaying stays true until Stop in this stub, while in Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}

	public class Texture2D : Object { }

	public class Sprite : Object { }

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		public static Texture2D texture { get; private set; }

		/// <summary>
		/// The hotspot and cursorMode are ignored in this stub, while Unity uses the hotspot as the
		/// cursor's click point.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private UnityAction listeners;

		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}

	public class UnityEvent<T0>
	{
		private UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
