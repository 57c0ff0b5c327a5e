// Replacement for the GoKit tween library, written from its callers in the scripts: tweens of position,
// Euler angles, scale, a material's colour and a path, single, chained or in a flow, advanced each frame
// by a behaviour on a GameObject of their own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public enum GoEaseType { Linear, QuadIn }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoLookAtType { NextPathNode, TargetTransform }

public static class Go {
	static GoRunner runner;

	// Starts the tween at once.
	public static GoTween to(Transform target, float duration, GoTweenConfig config) {
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	public static GoTween scaleTo(this Transform target, float duration, Vector3 endValue) {
		return to(target, duration, new GoTweenConfig().scale(endValue));
	}

	public static GoTween positionTo(this Transform target, float duration, Vector3 endValue) {
		return to(target, duration, new GoTweenConfig().position(endValue));
	}

	internal static void add(AbstractGoTween tween) {
		if (runner == null || runner.destroyed) {
			runner = new GameObject("GoKit").AddComponent<GoRunner>();
		}
		if (!runner.tweens.Contains(tween)) {
			runner.tweens.Add(tween);
		}
	}
}

class GoRunner : MonoBehaviour {
	internal readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	void Update() {
		foreach (AbstractGoTween tween in tweens.ToList()) {
			if (tween.tick(Time.deltaTime)) {
				tweens.Remove(tween);
			}
		}
	}
}

public class GoTweenConfig {
	// Each property, given its target, takes the start values and returns what sets it at a fraction of the way.
	internal readonly List<Func<Transform, Action<float>>> properties = new List<Func<Transform, Action<float>>>();
	internal GoEaseType easeType;
	internal int iterations = 1;
	internal GoLoopType loopType;

	GoTweenConfig add(Func<Transform, Action<float>> property) {
		properties.Add(property);
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) {
		return add(t => {
			Vector3 from = t.position, to = isRelative ? from + endValue : endValue;
			return f => t.position = from + (to - from) * f;
		});
	}

	public GoTweenConfig eulerAngles(Vector3 endValue) {
		return add(t => {
			Vector3 from = t.rotation.eulerAngles;
			return f => t.rotation = Quaternion.Euler(from + (endValue - from) * f);
		});
	}

	internal GoTweenConfig scale(Vector3 endValue) {
		return add(t => {
			Vector3 from = t.localScale;
			return f => t.localScale = from + (endValue - from) * f;
		});
	}

	public GoTweenConfig materialColor(Color endColor, string colorName) {
		return add(t => {
			Material material = t.GetComponent<Renderer>().material;
			Color from = material.color;
			return f => material.color = Color.lerp(from, endColor, f);
		});
	}

	// Relative: the path starts where the target stands.
	public GoTweenConfig positionPath(GoSpline path, bool isRelative, GoLookAtType lookAtType, Transform lookTarget = null) {
		return add(t => {
			Vector3 offset = isRelative ? t.position - path.point(0) : Vector3.zero;
			return f => {
				t.position = offset + path.point(f);
				if (lookAtType == GoLookAtType.NextPathNode) {
					t.LookAt(offset + path.nextNode(f), Vector3.up);
				} else if (lookAtType == GoLookAtType.TargetTransform) {
					t.LookAt(lookTarget.position, Vector3.up);
				}
			};
		});
	}

	public GoTweenConfig setEaseType(GoEaseType easeType) {
		this.easeType = easeType;
		return this;
	}

	// -1 repeats forever.
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning) {
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}
}

public class GoTweenCollectionConfig {
	internal int iterations = 1;

	public GoTweenCollectionConfig setIterations(int iterations) {
		this.iterations = iterations;
		return this;
	}
}

public abstract class AbstractGoTween {
	protected float duration;
	protected int iterations = 1;
	protected GoLoopType loopType;
	float elapsed;
	bool playing;
	internal float shown = -1;
	Action<AbstractGoTween> onComplete;

	internal float totalDuration { get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; } }

	public void play() {
		playing = true;
		Go.add(this);
	}

	public void pause() { playing = false; }

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) { this.onComplete = onComplete; }

	// Advances a playing tween; true once it has run all its iterations.
	internal bool tick(float deltaTime) {
		if (!playing) {
			return false;
		}
		elapsed = Math.Min(elapsed + deltaTime, totalDuration);
		goTo(elapsed);
		if (elapsed < totalDuration) {
			return false;
		}
		playing = false;
		onComplete?.Invoke(this);
		return true;
	}

	// Shows the tween as it stands at that time from its start, iterations and PingPong included.
	internal void goTo(float time) {
		shown = time;
		int iteration = (int)(time / duration);
		float local = time - iteration * duration;
		if (iterations > 0 && iteration >= iterations) {
			iteration = iterations - 1;
			local = duration;
		}
		apply(iteration, loopType == GoLoopType.PingPong && iteration % 2 == 1 ? duration - local : local);
	}

	protected abstract void apply(int iteration, float time);
}

public class GoTween : AbstractGoTween {
	readonly Transform target;
	readonly GoTweenConfig config;
	List<Action<float>> setters;

	public GoTween(object target, float duration, GoTweenConfig config) {
		this.target = (Transform)target;
		this.duration = duration;
		this.config = config;
		iterations = config.iterations;
		loopType = config.loopType;
	}

	protected override void apply(int iteration, float time) {
		if (setters == null) {
			setters = config.properties.Select(p => p(target)).ToList();
		}
		float f = time / duration;
		if (config.easeType == GoEaseType.QuadIn) {
			f *= f;
		}
		setters.ForEach(set => set(f));
	}
}

public abstract class AbstractGoTweenCollection : AbstractGoTween {
	readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();
	int lastIteration;

	protected AbstractGoTweenCollection(GoTweenCollectionConfig config) { iterations = config.iterations; }

	protected void add(float startTime, AbstractGoTween tween) {
		items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
		duration = Math.Max(duration, startTime + tween.totalDuration);
	}

	// Each tween shows its own time once it has begun; a new iteration first ends the last one's tweens.
	protected override void apply(int iteration, float time) {
		if (iteration != lastIteration) {
			lastIteration = iteration;
			items.ForEach(i => i.Value.goTo(i.Value.totalDuration));
			items.ForEach(i => i.Value.shown = -1);
		}
		foreach (KeyValuePair<float, AbstractGoTween> item in items) {
			float local = Math.Min(time - item.Key, item.Value.totalDuration);
			if (local >= 0 && local != item.Value.shown) {
				item.Value.goTo(local);
			}
		}
	}
}

// Plays its tweens one after another.
public class GoTweenChain : AbstractGoTweenCollection {
	public GoTweenChain(GoTweenCollectionConfig config) : base(config) { }

	public GoTweenChain append(AbstractGoTween tween) {
		add(duration, tween);
		return this;
	}
}

// Plays each tween from the time it is inserted at.
public class GoTweenFlow : AbstractGoTweenCollection {
	public GoTweenFlow(GoTweenCollectionConfig config) : base(config) { }

	public GoTweenFlow insert(float startTime, AbstractGoTween tween) {
		add(startTime, tween);
		return this;
	}
}

// A smooth curve through the nodes of a path file (paths/NAME.txt beside the program, a node "x y z" a line),
// or straight lines between them.
public class GoSpline {
	readonly List<Vector3> nodes;
	readonly bool straight;

	public GoSpline(string pathName, bool useStraightLines) {
		nodes = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "paths", pathName + ".txt"))
			.Where(line => line.Trim().Length > 0)
			.Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray())
			.Select(n => new Vector3(n[0], n[1], n[2])).ToList();
		straight = useStraightLines;
	}

	// The point at that fraction of the path, each segment between two nodes an equal share.
	internal Vector3 point(float fraction) {
		int last = nodes.Count - 1;
		float at = Mathf.Clamp(fraction, 0, 1) * last;
		int i = Math.Min((int)at, last - 1);
		float u = at - i;
		Vector3 p1 = nodes[i], p2 = nodes[i + 1];
		if (straight) {
			return p1 + (p2 - p1) * u;
		}
		Vector3 p0 = nodes[Math.Max(i - 1, 0)], p3 = nodes[Math.Min(i + 2, last)];
		// Catmull-Rom: passes through every node.
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
	}

	internal Vector3 nextNode(float fraction) {
		int last = nodes.Count - 1;
		return nodes[Math.Min((int)(Mathf.Clamp(fraction, 0, 1) * last) + 1, last)];
	}
}

// The tween demos' base behaviour: its buttons play and pause the demo's tween.
public class BaseDemoGUI : MonoBehaviour {
	protected AbstractGoTween _tween;

	void OnGUI() {
		if (GUILayout.Button("play")) {
			_tween.play();
		}
		if (GUILayout.Button("pause")) {
			_tween.pause();
		}
	}
}
