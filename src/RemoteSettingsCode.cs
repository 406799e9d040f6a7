/*
 * Keeps each tuning value in a static field; nothing here runs until Start attaches
 * handleRemoteUpdate to the remote-settings event, and that handler sets all ten values before it
 * sets the marker.
 */
using UnityEngine;

/// <summary>
/// Takes the tuning values from remote settings on each update and marks the fetch finished with
/// 12345; MainProcessCode.LateUpdate then copies them into DataCode. A value the settings lack
/// keeps DataCode's current one.
/// </summary>
[System.Serializable]
public class RemoteSettingsCode : MonoBehaviour
{
	/// <summary>
	/// Holds 0 until handleRemoteUpdate has run once, then 12345. This class never clears it, so
	/// later updates rewrite the values while the marker is already set.
	/// </summary>
	[System.NonSerialized]
	public static int updateFinish;
	[System.NonSerialized]
	public static int _AndroidTrapCenterCount;
	[System.NonSerialized]
	public static int _AndroidTrapCenterCountRand;
	[System.NonSerialized]
	public static int _AndroidTrapRefleshCount;
	[System.NonSerialized]
	public static float _AndroidTrapTime;
	[System.NonSerialized]
	public static int _AndroidInterstitialCount;
	[System.NonSerialized]
	public static int _AndroidReviewToMap;
	[System.NonSerialized]
	public static int _AndroidReviewToMapCount;
	[System.NonSerialized]
	public static int _AndroidOsusume;
	[System.NonSerialized]
	public static float _AndroidHintOpenTime;
	[System.NonSerialized]
	public static float _AndroidMapChangeToOpenHintTime;

	/// <summary>
	/// Until the event first fires, every field below keeps its C# default of 0 (0f for the
	/// floats), not DataCode's value.
	/// </summary>
	public virtual void Start(){
		RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(handleRemoteUpdate);
	}

	public virtual void handleRemoteUpdate(){
		// Each key is the field's name without its leading underscore. The fallback is read from
		// DataCode when the handler runs, so a missing key keeps whatever DataCode held at that
		// moment.
		_AndroidTrapCenterCount = RemoteSettings.GetInt("AndroidTrapCenterCount", DataCode.TRAP_CENTER_COUNT);
		_AndroidTrapCenterCountRand = RemoteSettings.GetInt("AndroidTrapCenterCountRand", DataCode.TRAP_CENTER_COUNT_RAND);
		_AndroidTrapRefleshCount = RemoteSettings.GetInt("AndroidTrapRefleshCount", DataCode.TRAP_REFLESH_COUNT);
		_AndroidTrapTime = RemoteSettings.GetFloat("AndroidTrapTime", DataCode.TRAP_TIME);
		_AndroidInterstitialCount = RemoteSettings.GetInt("AndroidInterstitialCount", DataCode.INTERSTITIAL_COUNT);
		_AndroidReviewToMap = RemoteSettings.GetInt("AndroidReviewToMap", DataCode.REVIEW_TO_MAP);
		_AndroidReviewToMapCount = RemoteSettings.GetInt("AndroidReviewToMapCount", DataCode.REVIEW_TO_MAP_COUNT);
		_AndroidOsusume = RemoteSettings.GetInt("AndroidOsusume", DataCode.OSUSUME);
		_AndroidHintOpenTime = RemoteSettings.GetFloat("AndroidHintOpenTime", DataCode.HINT_OPEN_TIME);
		_AndroidMapChangeToOpenHintTime = RemoteSettings.GetFloat("AndroidMapChangeToOpenHintTime", DataCode.MAP_CHANGE_TO_OPEN_HINT_TIME);
		// Set last, so a reader that sees 12345 finds all ten fields already written.
		updateFinish = 12345;
	}
}
