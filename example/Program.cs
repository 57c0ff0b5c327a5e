// The start, doing the engine's part: registers the scenes, loads the one named on the command line, then
// runs frames from the player's input, one command a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main(string[] args) {
		Player.start(args.Length > 0 ? args[0] : "Menu");
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) {
			Player.run(line);
		}
	}
}

public static class Player {
	// A fresh engine with the scenes registered, the scene loaded and its first frame run, as the player first sees it.
	public static void start(string scene) {
		Engine.reset();
		Scenes.register();
		Engine.load(scene);
		Engine.frame();
	}

	// One input command; a bad command or object prints one error line.
	public static void run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.FirstOrDefault()) {
			case null:
				break;
			case "wait":
				for (int i = int.Parse(w[1]); i > 0 && !Application.quitting; i--) {
					Engine.frame();
				}
				break;
			case "click":
				click(find(w[1]), w[2], w.Length > 3 ? w[3] : null);
				break;
			case "key":
				Input.pressKey(Enum.Parse<KeyCode>(w[1]));
				break;
			case "axis":
				Input.setAxis(w[1], number(w[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(number(w[1]), number(w[2]), 0);
				Input.mouseButton = w[3] == "down";
				break;
			case "tilt":
				Input.acceleration = new Vector3(number(w[1]), 0, 0);
				Application.isMobilePlatform = true;
				break;
			case "button":
				GUILayout.pressed = string.Join(" ", w.Skip(1));
				break;
			case "hit":
				Engine.collide(find(w[1]), find(w[2]), new Vector3(number(w[3]), number(w[4]), number(w[5])));
				break;
			case "show":
				show(Engine.find(string.Join(" ", w.Skip(1))) ?? find(string.Join(" ", w.Skip(1))));
				break;
			default:
				throw new ArgumentException("unknown command");
			}
		} catch (Exception e) {
			Console.WriteLine("Error: " + line + ": " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject find(string name) { return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name); }

	// A UI button's press: the public method of the object's component that has one, its argument converted.
	static void click(GameObject target, string method, string arg) {
		foreach (Component c in target.GetComponents<Component>()) {
			foreach (MethodInfo m in c.GetType().GetMethods()) {
				ParameterInfo[] p = m.GetParameters();
				if (m.Name == method && p.Length == (arg == null ? 0 : 1)) {
					m.Invoke(c, arg == null ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
					return;
				}
			}
		}
		throw new ArgumentException("no method " + method);
	}

	static void show(GameObject g) {
		Text text = g.GetComponent<Text>();
		Console.WriteLine(g.name + " position " + vector(g.transform.position) + " rotation " + vector(g.transform.rotation.eulerAngles)
			+ " scale " + vector(g.transform.localScale) + " active " + g.activeInHierarchy + (text == null ? string.Empty : " text " + text.text));
	}

	static string vector(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", v.x, v.y, v.z); }
}
