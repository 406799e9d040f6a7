/*
 * Runs the ending screen. init clears the previous screen through MainProcessCode and switches the
 * main state to STATE_ENDING. It then spawns the ending prefab, starts its "ending" animation and
 * replaces the music with the ending sound. process handles a popup tracked by the static
 * popupFinish flag: cancel opens it once the ending animation has stopped, and submit while it is
 * open closes it and requests STATE_INTRO. destroy removes the prefab instance.
 */
using UnityEngine;

public class EndingCode : MonoBehaviour {

	//#################################
	// パブリック変数宣言部
	//#################################
	public static MainProcessCode mainProcessCode;
	public static GameObject objectEndingBase;
	/// <summary>
	/// True while the finish popup is open. Static, so it is shared and reset in init and process.
	/// </summary>
	public static bool popupFinish = false;
	
	void Start() {
		mainProcessCode = (MainProcessCode)GameObject.Find( "System/MainProcessCode" ).GetComponent(typeof(MainProcessCode));
	}

	public void init() {
		mainProcessCode.destroyAll();
		
		MainProcessCode.main_state = MainProcessCode.STATE_ENDING;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;

		objectEndingBase = Instantiate(Resources.Load<GameObject>( "Prefabs/prefabEndingBase" )) as GameObject;
		// The popup object is active, but its anim/base child starts hidden.
		objectEndingBase.transform.FindChild("popupFinish").gameObject.SetActive(true);
		objectEndingBase.transform.FindChild("popupFinish/anim/base").gameObject.SetActive(false);
		popupFinish = false;

		mainProcessCode.setAnimation(objectEndingBase.transform.FindChild("anim/base/anim").GetComponent(typeof(Animation)) as Animation, "ending");
		SoundCode.stopBGM();
		SoundCode.playSE(SoundCode.ENDING, true);
	}
	
	public void destroy() {
		Destroy(objectEndingBase);
		objectEndingBase = null;
		Resources.UnloadAsset(objectEndingBase);
	}
	
	public void process() {
		// Always true; it is used only as the value the flag and inputs are compared with.
		bool popup_status = true;

		// ポップアップ処理
		// それ以外処理
		if (popupFinish == popup_status) {
			
			// ポップアップ処理
			// ポップアップ内
			if (popup_status == mainProcessCode.checkInput(MainProcessCode.INPUT_SUBMIT)) {
				SoundCode.playSE(SoundCode.CURSOR, true);
				
				// ポップアップクローズ
				popupFinish = false;
				mainProcessCode.setAnimation(objectEndingBase.transform.FindChild("popupFinish/anim").GetComponent(typeof(Animation)) as Animation, "popup_out");
				mainProcessCode.hideTrap();
				// hideTrap here pairs with the showTrap call made when the popup opened.
				mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO, 0);
			}

		} else {
			// ポップアップ制御
			if (popup_status == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL)
			&&  !mainProcessCode.checkIsPlayAnimation(objectEndingBase.transform.FindChild("anim/base/anim").GetComponent(typeof(Animation)) as Animation, "ending")) {
				
				// ポップアップオープン
				SoundCode.playSE(SoundCode.CURSOR, true);
				// Reached only when cancel is pressed after the "ending" animation has stopped
				// playing, so the popup cannot open during the ending.
				popupFinish = true;
				mainProcessCode.setAnimation(objectEndingBase.transform.FindChild("popupFinish/anim").GetComponent(typeof(Animation)) as Animation, "popup_in");
				mainProcessCode.showTrap();
			}
		}
	}
	
	void Main() {
		
	}
}
