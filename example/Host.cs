// The example does the engine's part: it builds one scene for the scripts in src/, sends them Start,
// Update and OnTriggerEnter, and plays the jobs on concrete input, printing what came back.
using System.Collections;
using UnityEngine;
using static System.Console;

public static class Host {
	static float time;
	static List<(IEnumerator run, float due)> waits = new List<(IEnumerator, float)>();

	public static GameObject Make(string name, string tag, float x, float y, float z, params Type[] parts) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		foreach (var part in parts) g.AddComponent(part);
		return g;
	}
	public static T Get<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));
	public static Touch Finger(float x, float y, TouchPhase phase = TouchPhase.Began) => new Touch { position = new Vector2(x, y), phase = phase };

	public static void Build() {
		GameObject.scene.Clear();
		waits.Clear();
		Time.deltaTime = 0.02f;
		Input.keys.Clear();
		Application.loadedLevelName = null;
		Make("Main Camera", "MainCamera", 0, 0, -10, typeof(Camera));
		Make("GUI_Con", "Untagged", 0, -3, 0, typeof(Collider), typeof(PosReset)).layer = 10;
		Get<Collider>("GUI_Con").size = new Vector3(10, 1, 1);
		Make("GUI_Attack", "Untagged", 6, 3, 0, typeof(Collider)).layer = 10;
		Make("GUI_CameraRot", "Untagged", 5, -3, 0);
		Make("Player", "Player", 0, 0, 0, typeof(CameraRelativeControl));
		Make("Controls", "Untagged", 0, 0, 0, typeof(ConChara2));
		foreach (var script in Scripts()) Step(Send(script, "Start") as IEnumerator);
	}
	static IEnumerable<MonoBehaviour> Scripts() => GameObject.scene.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>();
	static object Send(MonoBehaviour script, string message, params object[] args) => script.GetType().GetMethod(message)?.Invoke(script, args);
	static void Step(IEnumerator run) {
		if (run != null && run.MoveNext()) waits.Add((run, time + ((WaitForSeconds)run.Current).seconds));
	}

	// One frame with these fingers down: Update to every enabled script, then the coroutines that are due.
	public static void Frame(params Touch[] fingers) {
		Input.touches = fingers;
		time += Time.deltaTime;
		foreach (var script in Scripts()) if (script.enabled) Send(script, "Update");
		foreach (var wait in waits.ToArray()) {
			if (wait.due > time) continue;
			waits.Remove(wait);
			Step(wait.run);
		}
	}

	static void Main(string[] args) {
		Build();
		var slide = GameObject.Find("GUI_Con").transform;
		var player = Get<CameraRelativeControl>("Player");
		Frame(Finger(3.5f, -3));
		WriteLine($"1 finger 3.5 right of GUI_Con's rest: GUI_Con x {slide.position.x}, touch {Get<PosReset>("GUI_Con").touch}");
		Frame(Finger(3.5f, -3, TouchPhase.Ended));
		WriteLine($"1 lifted over it: touch {Get<PosReset>("GUI_Con").touch}");
		Frame(Finger(6, 3));
		WriteLine($"2 finger on GUI_Attack: brakeFlg {player.brakeFlg}");
		Frame(Finger(6, 3, TouchPhase.Ended));
		WriteLine($"2 lifted over it: brakeFlg {player.brakeFlg}");
		Frame(Finger(3.5f, -3), Finger(6, 3));
		var cameraRot = GameObject.Find("GUI_CameraRot").transform;
		cameraRot.position = new Vector3(7, -3, 0);
		WriteLine($"3 held: GUI_Con {slide.position}, GUI_CameraRot moved to {cameraRot.position}, brakeFlg {player.brakeFlg}");
		Frame();
		Frame();
		WriteLine($"3 no finger for 0.04 s: GUI_Con {slide.position}, GUI_CameraRot {cameraRot.position}, brakeFlg {player.brakeFlg}");
		Application.platform = RuntimePlatform.Android;
		Input.keys.Add(KeyCode.Escape);
		Frame(Finger(0, 0));
		WriteLine($"4 Android, Escape, a finger down: level {Application.loadedLevelName ?? "none"}");
		Frame();
		WriteLine($"4 Android, Escape, no finger: level {Application.loadedLevelName}");
		Frame(Finger(3.5f, -3));
		Get<ConChara2>("Controls").loopFlg = false;
		Frame(Finger(3.5f, -3));
		Frame(Finger(3.5f, -3));
		WriteLine($"3 loopFlg false, finger still on GUI_Con: loop ended, GUI_Con back at {slide.position}");
	}
}
