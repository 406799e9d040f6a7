// Stand-in for Unity's MonoBehaviour and the player loop that calls it. The host calls
// EngineLoop.Load once for the built scene, then EngineLoop.Frame for each frame of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Coroutine {
	}

	public class MonoBehaviour : Behaviour {
		const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool started;

		// Runs at once up to the first yield, as Unity does.
		public Coroutine StartCoroutine(IEnumerator routine){
			if(routine.MoveNext()) EngineLoop.coroutines.Add(routine);
			return new Coroutine();
		}

		public void Invoke(string methodName, float time){
			EngineLoop.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Call(methodName, null)));
		}

		// Calls the named method of this script, if it has one, with the value when it takes one.
		internal bool Call(string methodName, object value){
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)){
				method = GetType().GetMethod(methodName, FLAGS);
				methods[key] = method;
			}
			if(method == null) return false;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}

	public static class EngineLoop {
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		static bool loaded;
		static int frames;

		internal static void Register(Component component){
			MonoBehaviour behaviour = component as MonoBehaviour;
			if(behaviour != null){
				behaviours.Add(behaviour);
				if(loaded) behaviour.Call("Awake", null);
			}
			if(component is Collider) colliders.Add((Collider)component);
		}

		internal static void Unregister(Component component){
			if(component is MonoBehaviour) behaviours.Remove((MonoBehaviour)component);
			if(component is Collider) colliders.Remove((Collider)component);
		}

		// Scene load: Awake on every script.
		public static void Load(){
			loaded = true;
			foreach(MonoBehaviour behaviour in Live()) behaviour.Call("Awake", null);
		}

		public static void Frame(){
			foreach(MonoBehaviour behaviour in Live()){
				if(behaviour.started) continue;
				behaviour.started = true;
				behaviour.Call("Start", null);
			}
			Physics.TriggerPass();
			foreach(MonoBehaviour behaviour in Live()) behaviour.Call("Update", null);
			foreach(IEnumerator routine in coroutines.ToArray()){
				WWW www = routine.Current as WWW;
				// In this stub only a WWW that is not done holds a coroutine back. Any other
				// yielded value resumes it on the next frame, unlike Unity, where WaitForSeconds
				// waits the given time.
				if(www != null && !www.isDone) continue;
				if(!routine.MoveNext()) coroutines.Remove(routine);
			}
			foreach(KeyValuePair<float, Action> invoke in invokes.ToArray()){
				if(Time.time < invoke.Key) continue;
				invokes.Remove(invoke);
				invoke.Value();
			}
			foreach(MonoBehaviour behaviour in Live()) behaviour.Call("LateUpdate", null);
			if(frames == 0) RemoteSettings.Update();
			PlayerPrefs.Save();
			frames++;
			Time.time += Time.deltaTime;
		}

		public static void Pause(bool pauseStatus){
			foreach(MonoBehaviour behaviour in Live()) behaviour.Call("OnApplicationPause", pauseStatus);
			PlayerPrefs.Save();
		}

		static List<MonoBehaviour> Live(){
			return behaviours.FindAll(behaviour => behaviour.enabled && behaviour.gameObject.activeInHierarchy);
		}
	}
}
