// Stand-in for the built-in ads plug-in that MainProcessCode calls. The ad service is not
// rebuilt: no ad ever shows, and the incentive flag is only kept as set.
using UnityEngine;

public static class UnityAdsBuildIn {
	static bool incentive;

	public static void initialize(string gameId){
		Debug.Log("ads start with game id " + gameId);
	}

	public static bool isShowing(){
		return false;
	}

	public static bool checkIncentive(){
		return incentive;
	}

	public static void setIncentive(bool flag){
		incentive = flag;
	}
}
