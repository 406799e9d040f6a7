// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// Transform): only the members that src/ and the Player call. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;

		// A GameObject is cloned with its children and components, as a prefab is; other assets are copied.
		public static Object Instantiate(Object original){
			GameObject gameObject = original as GameObject;
			if(gameObject != null) return gameObject.Clone(null);
			return (Object)original.MemberwiseClone();
		}

		// The components of type T on active objects of the scene.
		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach(GameObject gameObject in GameObject.scene){
				if(!gameObject.activeInHierarchy) continue;
				foreach(Component component in gameObject.components){
					if(component is T) found.Add((T)component);
				}
			}
			return found.ToArray();
		}

		public static void Destroy(Object obj){
			GameObject gameObject = obj as GameObject;
			if(gameObject == null) return;
			if(gameObject.transform.parent != null) gameObject.transform.parent.children.Remove(gameObject.transform);
			gameObject.transform.parent = null;
			gameObject.Unregister();
		}
	}

	public sealed class GameObject : Object {
		// Every object in the scene, in the order made; prefabs are taken out of it.
		internal static List<GameObject> scene = new List<GameObject>();

		public Transform transform;
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			inScene = true;
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy {
			get { return active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value){
			active = value;
		}

		public Component GetComponent(Type type){
			foreach(Component component in components){
				if(type.IsInstanceOfType(component)) return component;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component {
			return GetComponent(typeof(T)) as T;
		}

		public Component AddComponent(Type type){
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if(inScene) EngineLoop.Register(component);
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public void SendMessage(string methodName){
			if(!Receive(methodName, null)) Debug.Log("SendMessage " + methodName + "() has no receiver on " + name);
		}

		public void SendMessage(string methodName, object value){
			if(!Receive(methodName, value)) Debug.Log("SendMessage " + methodName + "(" + value + ") has no receiver on " + name);
		}

		// Calls the method on each script of this object; false when none has it.
		internal bool Receive(string methodName, object value){
			bool received = false;
			foreach(Component component in components.ToArray()){
				MonoBehaviour behaviour = component as MonoBehaviour;
				if(behaviour != null && behaviour.Call(methodName, value)) received = true;
			}
			return received;
		}

		// By name, or by a path "A/B" below an object named A; active objects only.
		public static GameObject Find(string name){
			int slash = name.IndexOf('/');
			foreach(GameObject gameObject in scene){
				if(!gameObject.activeInHierarchy) continue;
				if(slash < 0){
					if(gameObject.name == name) return gameObject;
				}else if(gameObject.name == name.Substring(0, slash)){
					Transform found = gameObject.transform.Find(name.Substring(slash + 1));
					if(found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
			}
			return null;
		}

		internal GameObject Clone(Transform parent){
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.active = active;
			if(parent != null) copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach(Component component in components){
				if(component is Transform) continue;
				Component clone = component.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
				EngineLoop.Register(clone);
			}
			foreach(Transform child in transform.children) child.gameObject.Clone(copy.transform);
			return copy;
		}

		// Takes the object and its children out of the scene (Destroy, or a loaded prefab).
		internal void Unregister(){
			inScene = false;
			scene.Remove(this);
			foreach(Component component in components) EngineLoop.Unregister(component);
			foreach(Transform child in transform.children) child.gameObject.Unregister();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public Component GetComponent(Type type){
			return gameObject.GetComponent(type);
		}

		internal virtual Component Copy(){
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	// Positions add up along the parents; rotation is kept only as the facing that LookAt sets.
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Vector3 forward = Vector3.forward;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform newParent){
			Vector3 world = position;
			if(parent != null) parent.children.Remove(this);
			parent = newParent;
			if(parent != null) parent.children.Add(this);
			position = world;
		}

		// A relative path of child names; inactive children are found too, as in Unity.
		public Transform Find(string path){
			Transform found = this;
			foreach(string part in path.Split('/')){
				found = found.children.Find(child => child.gameObject.name == part);
				if(found == null) return null;
			}
			return found;
		}

		public Transform FindChild(string path){
			return Find(path);
		}

		// Moves in local space: z along the facing.
		public void Translate(Vector3 translation){
			Vector3 right = Vector3.Cross(Vector3.up, forward).normalized;
			Vector3 up = Vector3.Cross(forward, right);
			position = position + right * translation.x + up * translation.y + forward * translation.z;
		}

		public void LookAt(Vector3 worldPosition){
			forward = (worldPosition - position).normalized;
		}
	}
}
