/*
 * Loads the game's data tables as JSON and copies the values into DataCode's static tables and
 * strings. The source is a WWW request when USE_SERVER is true, or the Resources text asset
 * "Datas/dataJson" otherwise. The result is reported through the static connection_status rather
 * than a return value, so other code polls it. It moves from CONNECTION_NULL to CONNECTION_START
 * and then to CONNECTION_SUCCESS or CONNECTION_ERROR, and connectionNull sets it back to
 * CONNECTION_NULL. startWWWTimeout is a separate coroutine that waits on a request and copies its
 * progress into connection_progress.
 */
using UnityEngine;
using System.Collections;

public class ConnectionCode : MonoBehaviour {

//#################################
// パブリック変数宣言部
//#################################
	public static int connection_status = 0;
	/// <summary>
	/// Because this is a const false, connectionDataTable takes the Resources branch and never
	/// touches the network.
	/// </summary>
	public const bool USE_SERVER = false;
	public const string API_OUT_DATA = "http://www.game-data.example/PixelMap2/php/dataJson.txt";
	public static MainProcessCode mainProcessCode;
	public const int CONNECTION_NULL = 0;
	public const int CONNECTION_START = 1000;
	public const int CONNECTION_SUCCESS = 2000;
	public const int CONNECTION_ERROR = 3000;
	public static float connection_progress;

	void Start() {
		mainProcessCode = (MainProcessCode)GameObject.Find( "System/MainProcessCode" ).GetComponent(typeof(MainProcessCode));
	}
	
	/// <summary>
	/// Meant to run through StartCoroutine. With USE_SERVER false nothing yields until the final
	/// yield break, so the whole load finishes in the first step.
	/// </summary>
	public IEnumerator connectionDataTable() {

		int i = 0;
		
		connection_status = CONNECTION_START;

		WWW www = null;
		TextAsset textAsset = null;
		if (USE_SERVER) {
			www = new WWW(API_OUT_DATA);

		    yield return www;
		    
		} else {
			// 疑似サーバー処理
			textAsset = Instantiate(Resources.Load( "Datas/dataJson" )) as TextAsset;
		}

		
		// Every backslash is stripped from the text before parsing. Any exception marks
		// CONNECTION_ERROR, such as a missing key (KeyNotFoundException) or a value that is not a
		// dictionary, which gives null and then a NullReferenceException. Values copied before the
		// failure stay in DataCode, so the tables can be partly filled.
		try {
			// WWWロードエラーチェック
			string json_str = string.Empty;
			if (USE_SERVER) {
				if (!string.IsNullOrEmpty(www.error)) {
				    // The exception is thrown only to reach the shared catch path that sets
				    // CONNECTION_ERROR.
				    throw new System.Exception();
				}
				json_str = www.text;
			} else {
				json_str = textAsset.text;
			}
			
			// json整形
			json_str = json_str.Replace ("\\", string.Empty);

			// -------------------------
			// テーブル保存処理
			// -------------------------
			System.Collections.Generic.Dictionary<string, object> dict = (System.Collections.Generic.Dictionary<string, object>)MiniJSON_Old.Json.Deserialize(json_str);

			System.Collections.Generic.Dictionary<string, object> dict_warps = dict["Warps"] as System.Collections.Generic.Dictionary<string, object>;
			// Keys element0 to element127 must all exist. Element 3, for example, fills slots
			// 3*8+0 to 3*8+4, which is 24 to 28. Columns 5 to 7 of each row are not written here.
			for (i = 0; i < DataCode.DATA_WARP_MAX; i++) {
				System.Collections.Generic.Dictionary<string, object> dict_warps_element = dict_warps["element" + i] as System.Collections.Generic.Dictionary<string, object>;
				DataCode.DATA_TABLE_WARP[i * DataCode.DATA_WARP_ROW + 0] = dict_warps_element["INDEX"] as string;
				DataCode.DATA_TABLE_WARP[i * DataCode.DATA_WARP_ROW + 1] = dict_warps_element["IN_MAP"] as string;
				DataCode.DATA_TABLE_WARP[i * DataCode.DATA_WARP_ROW + 2] = dict_warps_element["IN_INDEX"] as string;
				DataCode.DATA_TABLE_WARP[i * DataCode.DATA_WARP_ROW + 3] = dict_warps_element["OUT_MAP"] as string;
				DataCode.DATA_TABLE_WARP[i * DataCode.DATA_WARP_ROW + 4] = dict_warps_element["OUT_INDEX"] as string;
			}

			System.Collections.Generic.Dictionary<string, object> dict_hints = dict["Hints"] as System.Collections.Generic.Dictionary<string, object>;
			// Element i goes to slots i*4 and i*4+1, so element 15 fills 60 and 61.
			for (i = 0; i < DataCode.DATA_HINT_MAX; i++) {
				System.Collections.Generic.Dictionary<string, object> dict_hints_element = dict_hints["element" + i] as System.Collections.Generic.Dictionary<string, object>;
				DataCode.DATA_TABLE_HINT[i * DataCode.DATA_HINT_ROW + 0] = dict_hints_element["INDEX"] as string;
				DataCode.DATA_TABLE_HINT[i * DataCode.DATA_HINT_ROW + 1] = dict_hints_element["HINT"] as string;
			}
			
			// A missing key throws, while a value that is not a string is stored as null.
			DataCode.IOS_STORE_URL = dict["ios_store_url"] as string;
			DataCode.ANDROID_STORE_URL = dict["android_store_url"] as string;
			DataCode.IOS_REVIEW_URL = dict["ios_review_url"] as string;
			DataCode.ANDROID_REVIEW_URL = dict["android_review_url"] as string;
			DataCode.LOCAL_PUSH_SHORT = dict["local_push_short"] as string;
			DataCode.LOCAL_PUSH_MIDIUM = dict["local_push_midium"] as string;
			DataCode.LOCAL_PUSH_LONG = dict["local_push_long"] as string;
			DataCode.SOCIAL_MESSAGE = dict["social_message"] as string;

			// 接続完了
			connection_status = CONNECTION_SUCCESS;

		} catch (System.Exception error) {
			// 接続失敗
			connection_status = CONNECTION_ERROR;
		}
		
		// 通信時WWWメモリ開放
		if (www != null) {
			// Reached after both success and failure, so a server request is always released once
			// parsing has finished or failed.
			www.Dispose();
	    	www = null;
			System.GC.Collect();
		}

		yield break;
	}

	public IEnumerator startWWWTimeout(WWW www, float timeout) {
		// タイムアウト開始
	    float requestTime = Time.time;

	    while(!www.isDone){  // 読込完了まで待つ
	        connection_progress = www.progress;
			// A progress within float tolerance of 0.5 is stored as 0 instead.
			if (Mathf.Approximately(connection_progress, 0.5f)) {
				connection_progress = 0;
			}

	        if(www.isDone){
		        Debug.Log("www isDone");
	            break;
	        } else if(Time.time - requestTime >= timeout){
		        Debug.Log("www Timeout");
	            break; // タイムアウト
	        }
			yield return null;
		}

		// Waits one more frame before the coroutine ends.
		yield return null;
	}
	
	public void connectionNull() {
		connection_status = CONNECTION_NULL;
	}
	
	public float connectionProgress() {
		// Returns the last value written by startWWWTimeout or resetConnectionProgress.
		return connection_progress;
	}
	
	public void resetConnectionProgress() {
		connection_progress = 0;
	}
	
	void Main() {
		
	}
}
