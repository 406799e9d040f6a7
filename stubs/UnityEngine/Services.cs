// Stand-in for Unity's services: the log, time, application, quality settings, PlayerPrefs
// (kept in a text file), WWW, remote settings (read from a local file) and analytics (printed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public static class Time {
		public static float deltaTime = 1f / 60f;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Application {
		public static int targetFrameRate;

		public static void OpenURL(string url){
			Debug.Log("open URL: " + url);
		}
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	// Kept as key=value lines in the file named by PLAYERPREFS, else playerprefs.txt in the
	// working folder, written after each frame and pause that changed it, so a save outlives the run.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static bool changed;

		static Dictionary<string, string> Values(){
			if(values != null) return values;
			values = new Dictionary<string, string>();
			Read(FileName(), values);
			return values;
		}

		// key=value lines, as this file and the remote settings file keep them.
		internal static void Read(string file, Dictionary<string, string> into){
			if(file == null || !File.Exists(file)) return;
			foreach(string line in File.ReadAllLines(file)){
				int equals = line.IndexOf('=');
				if(equals > 0) into[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
			}
		}

		static string FileName(){
			return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		}

		static void Set(string key, string value){
			Values()[key] = value;
			changed = true;
		}

		public static void Save(){
			if(!changed) return;
			changed = false;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FileName(), lines);
		}

		public static void SetInt(string key, int value){ Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value){ Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value){ Set(key, value); }

		public static int GetInt(string key){
			int value;
			return Values().ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static float GetFloat(string key){
			float value;
			return Values().ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static string GetString(string key){
			return Values().ContainsKey(key) ? values[key] : string.Empty;
		}
	}

	// A real GET; the scripts reach it only while ConnectionCode.USE_SERVER is true.
	public class WWW : IDisposable {
		Task<string> request;

		public WWW(string url){
			request = new HttpClient().GetStringAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : string.Empty; } }

		public void Dispose(){
		}
	}

	// The remote-settings server is not here: Updated is raised once after the first frame, and
	// the values come from the key=value lines of the file named by REMOTESETTINGS.
	public static class RemoteSettings {
		public delegate void UpdatedEventHandler();
		public static event UpdatedEventHandler Updated;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Update(){
			PlayerPrefs.Read(Environment.GetEnvironmentVariable("REMOTESETTINGS"), values);
			if(Updated != null) Updated();
		}

		public static int GetInt(string key, int defaultValue){
			int value;
			return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue){
			float value;
			return values.ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
	}
}

namespace UnityEngine.Analytics {

	// The analytics service is not here: an event is printed.
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData){
			List<string> parameters = new List<string>();
			foreach(KeyValuePair<string, object> pair in eventData) parameters.Add(pair.Key + "=" + pair.Value);
			Debug.Log("analytics event " + customEventName + ": " + string.Join(", ", parameters));
		}
	}
}
