// Stand-in for the Unity engine's services and components: Debug, Input, Time, Application, Screen,
// Camera, Physics, collisions, Renderer, Material, AudioSource, ParticleSystem, Sprite, GUILayout.
// The caller sets the input and the screen; components keep their state, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum KeyCode { Escape, Space }

	public static class Input {
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Vector3 acceleration;

		// The key is down in the next frame only.
		public static void pressKey(KeyCode key) { keysDown.Add(key); }

		public static void setAxis(string axisName, float value) { axes[axisName] = value; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }

		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }

		internal static void endFrame() {
			keysDown.Clear();
			GUILayout.pressed = null;
		}

		internal static void reset() {
			endFrame();
			axes.Clear();
			mousePosition = acceleration = Vector3.zero;
			mouseButton = false;
		}
	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Application {
		public static bool isMobilePlatform;
		public static bool quitting;
		public static string openedURL;

		// All objects go, then the scene with that build index loads, at the end of the frame.
		public static void LoadLevel(int index) { Engine.loadLevel(index, false); }

		public static void LoadLevelAdditive(string name) { Engine.loadLevel(name, true); }

		public static void Quit() {
			quitting = true;
			Console.WriteLine("Application.Quit");
		}

		public static void OpenURL(string url) {
			openedURL = url;
			Console.WriteLine("Application.OpenURL " + url);
		}
	}

	public static class Screen {
		public static int height = 800;
	}

	public class Camera : Component {
		// The camera tagged MainCamera.
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}

	// Nothing is cast: Physics.Raycast hits nothing.
	public struct Ray {
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		// No physics scene: nothing is hit.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			return false;
		}
	}

	public class Collider : Component {
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	public class Collision {
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint[] contacts { get; }

		internal Collision(Collider collider, Vector3 normal) {
			this.collider = collider;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class AudioSource : Component {
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object {
	}

	public class ParticleSystem : Component {
		// Nothing is emitted, so there is nothing to clear.
		public void Clear() { }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class GUILayout {
		// The label of the button that the caller presses this frame.
		public static string pressed;

		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static bool Button(string text) { return text == pressed; }
		public static void EndScrollView() { }
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = string.Empty;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Slider : Component {
		public float value;
	}
}
