/*
 * Holds game-wide static settings and two flat string tables, DATA_TABLE_WARP and DATA_TABLE_HINT,
 * which ConnectionCode fills from JSON. Each table stores one record per fixed-width row, and the
 * getData methods read a column at index*ROW + column, parsing numbers with int.Parse. The store
 * and review URLs and push texts start with built-in defaults, and ConnectionCode's load
 * overwrites them along with SOCIAL_MESSAGE.
 */
using UnityEngine;

public class DataCode : MonoBehaviour {

//#################################
// パブリック変数宣言部
//#################################

	//サーバー情報
	public static string IOS_STORE_URL = "http://www.yahoo.ne.jp";
	public static string ANDROID_STORE_URL = "http://www.goo.ne.jp";
	public static string IOS_REVIEW_URL = "http://www.yahoo.ne.jp";
	public static string ANDROID_REVIEW_URL = "http://www.goo.ne.jp";
	public static string LOCAL_PUSH_SHORT = "脱出できた？えっ、ウソ、、、！？";
	public static string LOCAL_PUSH_MIDIUM = "こないだの何だコレの謎解けた？";
	public static string LOCAL_PUSH_LONG = "何だコレな脱出の結末見たくないんかぃ！";

	//ゲーム参数
	public static int TRAP_CENTER_COUNT = 7;
	public static int TRAP_CENTER_COUNT_RAND = 2;
	public static int TRAP_REFLESH_COUNT = 2;
	public static float TRAP_TIME = 0.5f; 
	public static int INTERSTITIAL_COUNT = 30; 
	public static float HINT_OPEN_TIME = 30.0f; 
	public static float MAP_CHANGE_TO_OPEN_HINT_TIME = 1.0f; 
	
	public const int MAP_X = 64;
	public const int MAP_Y = 64;
	/// <summary>
	/// 64 × 64 gives 4096 cells. It is static readonly, not const.
	/// </summary>
	public readonly static int MAP_MAX = (MAP_X * MAP_Y);
	public const int STAGE_MAX = 8;			// 0〜8:マップ(root判定用)
	public const int COLOR_MAX = 32;
	public const int WARP_MAX = 16;
	public const int CELL_MAX = 100;
	public const int HAVE_ITEM_MAX = 10;
	// Effects 0 to 3 are the ones SoundCode loads; the cursor sound is effect 0.
	public const int SE_CARSOR_OK = 0;
	public const int SE_CARSOR_MOVE = 0;
	public static int OSUSUME = 0;

	public static int REVIEW_TO_MAP = 1;
	public static int REVIEW_TO_MAP_COUNT = 3;


	public static string SOCIAL_MESSAGE = string.Empty;
	
	/// <summary>
	/// 1024 slots is DATA_WARP_MAX 128 × DATA_WARP_ROW 8. The hint table's 64 slots is 16 × 4.
	/// </summary>
	public static string[] DATA_TABLE_WARP = new string[1024];
	public static string[] DATA_TABLE_HINT = new string[64];
	
	public const int DATA_WARP_MAX = 128;
	/// <summary>
	/// A row is 8 wide, but only columns 0 to 4 are filled and read in the shown code.
	/// </summary>
	public const int DATA_WARP_ROW = 8;
	public const int DATA_HINT_MAX = 16;
	public const int DATA_HINT_ROW = 4;
	
	/// <summary>
	/// index is a record number from 0 to 127, so index 2 reads slot 16. int.Parse throws a
	/// FormatException on an empty slot, so a row that was never filled throws here.
	/// </summary>
	public static int getDataWarp_INDEX(int index){
		return int.Parse (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+0]);
	}
	public static int getDataWarp_IN_MAP(int index){
		// The one getter that tolerates an empty slot: an empty IN_MAP gives -1 instead of being
		// parsed.
		return (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+1] == string.Empty) ? -1 : int.Parse (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+1]);
	}
	public static int getDataWarp_IN_INDEX(int index){
		return int.Parse (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+2]);
	}
	public static int getDataWarp_OUT_MAP(int index){
		return int.Parse (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+3]);
	}
	public static int getDataWarp_OUT_INDEX(int index){
		return int.Parse (DataCode.DATA_TABLE_WARP[index*DataCode.DATA_WARP_ROW+4]);
	}

	public static int getDataHint_INDEX(int index){
		return int.Parse (DataCode.DATA_TABLE_HINT[index*DataCode.DATA_HINT_ROW+0]);
	}
	public static string getDataHint_HINT(int index){
		// Returns the raw string, which stays empty if the row was never loaded.
		return DataCode.DATA_TABLE_HINT[index*DataCode.DATA_HINT_ROW+1];
	}
	
	void Start() {
		int i;
		// Clears all 1024 warp slots and all 64 hint slots to empty strings, so unloaded entries
		// are empty rather than null.
		for (i = 0; i < DataCode.DATA_WARP_MAX*DataCode.DATA_WARP_ROW; i++) {
			DataCode.DATA_TABLE_WARP[i] = string.Empty;
		}
		for (i = 0; i < DataCode.DATA_HINT_MAX*DataCode.DATA_HINT_ROW; i++) {
			DataCode.DATA_TABLE_HINT[i] = string.Empty;
		}
	}

	void Main() {

	}

}
