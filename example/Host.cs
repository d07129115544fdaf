// The example does the engine's part for the scripts in src/: it builds the scene, runs it and prints what the scripts do.
using System.Collections;
using UnityEngine;
using static System.Console;

public static class Host {
	/// <summary>
	/// Host clock in seconds, raised by Time.deltaTime at the start of each Frame; Build never
	/// resets it.
	/// </summary>
	static float time;
	/// <summary>
	/// Paused coroutines, each with the clock time at which Frame resumes it.
	/// </summary>
	static List<(IEnumerator run, float due)> waits = new List<(IEnumerator, float)>();

	/// <summary>
	/// The GameObject constructor already puts the object in the scene; the object is returned so a
	/// caller can set its layer.
	/// </summary>
	public static GameObject Make(string name, string tag, float x, float y, float z, params Type[] parts) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		foreach (var part in parts) g.AddComponent(part);
		return g;
	}
	/// <summary>
	/// Takes the first object with that name, then its first component assignable to T; an unknown
	/// name throws, since Find gives null.
	/// </summary>
	public static T Get<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));
	public static Touch Finger(float x, float y, TouchPhase phase = TouchPhase.Began) => new Touch { position = new Vector2(x, y), phase = phase };

	/// <summary>
	/// Resets the scene, waits, keys, deltaTime and loaded level, but not the clock, touches,
	/// platform or PlayerPrefs, so a stage stored before Build holds.
	/// </summary>
	public static void Build() {
		GameObject.scene.Clear();
		waits.Clear();
		Time.deltaTime = 0.02f;
		Input.keys.Clear();
		Application.loadedLevelName = null;
		Make("Main Camera", "MainCamera", 0, 0, -10, typeof(Camera));
		Make("GUI_Con", "Untagged", 0, -3, 0, typeof(Collider), typeof(PosReset)).layer = 10;
		// The box spans x -5 to 5 around the object, so a finger at (3.5, -3) lands on it where
		// the default 1-wide box would miss.
		Get<Collider>("GUI_Con").size = new Vector3(10, 1, 1);
		Make("GUI_Attack", "Untagged", 6, 3, 0, typeof(Collider)).layer = 10;
		Make("GUI_CameraRot", "Untagged", 5, -3, 0);
		Make("Player", "Player", 0, 0, 0, typeof(CameraRelativeControl));
		Make("Controls", "Untagged", 0, 0, 0, typeof(ConChara2));
		Make("Clear Line", "clearLine", 0, 0, 3000);
		Make("Environment", "Untagged", 0, 0, 0, typeof(Collider), typeof(ConColEnv));
		Make("Human", "Untagged", 0, 0, 20, typeof(CharacterController), typeof(ConHuman));
		Get<ConHuman>("Human").moveY = 3;
		// A Start that is missing or returns void gives null, which Step ignores; a coroutine
		// Start runs to its first yield.
		foreach (var script in Scripts()) Step(Send(script, "Start") as IEnumerator);
	}
	/// <summary>
	/// ToArray fixes the object list before any message runs: objects made meanwhile wait for the
	/// next pass, and destroyed ones still hear this one.
	/// </summary>
	static IEnumerable<MonoBehaviour> Scripts() => GameObject.scene.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>();
	/// <summary>
	/// Type.GetMethod with only a name finds public methods alone, so a private Start or Update is
	/// never called.
	/// </summary>
	static object Send(MonoBehaviour script, string message, params object[] args) => script.GetType().GetMethod(message)?.Invoke(script, args);
	static void Step(IEnumerator run) {
		// A yield of anything but a WaitForSeconds throws here; WaitForSeconds(0.5) yielded at
		// clock 1.0 is due at 1.5, and a finished coroutine is dropped.
		if (run != null && run.MoveNext()) waits.Add((run, time + ((WaitForSeconds)run.Current).seconds));
	}

	// One frame with these fingers down: Update to every enabled script, then the coroutines that are due.
	public static void Frame(params Touch[] fingers) {
		Input.touches = fingers;
		time += Time.deltaTime;
		// Disabled scripts miss Update only; their coroutines still resume below.
		foreach (var script in Scripts()) if (script.enabled) Send(script, "Update");
		// The copy lets the loop remove and re-add entries; a re-added coroutine is not in the
		// copy, so even a zero wait resumes next frame.
		foreach (var wait in waits.ToArray()) {
			if (wait.due > time) continue;
			waits.Remove(wait);
			Step(wait.run);
		}
	}
	// Brings the other object's collider into the object: every script of it hears, enabled or not.
	public static void Enter(GameObject into, GameObject other) {
		foreach (var script in into.components.OfType<MonoBehaviour>()) Send(script, "OnTriggerEnter", other.GetComponent(typeof(Collider)));
	}
	/// <summary>
	/// Returns the new object so a caller can read where the Environment scripts moved it, or
	/// whether they removed it.
	/// </summary>
	public static GameObject Enter(string tag, float z) {
		var other = Make(tag, tag, 0, 0, z, typeof(Collider));
		Enter(GameObject.Find("Environment"), other);
		return other;
	}

	static void Main(string[] args) {
		// The stage must be stored before Build; a non-numeric argument makes int.Parse throw.
		if (args.Length > 0) PlayerPrefs.SetInt("selectStage", int.Parse(args[0]));
		Build();
		var slide = GameObject.Find("GUI_Con").transform;
		var player = Get<CameraRelativeControl>("Player");
		Frame(Finger(3.5f, -3));
		WriteLine($"finger 3.5 right of GUI_Con's rest: GUI_Con x {slide.position.x}, touch {Get<PosReset>("GUI_Con").touch}");
		Frame(Finger(3.5f, -3, TouchPhase.Ended));
		WriteLine($"GUI_Con lifted: touch {Get<PosReset>("GUI_Con").touch}");
		Frame(Finger(6, 3));
		WriteLine($"finger on GUI_Attack: brakeFlg {player.brakeFlg}");
		Frame(Finger(6, 3, TouchPhase.Ended));
		WriteLine($"GUI_Attack lifted: brakeFlg {player.brakeFlg}");
		Frame(Finger(3.5f, -3), Finger(6, 3));
		Frame();
		Frame();
		WriteLine($"both held, then no finger: GUI_Con x {slide.position.x}, brakeFlg {player.brakeFlg}");
		Application.platform = RuntimePlatform.Android;
		Input.keys.Add(KeyCode.Escape);
		Frame(Finger(0, 0));
		WriteLine($"Android, Escape, a finger down: level {Application.loadedLevelName ?? "none"}");
		Frame();
		WriteLine($"no finger: level {Application.loadedLevelName}");
		Frame(Finger(3.5f, -3));
		Get<ConChara2>("Controls").loopFlg = false;
		Frame(Finger(3.5f, -3));
		Frame(Finger(3.5f, -3));
		WriteLine($"loopFlg false, finger held: GUI_Con x {slide.position.x}");
		WriteLine($"ground tile from z 10: z {Enter("stage", 10).transform.position.z}");
		var obstacle = Enter("stageObj", 10);
		WriteLine($"obstacle from z 10, stage {PlayerPrefs.GetInt("selectStage", 1)}: z {obstacle.transform.position.z}, kept {GameObject.scene.Contains(obstacle)}");
		obstacle = Enter("stageObj", 2000);
		WriteLine($"obstacle from z 2000: z {obstacle.transform.position.z}, kept {GameObject.scene.Contains(obstacle)}");
		WriteLine($"enemy: kept {GameObject.scene.Contains(Enter("enemy", 10))}, other tag: kept {GameObject.scene.Contains(Enter("Untagged", 10))}");
		var human = Get<ConHuman>("Human");
		var at = human.transform;
		WriteLine($"Human from (0, 0, 20), moveX 5, moveY 3: {at.position}");
		while (human.moveY > 0) Frame();
		WriteLine($"turned at z 20 + 5: {at.position}, moveY {human.moveY}");
		while (human.moveX > 0) Frame();
		WriteLine($"turned at x 25: {at.position}, moveX {human.moveX}");
		Frame();
		WriteLine($"Human facing {at.forward}");
		Enter(human.gameObject, Make("Rock", "stageObj", 0, 0, 0, typeof(Collider)));
		WriteLine($"Human touched a stageObj: moveX {human.moveX}, moveY {human.moveY}");
	}
}
