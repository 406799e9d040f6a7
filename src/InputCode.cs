using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads up to two touches a frame, one slot each, into the codes the screens check: 1000 when a
/// touch begins, 2000 while it moves or rests, and on release the code of the button under it, or
/// 3000 when there is none.
/// </summary>
[System.Serializable]
public class InputCode : MonoBehaviour
{
	[System.NonSerialized]
	public static int[] input_status = new int[2];
	[System.NonSerialized]
	public static int[] input_down_status = new int[2];
	[System.NonSerialized]
	public static float[] input_down_x = new float[2];
	[System.NonSerialized]
	public static float[] input_down_y = new float[2];
	[System.NonSerialized]
	public static float[] input_now_x = new float[2];
	[System.NonSerialized]
	public static float[] input_now_y = new float[2];

	// Every button object is named by one of these, with the code it sends.
	public static readonly Dictionary<string, int> BUTTON = new Dictionary<string, int>(){
		{"INPUT_BUTTON_REVIEW", 10000000}, {"INPUT_BUTTON_SOUND_ON", 10000010}, {"INPUT_BUTTON_SOUND_OFF", 10000020},
		{"INPUT_BUTTON_NEWGAME", 10000030}, {"INPUT_BUTTON_START", 10000040}, {"INPUT_BUTTON_YES", 10000050},
		{"INPUT_BUTTON_HOME", 10000060}, {"INPUT_BUTTON_CLOSE", 10000080}, {"INPUT_BUTTON_LEFT", 10000100},
		{"INPUT_BUTTON_RIGHT", 10000110}, {"INPUT_BUTTON_RESTART", 10000150}, {"INPUT_BUTTON_CONFIG", 10000160},
		{"INPUT_BUTTON_TRAP_CLOSE", 10000180}, {"INPUT_BUTTON_REVIEW_CLOSE", 10000190}, {"INPUT_BUTTON_REVIEW_GOOD", 10000200},
		{"INPUT_BUTTON_REVIEW_BAD", 10000210}, {"INPUT_BUTTON_STAR_CLOSE", 10000220}, {"INPUT_BUTTON_STAR_REVIEW", 10000230},
		{"INPUT_BUTTON_SHARE", 10000240}, {"INPUT_BUTTON_OSUSUME0", 10000280}, {"INPUT_BUTTON_OSUSUME1", 10000281},
		{"INPUT_BUTTON_OSUSUME2", 10000282}, {"INPUT_BUTTON_OSUSUME3", 10000283}, {"INPUT_BUTTON_MAP", 10000290},
		{"INPUT_BUTTON_MOVE", 10000300}, {"INPUT_BUTTON_CREDIT", 10000310}, {"INPUT_BUTTON_PRIVACY", 10000330}
	};

	public virtual void Update(){
		int loop;
		Touch touch;

		for(loop = 0; loop < Input.touchCount && loop < 2; loop++){
			touch = Input.GetTouch(loop);
			if(touch.phase == TouchPhase.Began){
				input_status[loop] = 1000;
				input_down_status[loop] = getButton(touch.position);
				input_down_x[loop] = touch.position.x;
				input_down_y[loop] = touch.position.y;
				input_now_x[loop] = touch.position.x;
				input_now_y[loop] = touch.position.y;
			}else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
				input_status[loop] = 2000;
				input_now_x[loop] = touch.position.x;
				input_now_y[loop] = touch.position.y;
			}else{
				input_status[loop] = getButton(touch.position);
				if(input_status[loop] == 0) input_status[loop] = 3000;
			}
		}
	}

	/// <summary>
	/// The code of the button that a ray from this screen point hits, or 0.
	/// </summary>
	public virtual int getButton(Vector2 position){
		int code = 0;
		RaycastHit hit;

		if(Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit)){
			BUTTON.TryGetValue(hit.collider.gameObject.name, out code);
		}
		return code;
	}

	public static void clearInput(){
		int loop;

		for(loop = 0; loop < 2; loop++){
			input_status[loop] = 0;
			input_down_status[loop] = 0;
		}
	}
}
