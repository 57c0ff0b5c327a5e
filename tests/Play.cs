using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives a scene through the example as a player does: its input lines, what it printed, what its objects hold.
static class Play {
	static StringWriter output;

	public static void start(string scene) {
		Console.SetOut(output = new StringWriter());
		Player.start(scene);
	}

	public static string run(params string[] lines) {
		foreach (string line in lines) {
			Player.run(line);
		}
		return output.ToString();
	}

	// A fresh game from the menu with the given ship, started and past its first frame.
	public static void game(int ship = 3, bool test = false) {
		GUIManager.selectedShip = ship;
		GUIManager.muted = false;
		GameManager.moving = false;
		start("Menu");
		run("click GUIManager moveToGame " + test, "wait 27");
	}

	public static Transform at(string name) { return Engine.find(name).transform; }

	public static T get<T>(string name) { return Engine.find(name).GetComponent<T>(); }

	public static void near(float x, float y, Vector3 actual, float within = 0.001f) {
		Assert.True(Math.Abs(actual.x - x) < within && Math.Abs(actual.y - y) < within, "expected (" + x + ", " + y + "), was " + actual);
	}

	// The scripts' own state that no object shows.
	public static object field(object target, string name, object value = null) {
		FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
		if (value != null) {
			f.SetValue(target, value);
		}
		return f.GetValue(target);
	}

	public static object call(object target, string name, params object[] args) {
		return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}
}
