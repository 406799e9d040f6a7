// Stand-in for the SocialConnector share plug-in that MainProcessCode calls: the share sheet is
// the device's, so the text it would share is printed.
using UnityEngine;

public static class SocialConnector {
	public static void Share(string text, string url){
		Debug.Log("share: " + text + url);
	}
}
