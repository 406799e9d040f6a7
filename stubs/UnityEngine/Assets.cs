// Stand-in for Unity's assets and the components that show them: Resources (text assets, and the
// prefabs as the plain text views of Assets/Resources/Prefabs), textures, sprites, renderers,
// text meshes, animations that play for one second, and audio that prints what it plays.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine {

	public static class Resources {
		public static string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static int spots;

		public static Object Load(string name){
			string file = Path.Combine(path, name + ".txt");
			if(!File.Exists(file)) return null;
			if(!name.StartsWith("Prefabs/")){
				TextAsset textAsset = new TextAsset();
				textAsset.name = Path.GetFileName(name);
				textAsset.text = File.ReadAllText(file);
				return textAsset;
			}
			// A prefab is loaded once, as an asset is, so its buttons keep their spots.
			if(!prefabs.ContainsKey(name)) prefabs[name] = LoadView(file, Path.GetFileName(name));
			return prefabs[name];
		}

		public static Object Load(string name, Type type){
			return Load(name);
		}

		public static T Load<T>(string name) where T : Object {
			return Load(name) as T;
		}

		public static void UnloadAsset(Object assetToUnload){
		}

		// One object a line: its path under the root ("." is the root), then its components;
		// "clip:+child" or "clip:-child" makes that clip show or hide the child.
		static GameObject LoadView(string file, string name){
			GameObject root = new GameObject(name);
			foreach(string line in File.ReadAllLines(file)){
				string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if(words.Length == 0 || words[0].StartsWith("#")) continue;
				Transform transform = root.transform;
				foreach(string part in words[0].Split('/')){
					if(part == ".") continue;
					Transform child = transform.Find(part);
					if(child == null){
						child = new GameObject(part).transform;
						child.SetParent(transform);
					}
					transform = child;
				}
				GameObject gameObject = transform.gameObject;
				for(int i = 1; i < words.Length; i++){
					if(words[i] == "trigger") gameObject.GetComponent<Collider>().isTrigger = true;
					else if(words[i].Contains(":")) gameObject.GetComponent<Animation>().AddSwitch(words[i]);
					else if(words[i] == "SpriteRenderer") gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.zero);
					else gameObject.AddComponent(Type.GetType("UnityEngine." + words[i], true));
				}
				// Each object with a collider gets a spot of its own far above the play area, so a
				// ray from its screen point hits it alone.
				if(gameObject.GetComponent<Collider>() != null){
					transform.position = new Vector3(-170 + spots % 32 * 11, 1010 + spots / 32 * 11, 0);
					spots++;
				}
			}
			root.Unregister();
			return root;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture2D : Object {
		public int width;
		public int height;
		Color32[] pixels;

		public Texture2D(int width, int height){
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32(){
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors){
			pixels = (Color32[])colors.Clone();
		}

		public void Apply(){
		}

		// PNG through StbImageSharp; its rows come top-down and Unity's bottom-up.
		public bool LoadImage(byte[] data){
			ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = new Color32[width * height];
			for(int i = 0; i < pixels.Length; i++){
				int source = ((height - 1 - i / width) * width + i % width) * 4;
				pixels[i] = new Color32(image.Data[source], image.Data[source + 1], image.Data[source + 2], image.Data[source + 3]);
			}
			return true;
		}
	}

	public class Sprite : Object {
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot){
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			return sprite;
		}
	}

	public class Material : Object {
		public Color color;

		public Material(){
		}

		public Material(Material source){
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	public class AnimationState {
		public float speed = 1;
		public float time;
		public bool enabled = true;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> switches = new List<string>();
		string playing;
		float startTime;

		public AnimationState this[string name] {
			get {
				if(!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		internal void AddSwitch(string clipSwitch){
			switches.Add(clipSwitch);
		}

		public bool Play(string animation){
			playing = animation;
			startTime = Time.time;
			foreach(string clipSwitch in switches){
				string[] parts = clipSwitch.Split(':');
				if(parts[0] == animation) transform.Find(parts[1].Substring(1)).gameObject.SetActive(parts[1][0] == '+');
			}
			return true;
		}

		public void Stop(){
			playing = null;
		}

		public bool IsPlaying(string name){
			return playing == name && Time.time - startTime < 1f;
		}

		internal override Component Copy(){
			Animation copy = (Animation)base.Copy();
			copy.states = new Dictionary<string, AnimationState>();
			return copy;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;

		public void Play(){
			Debug.Log(gameObject.name + " plays " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "") + " at volume " + volume);
		}

		public void Stop(){
		}
	}
}
