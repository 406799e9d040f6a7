/*
 * Runs the game as a single scene-wide controller whose static fields are shared with every screen
 * component. Awake caches the screen components and overlay objects, loads saved progress and
 * writes it back at once; Start sets up the ad and notification helpers through SendMessage. Each
 * LateUpdate copies any fresh remote settings, lets a pending screen change finish, and then gives
 * the frame to exactly one handler: the ad overlay, the review dialog, or the current screen's
 * process(). A screen change is a two-step handshake: setChangeState queues a target and starts a
 * timer, and updateChangeState later calls that screen's init() and clears the request.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MainProcessCode : MonoBehaviour
{
	public GameObject prefabFadeBase;
	public GameObject prefabTrapCenterBase;
	public GameObject prefabReviewSelectBase;
	public GameObject prefabReviewStarBase;

	public Sprite[] spriteStage = new Sprite[8];
	public Sprite[] spriteStageData = new Sprite[8];
	
	[System.NonSerialized]
	public static ConnectionCode connectionCode;
	[System.NonSerialized]
	public static ResourceCode resourceCode;
	[System.NonSerialized]
	public static IntroCode introCode;
	[System.NonSerialized]
	public static PlayCode playCode;
	[System.NonSerialized]
	public static MapCode mapCode;
	[System.NonSerialized]
	public static EndingCode endingCode;

	/// <summary>
	/// While true, saveData writes nothing and returns true, so progress lives only in memory.
	/// </summary>
	[System.NonSerialized]
	public const bool DEBUG_RESET_SAVE = false;
	[System.NonSerialized]
	public const bool DEBUG_IGNORE_SAVE = false;
	[System.NonSerialized]
	public static bool DEBUG_NO_AD;
	[System.NonSerialized]
	public static bool DEBUG_TAPS_FLAG;

	/// <summary>
	/// Values for main_state and change_state; LateUpdate and updateChangeState dispatch on them,
	/// and STATE_NULL in main_state triggers first-frame setup.
	/// </summary>
	[System.NonSerialized]
	public const int STATE_NULL = 0;
	[System.NonSerialized]
	public const int STATE_RESOURCE = 1000;
	[System.NonSerialized]
	public const int STATE_INTRO = 2000;
	[System.NonSerialized]
	public const int STATE_PLAY = 3000;
	[System.NonSerialized]
	public const int STATE_MAP = 4000;
	[System.NonSerialized]
	public const int STATE_ENDING = 5000;

	// Button codes of InputCode that the screens check by name.
	[System.NonSerialized]
	public const int INPUT_SUBMIT = 10000050;
	[System.NonSerialized]
	public const int INPUT_CANCEL = 10000080;
	/// <summary>
	/// Same value as INPUT_CANCEL, so a checkInput on either name consumes the same press.
	/// </summary>
	[System.NonSerialized]
	public const int CHECK_SKIP = 10000080;
	[System.NonSerialized]
	public const int CHECK_LEFT = 10000100;
	[System.NonSerialized]
	public const int CHECK_RIGHT = 10000110;

	/// <summary>
	/// Seconds the fade-out runs before the target screen's init() is called; at 60 fps that is
	/// about 30 frames.
	/// </summary>
	[System.NonSerialized]
	public const float CHANGE_STATE_TIMER_SPEED = 0.5f;

	/// <summary>
	/// Only read in this class (for dispatch and to fill change_state_old); no method here assigns
	/// it.
	/// </summary>
	[System.NonSerialized]
	public static int main_state = STATE_NULL;
	[System.NonSerialized]
	public static int sub_state;
	[System.NonSerialized]
	public static float wait_timer;
	/// <summary>
	/// Stays 0 until the first LateUpdate reaches STATE_NULL and sets 123456; until then
	/// OnApplicationPause does nothing, so an early pause neither saves nor schedules
	/// notifications.
	/// </summary>
	[System.NonSerialized]
	public static int suspend_resume_key;
	[System.NonSerialized]
	public static float change_state_timer;
	/// <summary>
	/// Non-null means a change is pending; while it is, LateUpdate does nothing but count down.
	/// </summary>
	[System.NonSerialized]
	public static int change_state = STATE_NULL;
	[System.NonSerialized]
	public static int change_state_old = STATE_NULL;
	[System.NonSerialized]
	public static int change_state_type;
	[System.NonSerialized]
	public static int game_event_index;
	[System.NonSerialized]
	public static bool game_event_clear;
	/// <summary>
	/// Pairs showTrap with hideTrap: a second show before a hide, or a hide without a show, returns
	/// at once.
	/// </summary>
	[System.NonSerialized]
	public static bool trap_flag;
	/// <summary>
	/// While true, LateUpdate accepts only the overlay's close input and no screen runs.
	/// </summary>
	[System.NonSerialized]
	public static bool trap_center_flag;
	/// <summary>
	/// Number of regular shows since the last center overlay; reaching TRAP_CENTER_COUNT - 1 makes
	/// the next showTrap use the center overlay.
	/// </summary>
	[System.NonSerialized]
	public static int trap_count;
	[System.NonSerialized]
	public static int trap_reflesh_count;
	/// <summary>
	/// Cleared when an interstitial is shown; closing the center overlay reloads the interstitial
	/// only in that case.
	/// </summary>
	[System.NonSerialized]
	public static bool interstitial_load;
	[System.NonSerialized]
	public static int interstitial_count;
	[System.NonSerialized]
	public static bool review_flag;

	[System.NonSerialized]
    public static GameObject objectFadeBase;
	[System.NonSerialized]
    public static GameObject objectTrapCenterBase;
	[System.NonSerialized]
    public static GameObject objectReviewSelectBase;
	[System.NonSerialized]
    public static GameObject objectReviewStarBase;

	[System.NonSerialized]
	public static float data_volume;
	[System.NonSerialized]
	public static int data_is_review;
	[System.NonSerialized]
	public static int data_hint_count;
	[System.NonSerialized]
	public static int data_map_look_count;
	[System.NonSerialized]
	public static int[] data_marker_on = new int[8];
	[System.NonSerialized]
	public static int[] data_marker_up = new int[8];
	[System.NonSerialized]
	public static int[] data_marker_down = new int[8];
	[System.NonSerialized]
	public static int[] data_marker_left = new int[8];
	[System.NonSerialized]
	public static int[] data_marker_right = new int[8];
	/// <summary>
	/// Saved as one array; loadData replaces this array with the stored one, so its length then
	/// comes from storage.
	/// </summary>
	[System.NonSerialized]
	public static bool[] data_map = new bool[DataCode.MAP_MAX * 8];
	[System.NonSerialized]
	public static int data_stage;
	[System.NonSerialized]
	public static int data_player_on;
	[System.NonSerialized]
	public static float data_player_x;
	[System.NonSerialized]
	public static float data_player_y;
	[System.NonSerialized]
	public static int data_warp_out_stage;
	[System.NonSerialized]
	public static int data_warp_out_index;

	/// <summary>
	/// Frame rate is capped at 60 with vSync off, since Unity ignores targetFrameRate while
	/// vSyncCount is non-zero.
	/// </summary>
	public virtual void Awake(){
		float fps_max = 60;

		Time.timeScale = 1.0f;
    	Application.targetFrameRate = (int)fps_max;
		QualitySettings.vSyncCount = 0;

		// Each component must exist at these scene paths when Awake runs; Find returns null
		// otherwise and the GetComponent call throws.
		connectionCode = (ConnectionCode)GameObject.Find("System/ConnectionCode").GetComponent(typeof(ConnectionCode));
		resourceCode = (ResourceCode)GameObject.Find("System/ResourceCode").GetComponent(typeof(ResourceCode));
		introCode = (IntroCode)GameObject.Find("System/IntroCode").GetComponent(typeof(IntroCode));
		playCode = (PlayCode)GameObject.Find("System/PlayCode").GetComponent(typeof(PlayCode));
		mapCode = (MapCode)GameObject.Find("System/MapCode").GetComponent(typeof(MapCode));
		endingCode = (EndingCode)GameObject.Find("System/EndingCode").GetComponent(typeof(EndingCode));

		// The statics outlive this object, so an overlay is only instantiated when no live
		// instance is cached; the three hidden ones are switched on later by the trap and review
		// code.
		if(objectFadeBase == null) objectFadeBase = Instantiate(prefabFadeBase) as GameObject;
		if(objectTrapCenterBase == null) objectTrapCenterBase = Instantiate(prefabTrapCenterBase) as GameObject;
    	objectTrapCenterBase.SetActive(false);
		if(objectReviewSelectBase == null) objectReviewSelectBase = Instantiate(prefabReviewSelectBase) as GameObject;
    	objectReviewSelectBase.SetActive(false);
		if(objectReviewStarBase == null) objectReviewStarBase = Instantiate(prefabReviewStarBase) as GameObject;
    	objectReviewStarBase.SetActive(false);

		// On a first run loadData only sets defaults in memory, and this save writes them so
		// "check" is stored as 1.
		loadData();
    	saveData();
	}

	public virtual void Start(){
		UnityAdsBuildIn.initialize("YOUR_UNITY_ADS_GAME_ID");

        GameObject.Find("AdMobBannerCode").SendMessage("init");
		if(!DEBUG_NO_AD) GameObject.Find("AdMobBannerCode").SendMessage("show");

        // Slot 0 is the center overlay banner and slot 1 the regular trap banner, as showTrap and
        // hideTrap use them.
        GameObject.Find("AdMobSmartBannerCode").SendMessage("init",0);
        GameObject.Find("AdMobSmartBannerCode").SendMessage("init",1);

        GameObject.Find("AdMobInterstitialCode").SendMessage("init");
		interstitial_load = true;
	
        GameObject.Find("IgaworksAOS").SendMessage("init");
	}

	public virtual void destroyAll(){
		resourceCode.destroy();
		introCode.destroy();
		playCode.destroy();
		mapCode.destroy();
		endingCode.destroy();
		System.GC.Collect();
	}

	//アプリのサスペンド再開を受け取る
	public virtual void OnApplicationPause(bool pauseStatus) {
		// Only acts once startup has set the key in LateUpdate.
		if(suspend_resume_key == 123456){
			if(pauseStatus){
				Debug.Log("=== OnApplicationPause is Suspend!");
				// During play the walk is stopped and the wait animation set, so resuming does not
				// continue a walk.
				if(main_state == STATE_PLAY){
					//歩き状態をストップして、待ち状態
					PlayCode.input_flag = 0;
					PlayCode.walk_on = 0;
					setAnimation((Animation)PlayCode.objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)),"chara_wait");
					//スタート時のみ途中状態を保存
					if(sub_state == 0){
						playCode.makeSaveData(data_stage);
						saveData();
					}
				}
        		// Cancelling first keeps repeated suspends from stacking notifications; three are
        		// then scheduled with the delays held in DataCode.
        		GameObject.Find("SimpleAndroidNotificationsCode").SendMessage("CancelAll");
        		GameObject.Find("SimpleAndroidNotificationsCode").SendMessage("ScheduleNormal_short",DataCode.LOCAL_PUSH_SHORT);
        		GameObject.Find("SimpleAndroidNotificationsCode").SendMessage("ScheduleNormal_midium",DataCode.LOCAL_PUSH_MIDIUM);
        		GameObject.Find("SimpleAndroidNotificationsCode").SendMessage("ScheduleNormal_long",DataCode.LOCAL_PUSH_LONG);
        		GameObject.Find("IgaworksAOS").SendMessage("suspend");
			}else{
				Debug.Log("=== OnApplicationPause is Resume!");
        		GameObject.Find("IgaworksAOS").SendMessage("resume");
			}
		}
	}

	//アプリが落とされる時の処理
	public virtual void OnApplicationQuit() {
	}

	/// <summary>
	/// Type 0 fades out and waits CHANGE_STATE_TIMER_SPEED; type 1 sets the timer to 0 so the next
	/// updateChangeState switches at once with no fade. Any other type leaves the old timer value
	/// and plays no fade.
	/// </summary>
	public virtual void setChangeState(int state,int type){
		if(type == 0){
			setAnimation((Animation)objectFadeBase.transform.Find("anim").GetComponent(typeof(Animation)),"fade_out");
			change_state_timer = CHANGE_STATE_TIMER_SPEED;
		}
		if(type == 1){
			change_state_timer = 0;
		}

		change_state = state;
		change_state_type = type;
	}

	/// <summary>
	/// Returns true for every frame on which a change was pending, including the frame that calls
	/// init(), so LateUpdate skips the screen that frame. The fade-in plays only for type 0.
	/// </summary>
	public virtual bool updateChangeState(){
		bool status = false;
		
		if(change_state != STATE_NULL){
			status = true;
			change_state_timer -= Time.deltaTime * 1.0f;
			if(change_state_timer <= 0){
				if(change_state_type == 0) setAnimation((Animation)objectFadeBase.transform.Find("anim").GetComponent(typeof(Animation)),"fade_in");
				change_state_old = main_state;
				switch(change_state){
					case STATE_RESOURCE:
						resourceCode.init();
						break;
					case STATE_INTRO:
						introCode.init();
						break;
					case STATE_PLAY:
						playCode.init();
						break;
					case STATE_MAP:
						mapCode.init();
						break;
					case STATE_ENDING:
						endingCode.init();
						break;
				}
				change_state = STATE_NULL;
			}
		}

		return status;
	}

	/// <summary>
	/// Checks both input slots and zeroes every match, so a press is seen by one check only.
	/// </summary>
	public virtual bool checkInput(int code){
		int loop;
		bool status = false;

		for(loop = 0; loop < 2; loop++){
			if(InputCode.input_status[loop] == code){
				InputCode.input_status[loop] = 0;
				status = true;
			}
		}

		return status;
	}

	/// <summary>
	/// Same test as checkInput but leaves the slots untouched, so later checks still see the press.
	/// </summary>
	public virtual bool checkInputNotChangeNull(int code){
		int loop;
		bool status = false;

		for(loop = 0; loop < 2; loop++){
			if(InputCode.input_status[loop] == code){
				status = true;
			}
		}

		return status;
	}

	/// <summary>
	/// Consuming check like checkInput, but on InputCode.input_down_status.
	/// </summary>
	public virtual bool checkDownInput(int code){
		int loop;
		bool status = false;

		for(loop = 0; loop < 2; loop++){
			if(InputCode.input_down_status[loop] == code){
				InputCode.input_down_status[loop] = 0;
				status = true;
			}
		}
		
		return status;
	}

	/// <summary>
	/// Maps codes 30000000 to 30000100 onto cell indexes 0 to 100, for example 30000042 gives 42;
	/// returns -1 if neither slot holds one, slot 1 wins when both do, and nothing is consumed.
	/// </summary>
	public virtual int checkCellInput(){
		int loop;
		int index = -1;

		for(loop = 0; loop < 2; loop++){
			if(InputCode.input_status[loop] >= 30000000 && InputCode.input_status[loop] <= 30000100){
				index = InputCode.input_status[loop] - 30000000;
			}
		}

		return index;
	}

	public virtual void LateUpdate () {
		bool status_true = true;

		// 12345 marks fresh remote values; resetting it makes the copy into DataCode happen once
		// per update.
		if(RemoteSettingsCode.updateFinish == 12345){
			RemoteSettingsCode.updateFinish = 0;
			DataCode.TRAP_CENTER_COUNT = RemoteSettingsCode._AndroidTrapCenterCount;
			DataCode.TRAP_CENTER_COUNT_RAND = RemoteSettingsCode._AndroidTrapCenterCountRand;
			DataCode.TRAP_REFLESH_COUNT = RemoteSettingsCode._AndroidTrapRefleshCount;
			DataCode.TRAP_TIME = RemoteSettingsCode._AndroidTrapTime;
			DataCode.INTERSTITIAL_COUNT = RemoteSettingsCode._AndroidInterstitialCount;
			DataCode.REVIEW_TO_MAP = RemoteSettingsCode._AndroidReviewToMap;
			DataCode.REVIEW_TO_MAP_COUNT = RemoteSettingsCode._AndroidReviewToMapCount;
			DataCode.OSUSUME = RemoteSettingsCode._AndroidOsusume;
			DataCode.HINT_OPEN_TIME = RemoteSettingsCode._AndroidHintOpenTime;
			DataCode.MAP_CHANGE_TO_OPEN_HINT_TIME = RemoteSettingsCode._AndroidMapChangeToOpenHintTime;
		}

		if(status_true == updateChangeState()) return;

		// While a wait timer runs, no overlay input or screen processing happens; it clamps at 0
		// so the else branch resumes next frame.
		if(wait_timer != 0){
			wait_timer -= Time.deltaTime * 1.0f;
			if(wait_timer <= 0) wait_timer = 0;
		}else{
			// Nothing else runs while a Unity Ads video is on screen.
			if(status_true == UnityAdsBuildIn.isShowing()) return;
			//スキッブ動画のチェック
			if(status_true == UnityAdsBuildIn.checkIncentive()){
				//バグ回避のために常時falseに
				UnityAdsBuildIn.setIncentive(false);
			}
			// The center overlay takes priority over the review dialog, and either one blocks the
			// current screen.
			if(status_true == trap_center_flag){
	    		// Closing the center overlay hides it, resets the trap cycle and rebuilds smart
	    		// banner slot 0 so a fresh ad is ready next time.
	    		if(status_true == checkInput(10000180)){
					SoundCode.playSE(SoundCode.CURSOR,true);
					trap_center_flag = false;
   					objectTrapCenterBase.SetActive(false);
					hideTrap();
					GameObject.Find("AdMobSmartBannerCode").SendMessage("hide",0);
					GameObject.Find("AdMobSmartBannerCode").SendMessage("destroy",0);
					GameObject.Find("AdMobSmartBannerCode").SendMessage("init",0);
					if(!interstitial_load){
						GameObject.Find("AdMobInterstitialCode").SendMessage("destroy");
						GameObject.Find("AdMobInterstitialCode").SendMessage("init");
						interstitial_load = true;
					}
				}
			}else
			if(status_true == review_flag){
	    		// 10000190 and 10000220 close the dialog, 10000200 and 10000210 switch it to the
	    		// star view, and 10000230 closes it and opens the store.
	    		if(status_true == checkInput(10000190)){
					SoundCode.playSE(SoundCode.CURSOR,true);
					review_flag = false;
       				hideReview();
				}
	    		if(status_true == checkInput(10000200) || status_true == checkInput(10000210)){
					SoundCode.playSE(SoundCode.CURSOR,true);
       				changeReview();
				}
	    		if(status_true == checkInput(10000220)){
					SoundCode.playSE(SoundCode.CURSOR,true);
					review_flag = false;
       				hideReview();
				}
	    		if(status_true == checkInput(10000230)){
					SoundCode.playSE(SoundCode.CURSOR,true);
					review_flag = false;
       				hideReview();
					reviewCall();
				}
			}else{
				// STATE_NULL is only seen on the first frames: volumes are applied, pause handling
				// is armed and the resource screen is started. Input is cleared only on this
				// branch, so input on overlay frames is not cleared.
				switch(main_state){
					case STATE_NULL:
						SoundCode.setBGMVolume(data_volume);
						SoundCode.setSEVolume(data_volume);
						suspend_resume_key = 123456;
						resourceCode.init();
						break;
					case STATE_RESOURCE:
						resourceCode.process();
						break;
					case STATE_INTRO:
						introCode.process();
						break;
					case STATE_PLAY:
						playCode.process();
						break;
					case STATE_MAP:
						mapCode.process();
						break;
					case STATE_ENDING:
						endingCode.process();
						break;
				}
				//キャンセルは常時解除
				InputCode.clearInput();
			}
		}
	}

	/// <summary>
	/// Rewinding to time 0 makes the clip restart even when it is already playing.
	/// </summary>
	public virtual void setAnimation(Animation anim,string anim_str){
		anim[anim_str].speed = 1.0f;
		anim[anim_str].time = 0f;
		anim.Play(anim_str);
	}
	public virtual void setAnimationWithSpeed(Animation anim,string anim_str,float speed){
		anim[anim_str].speed = speed;
		anim[anim_str].time = 0f;
		anim.Play(anim_str);
	}
	/// <summary>
	/// Resets the named clip, but Stop halts every clip on the Animation.
	/// </summary>
	public virtual void stopAnimation(Animation anim,string anim_str){
		anim[anim_str].speed = 1.0f;
		anim[anim_str].time = 0f;
		anim.Stop();
	}

	public virtual bool checkIsPlayAnimation(Animation anim,string anim_str){
		bool status_true = true;
		bool status = false;
		if(status_true == anim.IsPlaying(anim_str)) status = true;
		return status;
	}

	public virtual void enabledAnimation(Animation anim,string anim_str,bool flag){
		anim[anim_str].enabled = flag;
	}

	/// <summary>
	/// PlayerPrefs returns 0 for a missing "check" key, so a fresh install takes the reset branch;
	/// a missing key in the continue branch also reads as 0.
	/// </summary>
	public virtual void loadData(){
        int loop;
		int data_check;
		data_check = PlayerPrefs.GetInt("check");
		if(data_check == 0){
			Debug.Log("=== RESET DATA ===");
			PlayerPrefs.SetInt("check",1);
			data_volume = 1;
			data_is_review = 0;
			data_stage = 0;
			data_hint_count = 0;
			data_map_look_count = 0;
			data_player_on = 0;
			data_player_x = 0;
			data_player_y = 0;
			data_warp_out_stage = 0;
			data_warp_out_index = 0;
			for(loop = 0; loop < 8; loop++){
				data_marker_on[loop] = 0;
				data_marker_up[loop] = 0;
				data_marker_down[loop] = 0;
				data_marker_left[loop] = 0;
				data_marker_right[loop] = 0;
			}
			for(loop = 0; loop < DataCode.MAP_MAX * 8; loop++){
				data_map[loop] = false;
			}
		}else{
			Debug.Log("=== CONTINUE DATA ===");
			data_volume = PlayerPrefs.GetFloat("data_volume");
			data_is_review = PlayerPrefs.GetInt("data_is_review");
			data_hint_count = PlayerPrefs.GetInt("data_hint_count");
			data_map_look_count = PlayerPrefs.GetInt("data_map_look_count");
			data_stage = PlayerPrefs.GetInt("data_stage");
			data_player_on = PlayerPrefs.GetInt("data_player_on");
			data_player_x = PlayerPrefs.GetFloat("data_player_x");
			data_player_y = PlayerPrefs.GetFloat("data_player_y");
			data_warp_out_stage = PlayerPrefs.GetInt("data_warp_out_stage");
			data_warp_out_index = PlayerPrefs.GetInt("data_warp_out_index");
			for(loop = 0; loop < 8; loop++){
				data_marker_on[loop] = PlayerPrefs.GetInt("data_marker_on["+loop+"]");
				data_marker_up[loop] = PlayerPrefs.GetInt("data_marker_up["+loop+"]");
				data_marker_down[loop] = PlayerPrefs.GetInt("data_marker_down["+loop+"]");
				data_marker_left[loop] = PlayerPrefs.GetInt("data_marker_left["+loop+"]");
				data_marker_right[loop] = PlayerPrefs.GetInt("data_marker_right["+loop+"]");
			}
			data_map = PlayerPrefsX.GetBoolArray("data_map");
		}
	}

	/// <summary>
	/// Returns true when saving was skipped and false after writing; it does not call
	/// PlayerPrefs.Save.
	/// </summary>
	public virtual bool saveData(){
		int loop;
		bool status = false;

		if(DEBUG_RESET_SAVE) status = true;

		if(status == false){
			Debug.Log("=== SAVE DATA ===");
			PlayerPrefs.SetInt("check",1);
			PlayerPrefs.SetFloat("data_volume",data_volume);
			PlayerPrefs.SetInt("data_is_review",data_is_review);
			PlayerPrefs.SetInt("data_hint_count",data_hint_count);
			PlayerPrefs.SetInt("data_map_look_count",data_map_look_count);
			PlayerPrefs.SetInt("data_stage",data_stage);
			PlayerPrefs.SetInt("data_player_on",data_player_on);
			PlayerPrefs.SetFloat("data_player_x",data_player_x);
			PlayerPrefs.SetFloat("data_player_y",data_player_y);
			PlayerPrefs.SetInt("data_warp_out_stage",data_warp_out_stage);
			PlayerPrefs.SetInt("data_warp_out_index",data_warp_out_index);
			for(loop = 0; loop < 8; loop++){
				PlayerPrefs.SetInt("data_marker_on["+loop+"]",data_marker_on[loop]);
				PlayerPrefs.SetInt("data_marker_up["+loop+"]",data_marker_up[loop]);
				PlayerPrefs.SetInt("data_marker_down["+loop+"]",data_marker_down[loop]);
				PlayerPrefs.SetInt("data_marker_left["+loop+"]",data_marker_left[loop]);
				PlayerPrefs.SetInt("data_marker_right["+loop+"]",data_marker_right[loop]);
			}
			PlayerPrefsX.SetBoolArray("data_map",data_map);
		}

		return status;
	}

	/// <summary>
	/// With TRAP_CENTER_COUNT 5, trap_count 0 to 3 shows smart banner slot 1, and at 4 the center
	/// overlay is scheduled after TRAP_TIME seconds. The interstitial counter only moves on regular
	/// shows: with INTERSTITIAL_COUNT 3 the third regular show displays it and resets the count.
	/// </summary>
	public virtual void showTrap(){
		bool status_true = true;

		if(status_true == trap_flag) return;
		trap_flag = true;

		if(trap_count < DataCode.TRAP_CENTER_COUNT - 1){
			if(!DEBUG_NO_AD) GameObject.Find("AdMobSmartBannerCode").SendMessage("show",1);
		}else{
			trap_center_flag = true;
			Invoke("invokeShowTrap",DataCode.TRAP_TIME);
		}

		if(!trap_center_flag){
			if(interstitial_count < DataCode.INTERSTITIAL_COUNT - 1){
				interstitial_count++;
			}else{
				interstitial_load = false;
				interstitial_count = 0;
		    	GameObject.Find("AdMobInterstitialCode").SendMessage("show");
			}
		}

    	GameObject.Find("AdMobBannerCode").SendMessage("hide");
	}
	/// <summary>
	/// Called through Invoke by name from showTrap, so renaming it breaks the delayed show.
	/// </summary>
	public virtual void invokeShowTrap(){
    	objectTrapCenterBase.SetActive(true);
		if(!DEBUG_NO_AD) GameObject.Find("AdMobSmartBannerCode").SendMessage("show",0);
	}

	/// <summary>
	/// After a regular show, slot 1 is hidden, and every TRAP_REFLESH_COUNT-th hide also rebuilds
	/// it. After a center show, trap_count restarts at a random value from 0 to
	/// TRAP_CENTER_COUNT_RAND inclusive (int Range excludes its max); with RAND 2 the next cycle
	/// starts at 0, 1 or 2.
	/// </summary>
	public virtual void hideTrap(){
		if(false == trap_flag) return;
		trap_flag = false;

		if(trap_count < DataCode.TRAP_CENTER_COUNT - 1){
			if(trap_reflesh_count < DataCode.TRAP_REFLESH_COUNT - 1){
				GameObject.Find("AdMobSmartBannerCode").SendMessage("hide",1);
				trap_reflesh_count++;
			}else{
				GameObject.Find("AdMobSmartBannerCode").SendMessage("hide",1);
				GameObject.Find("AdMobSmartBannerCode").SendMessage("destroy",1);
				GameObject.Find("AdMobSmartBannerCode").SendMessage("init",1);
				trap_reflesh_count = 0;
			}
			trap_count++;
		}else{
			trap_count = Random.Range(0,DataCode.TRAP_CENTER_COUNT_RAND + 1);
		}

		if(!DEBUG_NO_AD) GameObject.Find("AdMobBannerCode").SendMessage("show");
	}

	/// <summary>
	/// Opens on the select view; changeReview swaps to the star view and hideReview hides both.
	/// </summary>
	public virtual void showReview(){
		review_flag = true;
    	objectReviewSelectBase.SetActive(true);
    	objectReviewStarBase.SetActive(false);
	}

	public virtual void changeReview(){
    	objectReviewSelectBase.SetActive(false);
    	objectReviewStarBase.SetActive(true);
	}

	public virtual void hideReview(){
    	objectReviewSelectBase.SetActive(false);
    	objectReviewStarBase.SetActive(false);
	}

	/// <summary>
	/// The review mark is saved before leaving the app for the store.
	/// </summary>
	public virtual void reviewCall(){
		data_is_review = 1;
		saveData();
    	Application.OpenURL(DataCode.ANDROID_STORE_URL);
	}

	/// <summary>
	/// With an empty texture_str only text is shared; otherwise text and image are sent to
	/// AndroidImageShare before share is sent.
	/// </summary>
	public virtual void shareCall(string str,string texture_str){
		str = str.Replace("<url>",DataCode.ANDROID_STORE_URL);
		if(texture_str == string.Empty){
    		SocialConnector.Share(str, " ");
		}else{
    		GameObject.Find("AndroidImageShare").SendMessage("setText",str);
    		GameObject.Find("AndroidImageShare").SendMessage("setImage",texture_str);
			GameObject.Find("AndroidImageShare").SendMessage("share");
    	}
	}

	/// <summary>
	/// Sends "GameProgress" with a single key, for example event 3 gives "progress_3" set to true.
	/// </summary>
	public virtual void sendUnityAnalytics(int @event){
	    var _params = new Dictionary<string, object>();
		_params.Add("progress_"+@event,true);
	    UnityEngine.Analytics.Analytics.CustomEvent("GameProgress", _params);
	}
}
