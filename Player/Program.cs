// The host program: it does the engine's part for the scripts. It builds the scene that they look
// up by name, sets their serialized fields, loads the scene through the stand-in's frame loop and
// reads one command a line from standard input (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the scene one frame at a time. fingerDown and finger hold the one simulated finger between
/// commands, so a later move, release or wait knows where the finger is and whether it is down.
/// </summary>
public static class Host {
	/// <summary>
	/// Indexed by main_state / 1000: main_state 2010 gives index 2, "title", and 3005 gives "play".
	/// </summary>
	static readonly string[] SCREEN = { "start", "loading", "title", "play", "map", "ending" };
	static bool fingerDown;
	static Vector2 finger;

	/// <summary>
	/// Build must run before Load, because Load calls Awake only on scripts already registered.
	/// Objects added later get their Awake as they are added. The loop ends when standard input
	/// ends.
	/// </summary>
	public static void Main(){
		Build();
		EngineLoop.Load();
		string line;
		while((line = Console.ReadLine()) != null) Command(line);
		// A phone always suspends the app before it is left.
		EngineLoop.Pause(true);
	}

	// The scene as Unity would load it.
	public static void Build(){
		GameObject system = new GameObject("System");
		MainProcessCode main = Child(system, "MainProcessCode").AddComponent<MainProcessCode>();
		Child(system, "ConnectionCode").AddComponent<ConnectionCode>();
		Child(system, "ResourceCode").AddComponent<ResourceCode>();
		Child(system, "IntroCode").AddComponent<IntroCode>();
		PlayCode play = Child(system, "PlayCode").AddComponent<PlayCode>();
		Child(system, "MapCode").AddComponent<MapCode>();
		Child(system, "EndingCode").AddComponent<EndingCode>();
		Child(system, "DataCode").AddComponent<DataCode>();
		SoundCode sound = Child(system, "SoundCode").AddComponent<SoundCode>();
		Child(system, "InputCode").AddComponent<InputCode>();
		Child(system, "RemoteSettingsCode").AddComponent<RemoteSettingsCode>();
		// Five audio sources under System, found by these names.
		foreach(string name in new string[] { "AudioBGM", "AudioSE0", "AudioSE1", "AudioSE2", "AudioSE3" }) Child(system, name).AddComponent<AudioSource>();
		Child(system, "3D Camera").AddComponent<Camera>();
		// The 2D camera looks at the views, whose buttons the loader places above y = 1000.
		GameObject camera = Child(system, "2D Camera");
		// The tag makes this camera Camera.main, which Tap and InputCode.getButton use to map
		// between screen points and the world.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographic = true;
		camera.GetComponent<Camera>().orthographicSize = 100;
		// With size 100 and a 1280x720 screen, the view spans y 1000 to 1200 and x ±177.8. That
		// covers every loader spot from -170 to 171. At z -10, a ray along +z reaches the buttons
		// at z 0.
		camera.transform.position = new Vector3(0, 1100, -10);

		GameObject datas = new GameObject("Datas");
		Child(datas, "map").AddComponent<SpriteRenderer>();
		Child(datas, "map_data").AddComponent<SpriteRenderer>();
		GameObject player = new GameObject("PlayerBase");
		CharacterController controller = player.AddComponent<CharacterController>();
		// A 0.4 radius and a height of 1, for the one-cell-high player.
		controller.radius = 0.4f;
		controller.height = 1;
		GameObject anim = Child(player, "anim");
		anim.AddComponent<Animation>();
		Child(Child(anim, "base"), "chara");
		// The probes: trigger boxes that PlayCode.setObjects moves to the player each frame.
		// The player is one cell high; the under probe's box sits at its feet, not below them.
		Probe<PlayerMapHit>(0, 0, 1.2f, 1.2f);
		// The side probes sit at ±0.45, just beyond the 0.4 radius. Here the upper side probes get
		// the same boxes as the lower ones.
		Probe<PlayerLeftSideHit>(-0.45f, 0, 0.2f, 0.1f);
		Probe<PlayerRightSideHit>(0.45f, 0, 0.2f, 0.1f);
		Probe<PlayerLeftSideUpperHit>(-0.45f, 0, 0.2f, 0.1f);
		Probe<PlayerRightSideUpperHit>(0.45f, 0, 0.2f, 0.1f);
		Probe<PlayerUnderHit>(0, 0.25f, 0.6f, 0.1f);
		Probe<PlayerMapObjectHit>(0, 0, 0.6f, 0.2f);
		// Bare objects with no components, so a lookup by these names finds an object rather than
		// null.
		foreach(string name in new string[] { "CameraMarkerUp", "CameraMarkerDown", "CameraMarkerLeft", "CameraMarkerRight",
			"AdMobBannerCode", "AdMobSmartBannerCode", "AdMobInterstitialCode", "IgaworksAOS", "SimpleAndroidNotificationsCode", "AndroidImageShare" }) new GameObject(name);

		main.prefabFadeBase = View("prefabFadeBase");
		main.prefabTrapCenterBase = View("prefabTrapCenterBase");
		main.prefabReviewSelectBase = View("prefabReviewSelectBase");
		main.prefabReviewStarBase = View("prefabReviewStarBase");
		// The stage pictures are art: a blank white placeholder stands for each.
		Texture2D picture = new Texture2D(64, 64);
		// A new Texture2D starts as all-zero pixels, transparent black, so every pixel is set to
		// opaque white.
		Color32[] white = new Color32[64 * 64];
		Array.Fill(white, new Color32(255, 255, 255, 255));
		picture.SetPixels32(white);
		// Stages 0 to 7. Every picture sprite shares the one white texture. Each data sprite reads
		// Assets/Stages/stageN.png and keeps a fixed 64x64 rect whatever the image's size. A
		// missing file makes File.ReadAllBytes throw, so the program stops before the scene loads.
		for(int i = 0; i < 8; i++){
			main.spriteStage[i] = Sprite.Create(picture, new Rect(0, 0, 64, 64), Vector2.zero);
			Texture2D data = new Texture2D(64, 64);
			data.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "Stages", "stage" + i + ".png")));
			main.spriteStageData[i] = Sprite.Create(data, new Rect(0, 0, 64, 64), Vector2.zero);
		}
		// Blank placeholders for the sound clips.
		sound.bgmClip[0] = new AudioClip();
		sound.bgmClip[0].name = "bgm0";
		for(int i = 0; i < 4; i++){
			sound.seClip[i] = new AudioClip();
			sound.seClip[i].name = "se" + i;
		}
		play.prefabCubeBase = View("prefabCubeBase");
		play.prefabCubeForWallBase = View("prefabCubeForWallBase");
		play.prefabWarpBase = View("prefabWarpBase");
		play.prefabOutBase = View("prefabOutBase");
		play.prefabEleBase = View("prefabEleBase");
		play.prefabGoldBase = View("prefabGoldBase");
		for(int i = 0; i < 3; i++) play.materialCubeBase[i] = new Material();
	}

	/// <summary>
	/// The new object starts at the origin, and SetParent keeps its world position, so the child's
	/// local position is minus the parent's.
	/// </summary>
	static GameObject Child(GameObject parent, string name){
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	/// <summary>
	/// Each probe is a top-level object named after its script type. Its trigger box is 0.5 deep in
	/// z, centred at (x, y) relative to the object.
	/// </summary>
	static void Probe<T>(float x, float y, float width, float height) where T : MonoBehaviour {
		GameObject probe = new GameObject(typeof(T).Name);
		probe.AddComponent<T>();
		BoxCollider box = probe.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(width, height, 0.5f);
	}

	/// <summary>
	/// Resources.Load caches each prefab, so two calls with the same name give the same object; a
	/// missing file gives null.
	/// </summary>
	static GameObject View(string name){
		return (GameObject)Resources.Load("Prefabs/" + name, typeof(GameObject));
	}

	public static void Command(string line){
		// Text after '#' is dropped, and words are split on spaces and tabs, so a blank or
		// comment-only line does nothing.
		string[] words = line.Split('#')[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		switch(words[0]){
			case "tap":
				// "tap START" and "tap INPUT_BUTTON_START" name the same button.
				Tap(words[1].StartsWith("INPUT_BUTTON_") ? words[1] : "INPUT_BUTTON_" + words[1]);
				break;
			case "touch":
				fingerDown = true;
				finger = new Vector2(Number(words[1]), Number(words[2]));
				Frame(Finger(finger, TouchPhase.Began));
				break;
			case "move":
				finger = new Vector2(Number(words[1]), Number(words[2]));
				// A move with no finger down only stores the position; no frame runs.
				if(fingerDown) Frame(Finger(finger, TouchPhase.Moved));
				break;
			case "release":
				// The release is reported where the finger last was, which may differ from where
				// it went down.
				if(fingerDown) Frame(Finger(finger, TouchPhase.Ended));
				fingerDown = false;
				break;
			case "wait":
				// Seconds become frames at 60 a second: "wait 0.5" runs 30 frames and "wait 0.01"
				// runs 1, since 0.6 rounds to 1. Zero or less runs none.
				for(int frame = Mathf.RoundToInt(Number(words[1]) * 60); frame > 0; frame--){
					// A held finger is reported as Stationary each frame, which InputCode reads as
					// 2000.
					Frame(fingerDown ? Finger(finger, TouchPhase.Stationary) : new Touch[0]);
				}
				break;
			case "pause":
				EngineLoop.Pause(true);
				break;
			case "resume":
				EngineLoop.Pause(false);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line.Trim());
				break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any locale.
	/// </summary>
	static float Number(string word){
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static Touch[] Finger(Vector2 position, TouchPhase phase){
		Touch touch = new Touch();
		touch.position = position;
		touch.phase = phase;
		return new Touch[] { touch };
	}

	// One frame with these touches.
	static void Frame(Touch[] touches){
		// The touches stay in Input until the next Frame replaces them.
		Input.touches = touches;
		EngineLoop.Frame();
	}

	// A finger down and up over the shown button, at its screen point.
	static void Tap(string name){
		// The first active collider with exactly this name is used. A button at the first loader
		// spot, (-170, 1010), maps to screen point (28, 36): (-170 / 177.78 + 1) × 640 = 28 and
		// (-90 / 100 + 1) × 360 = 36. A Began frame and then an Ended frame at that point let
		// InputCode raycast it both when the touch starts and when it is released.
		foreach(Collider button in UnityEngine.Object.FindObjectsOfType<Collider>()){
			if(button.gameObject.name != name) continue;
			Vector3 point = Camera.main.WorldToScreenPoint(button.transform.position);
			Frame(Finger(new Vector2(point.x, point.y), TouchPhase.Began));
			Frame(Finger(new Vector2(point.x, point.y), TouchPhase.Ended));
			return;
		}
		Console.WriteLine("tap: " + name + " is not shown");
	}

	static void Show(){
		Console.WriteLine("screen " + SCREEN[MainProcessCode.main_state / 1000] + " (" + MainProcessCode.main_state + "/" + MainProcessCode.sub_state + ")"
			+ " stage " + MainProcessCode.data_stage + " player " + GameObject.Find("PlayerBase").transform.position);
		List<string> buttons = new List<string>();
		foreach(Collider button in UnityEngine.Object.FindObjectsOfType<Collider>()){
			// 13 is the length of "INPUT_BUTTON_", so only the short name is listed.
			if(button.gameObject.name.StartsWith("INPUT_BUTTON_")) buttons.Add(button.gameObject.name.Substring(13));
		}
		Console.WriteLine("buttons: " + string.Join(" ", buttons));
		foreach(TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>()){
			string path = text.gameObject.name;
			// The path stops below the top-level object: a text "label" under "a" under a root
			// gives "a/label".
			for(Transform parent = text.transform.parent; parent.parent != null; parent = parent.parent) path = parent.gameObject.name + "/" + path;
			Console.WriteLine("text " + path + ": " + text.text);
		}
	}
}
