using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh save file and fresh statics, builds the scene as the Player does
/// and drives it with the Player's commands.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected readonly StringWriter output = new StringWriter();

	protected GameTest(){
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		Environment.SetEnvironmentVariable("REMOTESETTINGS", null);
		ResetStatics();
		Console.SetOut(output);
	}

	public void Dispose(){
		File.Delete(prefs);
	}

	// The first value of every static, taken before any test runs the game.
	static readonly List<KeyValuePair<FieldInfo, object>> FIRST_VALUES = FirstValues();

	static List<KeyValuePair<FieldInfo, object>> FirstValues(){
		List<KeyValuePair<FieldInfo, object>> values = new List<KeyValuePair<FieldInfo, object>>();
		foreach(Assembly assembly in new Assembly[] { typeof(MainProcessCode).Assembly, typeof(Host).Assembly }){
			foreach(Type type in assembly.GetTypes()){
				if(type.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					if(!field.IsLiteral && !field.IsInitOnly) values.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
				}
			}
		}
		return values;
	}

	// Every static back to its first value, as in a new process; arrays and collections anew.
	protected static void ResetStatics(){
		foreach(KeyValuePair<FieldInfo, object> first in FIRST_VALUES){
			object value = first.Value;
			if(value is Array) value = ((Array)value).Clone();
			else if(value is IEnumerable && !(value is string)) value = Activator.CreateInstance(value.GetType());
			first.Key.SetValue(null, value);
		}
	}

	protected static void Start(params string[] commands){
		Host.Build();
		EngineLoop.Load();
		Run(commands);
	}

	protected static void Run(params string[] commands){
		foreach(string command in commands) Host.Command(command);
	}

	// From a new start to play on the saved stage, with the first hint closed.
	protected static void Play(){
		Start("wait 3", "tap START", "wait 2", "tap CLOSE");
	}

	// Title, then play from this stage's cell (the warp exit 1864 unless given).
	protected static void PlayFrom(int stage, int cell = 1864){
		PlayAt(stage, cell % 64, -(cell / 64));
	}

	// Title, then play from this point of the stage.
	protected static void PlayAt(int stage, float x, float y){
		Start("wait 3");
		MainProcessCode.data_stage = stage;
		MainProcessCode.data_player_on = 1;
		MainProcessCode.data_player_x = x;
		MainProcessCode.data_player_y = y;
		MainProcessCode.data_warp_out_stage = stage;
		MainProcessCode.data_warp_out_index = 1864;
		Run("tap START", "wait 2", "tap CLOSE");
	}

	protected static void Walk(int dx, float seconds){
		Run("touch 640 360", "move " + (640 + dx) + " 360", "wait " + seconds, "release");
	}

	protected static Vector3 Player { get { return PlayCode.objectPlayerBase.transform.position; } }

	protected static bool Shown(GameObject root, string path){
		return root.transform.Find(path).gameObject.activeInHierarchy;
	}

	protected static string Text(GameObject root, string path){
		return root.transform.Find(path).gameObject.GetComponent<TextMesh>().text;
	}
}
