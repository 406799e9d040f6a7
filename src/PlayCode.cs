/*
 * Runs the playing screen of a grid platformer. setGame builds a stage from a 64-wide data image
 * plus a colour image, and destroyGame tears it down. process advances one frame: it handles open
 * popups, touch walking and jumping, gravity, lifts, warps, gold, falling out, the hint countdown
 * and the camera. All state lives in static fields shared with MainProcessCode. Start must run
 * before init, and init before process, because every method goes through mainProcessCode and the
 * objects init looks up. makeSaveData copies the live position, camera markers and opened cells
 * into MainProcessCode's save fields before each saveData call.
 */
using UnityEngine;

[System.Serializable]
public partial class PlayCode : MonoBehaviour
{
	/// <summary>
	/// Upper bound on the extra pull-back that setCamera adds on top of its fixed 5 units behind
	/// the player.
	/// </summary>
	[System.NonSerialized]
	public const double CAMERA_DISTANCE_MAX = 15.0;
	/// <summary>
	/// Set by Start from the scene object System/MainProcessCode; init and every later method call
	/// through it.
	/// </summary>
	[System.NonSerialized]
	public static MainProcessCode mainProcessCode;
	/// <summary>
	/// Solid cell cloned for white data pixels, the only cells that get map value 0.
	/// </summary>
	public GameObject prefabCubeBase;
	/// <summary>
	/// Cell cloned for coloured data pixels; the player is drawn in front of these.
	/// </summary>
	public GameObject prefabCubeForWallBase;
	/// <summary>
	/// Marker cloned onto each red cell; up to 16 per stage.
	/// </summary>
	public GameObject prefabWarpBase;
	/// <summary>
	/// Marker cloned onto each cell that the warp table names as an exit into the current stage.
	/// </summary>
	public GameObject prefabOutBase;
	/// <summary>
	/// Lift cloned from lift source cells every 6 seconds while the stage is running.
	/// </summary>
	public GameObject prefabEleBase;
	public GameObject prefabGoldBase;
	/// <summary>
	/// Only element 0 is read, as the template that getColorIndex clones for each new picture
	/// colour; the constructor sizes the array to 3.
	/// </summary>
	public Material[] materialCubeBase;
	/// <summary>
	/// UI root cloned from Prefabs/prefabPlayBase in init; the popups, the completion text and the
	/// warp fade animation are found under it by path.
	/// </summary>
	[System.NonSerialized]
	public static GameObject objectPlayBase;
	[System.NonSerialized]
	public static GameObject objectMainCamera;
	/// <summary>
	/// Player root holding the CharacterController and the anim/base/chara model whose z scale
	/// flips with direction.
	/// </summary>
	[System.NonSerialized]
	public static GameObject objectPlayerBase;
	/// <summary>
	/// Probe objects that setObjects moves to fixed offsets from the player on each frame; process
	/// only reads the hit fields tied to them.
	/// </summary>
	[System.NonSerialized]
	public static GameObject objectPlayerMapHit;
	[System.NonSerialized]
	public static GameObject objectPlayerLeftSideHit;
	[System.NonSerialized]
	public static GameObject objectPlayerRightSideHit;
	[System.NonSerialized]
	public static GameObject objectPlayerLeftSideUpperHit;
	[System.NonSerialized]
	public static GameObject objectPlayerRightSideUpperHit;
	[System.NonSerialized]
	public static GameObject objectPlayerUnderHit;
	[System.NonSerialized]
	public static GameObject objectPlayerMapObjectHit;
	/// <summary>
	/// Objects that setObjects moves to the integer camera_marker_* coordinates; setCamera sizes
	/// its pull-back from the distances between them.
	/// </summary>
	[System.NonSerialized]
	public static GameObject objectCameraMarkerUp;
	[System.NonSerialized]
	public static GameObject objectCameraMarkerDown;
	[System.NonSerialized]
	public static GameObject objectCameraMarkerLeft;
	[System.NonSerialized]
	public static GameObject objectCameraMarkerRight;
	/// <summary>
	/// Results of the two downward raycasts taken just inside each side of the player in process.
	/// </summary>
	[System.NonSerialized]
	public static RaycastHit hit0;
	[System.NonSerialized]
	public static RaycastHit hit1;
	/// <summary>
	/// Set to 1 when the matching raycast finds something within 2 units below; reset to 0 before
	/// each cast.
	/// </summary>
	[System.NonSerialized]
	public static int ray0_is_ground;
	[System.NonSerialized]
	public static int ray1_is_ground;
	[System.NonSerialized]
	public static CharacterController playerController;
	/// <summary>
	/// One object per cell, placed at (x, -y, 0) for cell y * 64 + x; because positions depend only
	/// on the index, a cell's position is the same in every stage.
	/// </summary>
	[System.NonSerialized]
	public static GameObject[] objectCube = new GameObject[DataCode.MAP_MAX];
	[System.NonSerialized]
	public static GameObject[] objectWarp = new GameObject[16];
	[System.NonSerialized]
	public static GameObject[] objectOut = new GameObject[16];
	/// <summary>
	/// Live lifts; a null slot is free, and spawning takes the lowest free slot.
	/// </summary>
	[System.NonSerialized]
	public static GameObject[] objectEle = new GameObject[32];
	[System.NonSerialized]
	public static GameObject[] objectGold = new GameObject[8];
	/// <summary>
	/// Parallel to use_color32: slot n holds a clone of materialCubeBase[0] tinted with
	/// use_color32[n].
	/// </summary>
	[System.NonSerialized]
	public static Material[] materialCube = new Material[32];
	/// <summary>
	/// Popup flags; process serves at most one a frame, in the order config, review check, move
	/// check, hint, congratulations, and runs the stage only when all are false.
	/// </summary>
	[System.NonSerialized]
	public static bool popupConfig;
	[System.NonSerialized]
	public static bool popupReviewCheck;
	[System.NonSerialized]
	public static bool popupMoveCheck;
	[System.NonSerialized]
	public static bool popupHint;
	[System.NonSerialized]
	public static bool popupCongra;
	/// <summary>
	/// Seconds left before setObjects ends the jump animation and returns to the wait or walk
	/// animation.
	/// </summary>
	[System.NonSerialized]
	public static float chara_jump_timer;
	[System.NonSerialized]
	public static int input_flag;
	/// <summary>
	/// jump_on is 1 while a jump arc runs. jump_type picks its speed (0 tap jump, 1 one-cell hop, 2
	/// higher hop), and jump_timer is the sine table angle, running from 90 to 270.
	/// </summary>
	[System.NonSerialized]
	public static int jump_on;
	[System.NonSerialized]
	public static int jump_type;
	[System.NonSerialized]
	public static double jump_timer;
	/// <summary>
	/// walk_on is 1 while a drag keeps the player moving; walk_type 0 walks left and 1 walks right,
	/// and stays set after the walk stops.
	/// </summary>
	[System.NonSerialized]
	public static int walk_on;
	[System.NonSerialized]
	public static int walk_type;
	/// <summary>
	/// Horizontal camera offset: walking left pushes it toward +7 and walking right toward -7, at
	/// 15 per second; it is not reset when walking stops.
	/// </summary>
	[System.NonSerialized]
	public static double walk_look;
	/// <summary>
	/// Angle in whole degrees and length in 16-by-9 screen units of the last drag that passed the
	/// 0.25 threshold.
	/// </summary>
	[System.NonSerialized]
	public static int input_kakudo;
	[System.NonSerialized]
	public static double input_distance;
	/// <summary>
	/// Frame time captured once at the start of process, so that setObjects and setCamera use the
	/// same step as the movement code.
	/// </summary>
	[System.NonSerialized]
	public static double copy_delta_time;
	/// <summary>
	/// Integer world coordinates of the camera bounds for the current stage; saved per stage by
	/// makeSaveData and restored by setGame.
	/// </summary>
	[System.NonSerialized]
	public static int camera_marker_up;
	[System.NonSerialized]
	public static int camera_marker_down;
	[System.NonSerialized]
	public static int camera_marker_left;
	[System.NonSerialized]
	public static int camera_marker_right;
	/// <summary>
	/// Current extra pull-back; it is never reset here, so it carries over across stage changes.
	/// </summary>
	[System.NonSerialized]
	public static double camera_distance;
	/// <summary>
	/// Index of the cell each side probe touches, or -1 for none; process clears these at the end
	/// of each call that has no popup open.
	/// </summary>
	[System.NonSerialized]
	public static int player_left_side_hit_index;
	[System.NonSerialized]
	public static int player_right_side_hit_index;
	[System.NonSerialized]
	public static int player_left_side_upper_hit_index;
	[System.NonSerialized]
	public static int player_right_side_upper_hit_index;
	/// <summary>
	/// 1 while the probe 0.75 below the player touches something; it counts as standing, alongside
	/// CharacterController.isGrounded.
	/// </summary>
	[System.NonSerialized]
	public static int player_under_hit;
	[System.NonSerialized]
	public static int player_warp_hit_index;
	[System.NonSerialized]
	public static int player_gold_hit_index;
	[System.NonSerialized]
	public static int player_ele_hit_index;
	/// <summary>
	/// Number of non-black cells in the stage, the denominator of the completion rate.
	/// </summary>
	[System.NonSerialized]
	public static int complete_max;
	/// <summary>
	/// Countdown between completion text refreshes; it starts at 0, so the first process call
	/// refreshes at once.
	/// </summary>
	[System.NonSerialized]
	public static float complete_update_timer;
	/// <summary>
	/// Cooldown of DataCode.HINT_OPEN_TIME; setGame starts a new hint countdown only once this has
	/// reached 0.
	/// </summary>
	[System.NonSerialized]
	public static float hint_open_timer;
	/// <summary>
	/// Countdown to the next hint popup; while it is above 0, touch input and the popup buttons of
	/// the stage are ignored.
	/// </summary>
	[System.NonSerialized]
	public static float map_change_to_open_hint_timer;
	/// <summary>
	/// Delay for the two warp steps, sub_state 1 and 2, and the warp hit value captured when the
	/// warp began.
	/// </summary>
	[System.NonSerialized]
	public static float warp_timer;
	[System.NonSerialized]
	public static int warp_in_index;
	/// <summary>
	/// Delay for the return steps, sub_state 3 and 4; type 0 returns to the last warp exit, type 1
	/// restarts stage 0 at its start cell.
	/// </summary>
	[System.NonSerialized]
	public static float warp_out_timer;
	[System.NonSerialized]
	public static int warp_out_type;
	/// <summary>
	/// Length of the gold zoom, sub_state 5, and the objectGold slot that is hidden when the
	/// congratulations popup closes.
	/// </summary>
	[System.NonSerialized]
	public static float gold_timer;
	[System.NonSerialized]
	public static int gold_index;
	/// <summary>
	/// Lift sources, one per blue or cyan cell: type 0 for blue lifts that rise, type 1 for cyan
	/// lifts that move right. ele_timer counts down to the next spawn.
	/// </summary>
	[System.NonSerialized]
	public static int[] ele_on = new int[8];
	[System.NonSerialized]
	public static int[] ele_type = new int[8];
	[System.NonSerialized]
	public static float[] ele_timer = new float[8];
	[System.NonSerialized]
	public static int[] ele_index = new int[8];
	[System.NonSerialized]
	public static Vector2[] ele_start_pos = new Vector2[8];
	/// <summary>
	/// Lift end points, one per magenta cell; a lift within 1 unit of any of them is destroyed.
	/// </summary>
	[System.NonSerialized]
	public static int[] end_ele_on = new int[8];
	[System.NonSerialized]
	public static Vector2[] end_ele_pos = new Vector2[8];
	/// <summary>
	/// Red cells of the stage: warp_on marks used slots and warp_index holds each red cell's index.
	/// </summary>
	[System.NonSerialized]
	public static int[] warp_on = new int[16];
	[System.NonSerialized]
	public static int[] warp_index = new int[16];
	/// <summary>
	/// 0 for solid white cells, 1 for every other cell; the hop checks treat any nonzero cell above
	/// a wall as free space.
	/// </summary>
	[System.NonSerialized]
	public static int[] map = new int[DataCode.MAP_MAX];
	/// <summary>
	/// Whether each cell has been opened. It controls the cell's renderer and counts toward
	/// completion, and is loaded from and saved to the stage's slice of MainProcessCode.data_map.
	/// </summary>
	[System.NonSerialized]
	public static bool[] map_open = new bool[DataCode.MAP_MAX];
	/// <summary>
	/// Distinct colours seen in the colour image so far, at most 32, compared on r, g and b only.
	/// </summary>
	[System.NonSerialized]
	public static int use_color32_count;
	[System.NonSerialized]
	public static Color32[] use_color32 = new Color32[32];
	/// <summary>
	/// sin of each whole degree 0 to 359, filled by init; the jump arcs index it by the truncated
	/// jump_timer.
	/// </summary>
	[System.NonSerialized]
	public static double[] sin_table = new double[360];
	
    /// <summary>
    /// Gives the inspector array three slots; only slot 0 is ever read.
    /// </summary>
    public PlayCode()
    {
        materialCubeBase = new Material[3];
    }
	
	/// <summary>
	/// Caches the MainProcessCode component that all later calls depend on.
	/// </summary>
	virtual public void	 Start()
	{
		mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
	}
	
	/// <summary>
	/// Enters play: clears whatever MainProcessCode manages, sets the play state, builds the UI
	/// root and looks up the scene objects, then builds the stage and saves once so the save
	/// matches the stage just entered.
	/// </summary>
	virtual public void	 init()
	{
		int i = 0;
		mainProcessCode.destroyAll();
		MainProcessCode.main_state = MainProcessCode.STATE_PLAY;
		MainProcessCode.sub_state = 0;
		MainProcessCode.wait_timer = 0;
		objectPlayBase = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/prefabPlayBase", typeof(GameObject))) as GameObject;
		// Popup roots are switched on but their anim/base children off, so each popup starts
		// closed and appears only when its popup_in animation plays.
		objectPlayBase.transform.FindChild("popupConfig").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupReviewCheck").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupMoveCheck").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupHint").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupCongra").gameObject.SetActive(true);
		objectPlayBase.transform.FindChild("popupConfig/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupReviewCheck/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupMoveCheck/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupHint/anim/base").gameObject.SetActive(false);
		objectPlayBase.transform.FindChild("popupCongra/anim/base").gameObject.SetActive(false);
		objectMainCamera = GameObject.Find("System/3D Camera");
		objectPlayerBase = GameObject.Find("PlayerBase");
		objectPlayerMapHit = GameObject.Find("PlayerMapHit");
		objectPlayerLeftSideHit = GameObject.Find("PlayerLeftSideHit");
		objectPlayerRightSideHit = GameObject.Find("PlayerRightSideHit");
		objectPlayerLeftSideUpperHit = GameObject.Find("PlayerLeftSideUpperHit");
		objectPlayerRightSideUpperHit = GameObject.Find("PlayerRightSideUpperHit");
		objectPlayerUnderHit = GameObject.Find("PlayerUnderHit");
		objectPlayerMapObjectHit = GameObject.Find("PlayerMapObjectHit");
		objectCameraMarkerUp = GameObject.Find("CameraMarkerUp");
		objectCameraMarkerDown = GameObject.Find("CameraMarkerDown");
		objectCameraMarkerLeft = GameObject.Find("CameraMarkerLeft");
		objectCameraMarkerRight = GameObject.Find("CameraMarkerRight");
		playerController = (CharacterController)objectPlayerBase.GetComponent(typeof(CharacterController));
		// Kept off while setGame places the player by setting the transform directly, and switched
		// back on once the stage is built.
		playerController.enabled = false;
		for (i=0;
		i<360;
		i = (i) + (1))
		{
			// One entry per whole degree, in radians. The jump code reads
			// entries 90 to 269, so the curve starts at +1 (rising), passes 0 at 180 and falls
			// toward -1.
			sin_table[i] = Mathf.Sin(Mathf.Deg2Rad * i);
		}
		popupConfig = false;
		popupReviewCheck = false;
		popupMoveCheck = false;
		popupHint = false;
		popupCongra = false;
		// setGame must come before makeSaveData, which reads the player position and markers that
		// setGame has just set.
		setGame(MainProcessCode.data_stage);
		makeSaveData(MainProcessCode.data_stage);
		mainProcessCode.saveData();
		playerController.enabled = true;
		setStatus();
	}
	
	/// <summary>
	/// Tears down the stage objects, then the UI root created in init.
	/// </summary>
	virtual public void	 destroy()
	{
		destroyGame();
		UnityEngine.Object.Destroy(objectPlayBase);
		objectPlayBase = null;
		Resources.UnloadAsset(objectPlayBase);
	}
	
	/// <summary>
	/// Destroys every cell, warp, exit, lift, gold and colour material and empties their slots;
	/// setGame refills them, so the two are always called as a pair when the stage changes.
	/// </summary>
	virtual public void	 destroyGame()
	{
		int i = 0;
		for (i=0;
		i<DataCode.MAP_MAX;
		i = (i) + (1))
		{
			UnityEngine.Object.Destroy(objectCube[i]);
			objectCube[i] = null;
			Resources.UnloadAsset(objectCube[i]);
		}
		for (i=0;
		i<16;
		i = (i) + (1))
		{
			UnityEngine.Object.Destroy(objectWarp[i]);
			objectWarp[i] = null;
			Resources.UnloadAsset(objectWarp[i]);
			UnityEngine.Object.Destroy(objectOut[i]);
			objectOut[i] = null;
			Resources.UnloadAsset(objectOut[i]);
		}
		for (i=0;
		i<32;
		i = (i) + (1))
		{
			UnityEngine.Object.Destroy(objectEle[i]);
			objectEle[i] = null;
			Resources.UnloadAsset(objectEle[i]);
		}
		for (i=0;
		i<8;
		i = (i) + (1))
		{
			UnityEngine.Object.Destroy(objectGold[i]);
			objectGold[i] = null;
			Resources.UnloadAsset(objectGold[i]);
		}
		for (i=0;
		i<32;
		i = (i) + (1))
		{
			UnityEngine.Object.Destroy(materialCube[i]);
			materialCube[i] = null;
			Resources.UnloadAsset(materialCube[i]);
		}
	}
	
	/// <summary>
	/// Builds the stage from its data image, one pixel a cell read top-down: cell y * 64 + x sits at
	/// (x, -y, 0). White is floor, black lies outside the picture, and any other colour is a wall the
	/// player passes in front of; red, green, yellow, blue, cyan and magenta walls also hold a warp,
	/// the start, gold, a lift going up or right, and a lift end point. Then come the warp exits of
	/// the warp table, the player, the probes, the camera markers and the hint timer.
	/// </summary>
	virtual public void	 setGame(int stage)
	{
		// Counters for each kind of special cell; each is also the next free slot in its array, so
		// a stage may hold at most 16 red, 8 yellow, 8 blue plus cyan together, and 8 magenta
		// cells.
		int i = 0;
		int x = 0;
		int y = 0;
		int warp_count = 0;
		int gold_count = 0;
		int ele_count = 0;
		int end_ele_count = 0;
		int out_count = 0;
		int start_index = 0;
		string code = string.Empty;
		((SpriteRenderer)GameObject.Find("Datas/map").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteStage[stage];
		((SpriteRenderer)GameObject.Find("Datas/map_data").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteStageData[stage];
		// pixel gives each cell's display colour and pixelData its kind; the index math reads 64
		// pixels a row, so both images must share that layout.
		Color32[] pixel = ((SpriteRenderer)GameObject.Find("Datas/map").GetComponent(typeof(SpriteRenderer))).sprite.texture.GetPixels32();
		Color32[] pixelData = ((SpriteRenderer)GameObject.Find("Datas/map_data").GetComponent(typeof(SpriteRenderer))).sprite.texture.GetPixels32();
		// Colour slots start over for each stage; destroyGame has already destroyed the materials
		// they pointed to.
		use_color32_count = 0;
		complete_max = 0;
		// Lift timers start at 0, so every lift source spawns its first lift on the first running
		// frame.
		for (i=0; i<8; i++)
		{
			ele_on[i] = 0;
			ele_timer[i] = 0f;
			end_ele_on[i] = 0;
		}
		for (i=0; i<16; i++)
		{
			warp_on[i] = 0;
		}
		for (i=0; i<DataCode.MAP_MAX; i++)
		{
			// For example cell 130 gives x = 2 and y = 2, sits at (2, -2, 0), and reads pixel (63
			// - 2) * 64 + 2 = 3906.
			x = i % 64;
			y = i / 64;
			// Texture rows run bottom-up, so the top row of the image is row 63, as MapCode reads it.
			code = ColorUtility.ToHtmlStringRGB(pixelData[(63 - y) * 64 + x]);
			map_open[i] = MainProcessCode.data_map[i + (stage * DataCode.MAP_MAX)];
			if (code == "000000")
			{
				// No collider and nothing shown, but a warp arrival may still read its position.
				objectCube[i] = new GameObject("objectCube[" + i + "]");
				// Counted as free space by the hop checks.
				map[i] = 1;
			}
			else
			{
				if (code == "FFFFFF")
				{
					objectCube[i] = (GameObject)UnityEngine.Object.Instantiate(prefabCubeBase);
					objectCube[i].name = "objectCube[" + i + "]";
					map[i] = 0;
				}
				 else
				{
					objectCube[i] = (GameObject)UnityEngine.Object.Instantiate(prefabCubeForWallBase);
					objectCube[i].name = "objectWall[" + i + "]";
					map[i] = 1;
				}
				// Only non-black cells count toward completion.
				complete_max = complete_max + 1;
				// The cube's colour comes from the display image, not the data image, so cells of
				// one kind can show different colours.
				objectCube[i].GetComponent<Renderer>().material = materialCube[getColorIndex(pixel[(63 - y) * 64 + x])];
				// Unopened cells exist and collide but stay invisible until something sets their
				// map_open entry.
				objectCube[i].GetComponent<Renderer>().enabled = map_open[i];
			}
			objectCube[i].transform.position = new Vector3(x, -y, 0f);
			// These checks run after the cube is made, so a special cell is still a coloured wall
			// cell with its marker or record added on top.
			if (code == "FF0000")
			{
				objectWarp[warp_count] = makeObject(prefabWarpBase, "objectWarp[" + warp_count + "]", objectCube[i]);
				warp_on[warp_count] = 1;
				warp_index[warp_count] = i;
				warp_count = warp_count + 1;
			}
			if (code == "00FF00")
			{
				// If no green cell exists, start_index stays 0 and the player starts at the
				// top-left cell.
				start_index = i;
			}
			if (code == "FFFF00")
			{
				objectGold[gold_count] = makeObject(prefabGoldBase, "objectGold[" + gold_count + "]", objectCube[i]);
				gold_count = gold_count + 1;
			}
			// Blue and cyan share the lift table; ele_type records which one was seen.
			if (code == "0000FF" || code == "00FFFF")
			{
				ele_on[ele_count] = 1;
				ele_type[ele_count] = (code == "0000FF") ? 0 : 1;
				ele_start_pos[ele_count] = new Vector2(x, -y);
				ele_count = ele_count + 1;
			}
			if (code == "FF00FF")
			{
				end_ele_on[end_ele_count] = 1;
				end_ele_pos[end_ele_count] = new Vector2(x, -y);
				end_ele_count = end_ele_count + 1;
			}
		}
		// Exit markers use this stage's cells, so warp table entries whose OUT_INDEX is a cell of
		// this stage are marked here.
		for (i=0; i<DataCode.DATA_WARP_MAX; i++)
		{
			if ((-1) != DataCode.getDataWarp_IN_MAP(i) && DataCode.getDataWarp_OUT_MAP(i) == stage)
			{
				objectOut[out_count] = makeObject(prefabOutBase, "objectOut[" + out_count + "]", objectCube[DataCode.getDataWarp_OUT_INDEX(i)]);
				out_count = out_count + 1;
			}
		}
		// A saved position wins over the start cell; makeSaveData always sets data_player_on to 1,
		// so only a cleared flag, as in the stage 0 restart, leads to the green cell.
		if (MainProcessCode.data_player_on == 1)
		{
			objectPlayerBase.transform.position = new Vector3(MainProcessCode.data_player_x, MainProcessCode.data_player_y, 0f);
		}
		 else
		{
			objectPlayerBase.transform.position = objectCube[start_index].transform.position;
		}
		// With no saved markers, all four collapse onto the player's cell, truncated toward zero
		// (y -5.7 gives -5), and the camera starts with no pull-back target.
		if (MainProcessCode.data_marker_on[stage] == 1)
		{
			camera_marker_up = MainProcessCode.data_marker_up[stage];
			camera_marker_down = MainProcessCode.data_marker_down[stage];
			camera_marker_left = MainProcessCode.data_marker_left[stage];
			camera_marker_right = MainProcessCode.data_marker_right[stage];
		}
		 else
		{
			camera_marker_up = (int)objectPlayerBase.transform.position.y;
			camera_marker_down = camera_marker_up;
			camera_marker_left = (int)objectPlayerBase.transform.position.x;
			camera_marker_right = camera_marker_left;
		}
		// The probes follow the player now, so the first frame does not test the old spot, and no
		// contact is left over from the last stage.
		setObjects();
		player_left_side_hit_index = -1;
		player_right_side_hit_index = -1;
		player_left_side_upper_hit_index = -1;
		player_right_side_upper_hit_index = -1;
		player_under_hit = 0;
		player_warp_hit_index = -1;
		player_gold_hit_index = -1;
		player_ele_hit_index = -1;
		// A hint countdown starts only when the previous cooldown has run out, so quick stage
		// changes do not stack hints.
		if (hint_open_timer == 0f)
		{
			map_change_to_open_hint_timer = DataCode.MAP_CHANGE_TO_OPEN_HINT_TIME;
			hint_open_timer = DataCode.HINT_OPEN_TIME;
		}
	}
	
	/// <summary>
	/// The slot of this picture colour in use_color32, added with its own cube material when it is
	/// new; past 32 colours the first is used.
	/// </summary>
	virtual public int	 getColorIndex(Color32 color)
	{
		int i = 0;
		for (i=0; i<use_color32_count; i++)
		{
			if (use_color32[i].r == color.r && use_color32[i].g == color.g && use_color32[i].b == color.b)
			{
				return i;
			}
		}
		if (use_color32_count >= 32)
		{
			return 0;
		}
		use_color32[use_color32_count] = color;
		materialCube[use_color32_count] = new Material(materialCubeBase[0]);
		materialCube[use_color32_count].color = color;
		use_color32_count = use_color32_count + 1;
		return use_color32_count - 1;
	}
	
	virtual public GameObject	 makeObject(GameObject prefab, string name, GameObject cell)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		gameObject.name = name;
		gameObject.transform.position = cell.transform.position;
		return gameObject;
	}
	
	virtual public void	 setStatus()
	{
	}
	
	/// <summary>
	/// The ON button shows only when the volume is exactly 1; process sets the volume only to 0 or
	/// 1.
	/// </summary>
	virtual public void	 setStatusPopupConfig()
	{
		if (MainProcessCode.data_volume == 1f)
		{
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
		}
		 else
		{
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
			objectPlayBase.transform.FindChild("popupConfig/anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
		}
	}
	
	virtual public void	 setStatusPopupMoveCheck()
	{
	}
	
	/// <summary>
	/// Shows the hint text at the given index of DataCode's hint table.
	/// </summary>
	virtual public void	 setStatusPopupHint(int index)
	{
		((TextMesh)objectPlayBase.transform.FindChild("popupHint/anim/base/text").GetComponent(typeof(TextMesh))).text = DataCode.getDataHint_HINT(index);
	}
	
	virtual public void	 setStatusPopupCongra()
	{
	}
	
	/// <summary>
	/// One frame of play. At most one open popup takes its input; otherwise sub_state runs one
	/// step: 0 is normal play, 1 and 2 a warp, 3 and 4 a return or restart, 5 the gold zoom.
	/// </summary>
	virtual public void	 process()
	{
		bool TRUE = true;
		int loopi = 0;
		int loopj = 0;
		int map_index = 0;
		bool move_next = false;
		bool set_hint = false;
		int cube_x = 0;
		int cube_y = 0;
		double input_dist = 0;
		double input_radian = 0;
		int input_degree = 0;
		Vector2 input_pos = Vector2.zero;
		Vector2 input_now_pos = Vector2.zero;
		Vector3 temp_pos = Vector3.zero;
		// Every later step in this frame, including setObjects and setCamera, uses this copy.
		copy_delta_time = Time.deltaTime;
		complete_update_timer = complete_update_timer - Time.deltaTime * 1f;
		if (!(complete_update_timer>0))
		{
			complete_update_timer = 0.2f;
			setComplete();
		}
		// Config popup: one button goes to the intro state, one goes to the map (or to the review
		// prompt), two set the volume to 0 or 1 and save, and cancel closes it.
		if (TRUE == popupConfig)
		{
			if (TRUE == mainProcessCode.checkInput(10000060))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				mainProcessCode.setChangeState(MainProcessCode.STATE_INTRO, 0);
				mainProcessCode.hideTrap();
			}
			if (TRUE == mainProcessCode.checkInput(10000290))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				// The review prompt is shown only when no review has been given, the review flag
				// is on, and the player has reached the map screen at least REVIEW_TO_MAP_COUNT -
				// 1 times before. Otherwise the count is increased and the game goes straight to
				// the map.
				if (MainProcessCode.data_is_review == 0 && DataCode.REVIEW_TO_MAP == 1 && DataCode.REVIEW_TO_MAP_COUNT - 1 <= MainProcessCode.data_map_look_count)
				{
					popupConfig = false;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_out");
					popupReviewCheck = true;
					mainProcessCode.hideTrap();
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupReviewCheck/anim").GetComponent(typeof(Animation)), "popup_in");
					mainProcessCode.showTrap();
				}
				 else
				{
					MainProcessCode.data_map_look_count = MainProcessCode.data_map_look_count + 1;
					makeSaveData(MainProcessCode.data_stage);
					mainProcessCode.saveData();
					mainProcessCode.setChangeState(MainProcessCode.STATE_MAP, 0);
					mainProcessCode.hideTrap();
				}
			}
			// Volume changes are saved at once along with the play position.
			if (TRUE == mainProcessCode.checkInput(10000010))
			{
				MainProcessCode.data_volume = 0;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				makeSaveData(MainProcessCode.data_stage);
				mainProcessCode.saveData();
				SoundCode.playSE(SoundCode.CURSOR, true);
				setStatusPopupConfig();
			}
			if (TRUE == mainProcessCode.checkInput(10000020))
			{
				MainProcessCode.data_volume = 1f;
				SoundCode.setBGMVolume(MainProcessCode.data_volume);
				SoundCode.setSEVolume(MainProcessCode.data_volume);
				makeSaveData(MainProcessCode.data_stage);
				mainProcessCode.saveData();
				SoundCode.playSE(SoundCode.CURSOR, true);
				setStatusPopupConfig();
			}
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupConfig = false;
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
		}
		 else
		if (TRUE == popupReviewCheck)
		{
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_SUBMIT))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				mainProcessCode.hideTrap();
				mainProcessCode.reviewCall();
				makeSaveData(MainProcessCode.data_stage);
				mainProcessCode.saveData();
				mainProcessCode.setChangeState(MainProcessCode.STATE_MAP, 0);
			}
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupReviewCheck = false;
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupReviewCheck/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
		}
		 else
		if (TRUE == popupMoveCheck)
		{
			// Move check popup: submit starts a return to the last warp exit (type 0), the other
			// button a restart of stage 0 (type 1); both go through sub_state 3.
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupMoveCheck = false;
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupMoveCheck/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_SUBMIT))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupMoveCheck = false;
				mainProcessCode.hideTrap();
				MainProcessCode.sub_state = 3;
				warp_out_timer = 0;
				warp_out_type = 0;
			}
			if (TRUE == mainProcessCode.checkInput(10000150))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupMoveCheck = false;
				mainProcessCode.hideTrap();
				MainProcessCode.sub_state = 3;
				warp_out_timer = 0;
				warp_out_type = 1;
			}
		}
		 else
		if (TRUE == popupHint)
		{
			// Hint popup: cancel closes it.
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				popupHint = false;
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHint/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
		}
		 else
		if (TRUE == popupCongra)
		{
			// Congratulations popup: closing it restarts music if checkBGM is nonzero, hides the
			// gold that was reached and gives control back.
			if (TRUE == mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL))
			{
				SoundCode.playSE(SoundCode.CURSOR, true);
				if (SoundCode.checkBGM() != 0)
				{
					SoundCode.playBGM(0, true);
				}
				objectGold[gold_index].SetActive(false);
				playerController.enabled = true;
				objectPlayerMapObjectHit.SetActive(true);
				popupCongra = false;
				mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupCongra/anim").GetComponent(typeof(Animation)), "popup_out");
				mainProcessCode.hideTrap();
			}
		}
		 else
		{
			if (MainProcessCode.sub_state == 0)
			{
				// The cooldown only ticks during normal play, not while a popup is open or a warp
				// is running.
				if (hint_open_timer != 0f)
				{
					hint_open_timer = (float)(hint_open_timer - copy_delta_time * 1f);
					if (!(hint_open_timer>0))
					{
						hint_open_timer = 0f;
					}
				}
				if (map_change_to_open_hint_timer != 0f)
				{
					map_change_to_open_hint_timer = (float)(map_change_to_open_hint_timer - copy_delta_time * 1f);
					// When the countdown ends, the hint at data_hint_count opens and the count
					// moves on, wrapping to 0 at DATA_HINT_MAX or when the next hint text is
					// empty; set_hint then blocks touch input for the rest of this frame.
					if (!(map_change_to_open_hint_timer>0))
					{
						map_change_to_open_hint_timer = 0f;
						set_hint = true;
						setStatusPopupHint(MainProcessCode.data_hint_count);
						MainProcessCode.data_hint_count = MainProcessCode.data_hint_count + 1;
						if (MainProcessCode.data_hint_count >= DataCode.DATA_HINT_MAX)
						{
							MainProcessCode.data_hint_count = 0;
						}
						if (string.Empty == DataCode.getDataHint_HINT(MainProcessCode.data_hint_count))
						{
							MainProcessCode.data_hint_count = 0;
						}
						popupHint = true;
						mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupHint/anim").GetComponent(typeof(Animation)), "popup_in");
						mainProcessCode.showTrap();
					}
				}
				// Touch input is read only when no hint countdown is running and no hint opened
				// this frame.
				if (map_change_to_open_hint_timer == 0f && !set_hint)
				{
					ray0_is_ground = 0;
					ray1_is_ground = 0;
					// Casts start 0.475 left and right of the player's centre and reach 2 units
					// down.
					if (Physics.Raycast(objectPlayerBase.transform.position + Vector3.left * 0.475f, Vector3.down, out hit0, 2f))
					{
						ray0_is_ground = 1;
					}
					if (Physics.Raycast(objectPlayerBase.transform.position + Vector3.right * 0.475f, Vector3.down, out hit1, 2f))
					{
						ray1_is_ground = 1;
					}
					for (loopi=0;
					loopi<2;
					loopi = (loopi) + (1))
					{
						// A status of 3000 is consumed here. If the player was not walking and is
						// standing, a tap jump of type 0 starts; walking stops either way, and a
						// walk animation falls back to wait.
						if (InputCode.input_status[loopi] == 3000)
						{
							InputCode.input_status[loopi] = 0;
							// walk_on is tested before it is cleared below, so a touch that ends a
							// walk does not also jump.
							if (walk_on == 0)
							{
								if (playerController.isGrounded == TRUE || player_under_hit == 1)
								{
									if (jump_on == 0)
									{
										SoundCode.playSE(2, true);
										jump_on = 1;
										jump_type = 0;
										jump_timer = 90.0;
										chara_jump_timer = 0.75f;
										mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_jump");
									}
								}
							}
							input_flag = 0;
							walk_on = 0;
							if (TRUE == mainProcessCode.checkIsPlayAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk"))
							{
								mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_wait");
							}
						}
					}
					for (loopi=0;
					loopi<2;
					loopi = (loopi) + (1))
					{
						// A status of 2000 is consumed here, comparing the touch-down point with
						// the current point, both scaled to a 16-by-9 space.
						if (InputCode.input_status[loopi] == 2000)
						{
							InputCode.input_status[loopi] = 0;
							input_dist = 0;
							input_radian = 0;
							input_degree = 0;
							input_pos = Vector2.zero;
							input_now_pos = Vector2.zero;
							input_pos.x = InputCode.input_down_x[loopi] / Screen.width * 16f;
							input_pos.y = InputCode.input_down_y[loopi] / Screen.height * 9f;
							input_now_pos.x = InputCode.input_now_x[loopi] / Screen.width * 16f;
							input_now_pos.y = InputCode.input_now_y[loopi] / Screen.height * 9f;
							input_dist = Vector2.Distance(input_pos, input_now_pos);
							// Atan2 of (down - now) measures from the +y axis toward +x. A drag
							// from (8, 4.5) to (7, 4.5) gives atan2(1, 0) = 90 degrees, which
							// walks left; 270 degrees walks right.
							input_radian = Mathf.Atan2(input_pos.x - input_now_pos.x, input_pos.y - input_now_pos.y);
							input_degree = (int)(input_radian * Mathf.Rad2Deg);
							// Moves negative angles into 0 to 359, so -90 becomes 270.
							if (input_degree < 0)
							{
								input_degree = 360 + input_degree;
							}
							// Drags of 0.25 units or less change nothing. Angles of 45 or below,
							// 135 to 225, and 315 or above set input_flag but do not change the
							// walking direction.
							if (!(input_dist <= 0.25f))
							{
								if (input_degree > 45 && input_degree < 135)
								{
									walk_on = 1;
									walk_type = 0;
									// While the jump animation is still held, walking does not
									// override it.
									if (!(chara_jump_timer>0))
									{
										if (mainProcessCode.checkIsPlayAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk") != TRUE)
										{
											mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk");
										}
									}
									// The model faces left with z scale -0.086 and right with
									// +0.086.
									temp_pos = objectPlayerBase.transform.FindChild("anim/base/chara").transform.localScale;
									temp_pos.z = -0.086f;
									objectPlayerBase.transform.FindChild("anim/base/chara").transform.localScale = temp_pos;
								}
								if (input_degree > 225 && input_degree < 315)
								{
									walk_on = 1;
									walk_type = 1;
									if (!(chara_jump_timer>0))
									{
										if (mainProcessCode.checkIsPlayAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk") != TRUE)
										{
											mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk");
										}
									}
									temp_pos = objectPlayerBase.transform.FindChild("anim/base/chara").transform.localScale;
									temp_pos.z = 0.086f;
									objectPlayerBase.transform.FindChild("anim/base/chara").transform.localScale = temp_pos;
								}
								input_flag = 1;
								input_kakudo = input_degree;
								input_distance = input_dist;
							}
						}
					}
				}
				// One-cell hop: when standing, walking, and touching a wall at foot height in the
				// walking direction, a short jump of type 1 starts if the cell above that wall is
				// not solid or lies above the top row.
				if (jump_on == 0)
				{
					if (playerController.isGrounded == TRUE || player_under_hit == 1)
					{
						move_next = false;
						if ((-1) != player_left_side_hit_index && walk_type == 0)
						{
							move_next = true;
							loopi = player_left_side_hit_index;
							loopj = 1;
						}
						 else
						if (player_right_side_hit_index != (-1) && walk_type == 1)
						{
							move_next = true;
							loopi = player_right_side_hit_index;
							loopj = 1;
						}
						if (move_next == TRUE)
						{
							// Cells sit at (x, -y), so the absolute values give back the column
							// and row. A wall at (10, -5) is cell 5 * 64 + 10 = 330, and minus 64
							// gives 266, the cell directly above it.
							cube_x = (int)Mathf.Abs(objectCube[loopi].transform.position.x);
							cube_y = (int)Mathf.Abs(objectCube[loopi].transform.position.y);
							map_index = cube_y * 64 + cube_x;
							map_index = map_index - 64 * loopj;
							move_next = false;
							if (map_index >= 0)
							{
								if (map[map_index] != 0)
								{
									move_next = true;
								}
							}
							 else
							{
								move_next = true;
							}
							if (move_next == TRUE && walk_on == 1)
							{
								jump_on = 1;
								jump_type = 1;
								jump_timer = 90.0;
								chara_jump_timer = 0.1f;
								mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_jump");
							}
						}
					}
				}
				// Higher hop, tried only if no one-cell hop started. It checks two cells above a
				// foot-height wall, or one cell above a head-height wall, and starts a jump of
				// type 2.
				if (jump_on == 0)
				{
					if (playerController.isGrounded == TRUE || player_under_hit == 1)
					{
						move_next = false;
						if ((-1) != player_left_side_hit_index && walk_type == 0)
						{
							move_next = true;
							loopi = player_left_side_hit_index;
							loopj = 2;
						}
						 else
						if (player_right_side_hit_index != (-1) && walk_type == 1)
						{
							move_next = true;
							loopi = player_right_side_hit_index;
							loopj = 2;
						}
						 else
						if (player_left_side_upper_hit_index != (-1) && walk_type == 0)
						{
							move_next = true;
							loopi = player_left_side_upper_hit_index;
							loopj = 1;
						}
						 else
						if (player_right_side_upper_hit_index != (-1) && walk_type == 1)
						{
							move_next = true;
							loopi = player_right_side_upper_hit_index;
							loopj = 1;
						}
						if (move_next == TRUE)
						{
							cube_x = (int)Mathf.Abs(objectCube[loopi].transform.position.x);
							cube_y = (int)Mathf.Abs(objectCube[loopi].transform.position.y);
							map_index = cube_y * 64 + cube_x;
							map_index = map_index - 64 * loopj;
							move_next = false;
							if (map_index >= 0)
							{
								if (map[map_index] != 0)
								{
									move_next = true;
								}
							}
							 else
							{
								move_next = true;
							}
							if (move_next == TRUE && walk_on == 1)
							{
								jump_on = 1;
								jump_type = 2;
								jump_timer = 90.0;
								chara_jump_timer = 0.2f;
								mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_jump");
							}
						}
					}
				}
				// Gravity: a steady 12 units per second downward whenever no jump runs and the
				// probe below touches nothing.
				if (jump_on == 0 && player_under_hit == 0)
				{
					playerController.Move(new Vector3(0f, -1, 0) * (float)copy_delta_time * 12f);
				}
				// Each arc steps jump_timer from 90 up past 270 and moves the player by sin(angle)
				// * 12 units per second, so it rises first and then falls. The rates 150, 700 and
				// 370 degrees per second give arcs of about 1.2, 0.26 and 0.49 seconds.
				if (jump_on == 1)
				{
					if (jump_type == 0)
					{
						jump_timer = jump_timer + copy_delta_time * 150f;
						// The arc ends on the frame the angle reaches 270, but that frame still
						// moves with its table entry.
						if (!(jump_timer<270))
						{
							jump_on = 0;
						}
						playerController.Move(new Vector3(0f, (float)sin_table[(int)jump_timer], 0f) * (float)copy_delta_time * 12f);
					}
					if (jump_type == 1)
					{
						jump_timer = jump_timer + copy_delta_time * 700f;
						if (!(jump_timer<270))
						{
							jump_on = 0;
						}
						playerController.Move(new Vector3(0f, (float)sin_table[(int)jump_timer], 0f) * (float)copy_delta_time * 12f);
					}
					if (jump_type == 2)
					{
						jump_timer = jump_timer + copy_delta_time * 370f;
						if (!(jump_timer<270))
						{
							jump_on = 0;
						}
						playerController.Move(new Vector3(0f, (float)sin_table[(int)jump_timer], 0f) * (float)copy_delta_time * 12f);
					}
				}
				// Walking moves 8 units per second, and the CharacterController stops it at walls.
				if (walk_on == 1)
				{
					if (walk_type == 0)
					{
						walk_look = walk_look + copy_delta_time * 15f;
						if (!(walk_look<7))
						{
							walk_look = 7;
						}
						playerController.Move(Vector3.left * 1 * (float)copy_delta_time * 8f);
					}
					if (walk_type == 1)
					{
						walk_look = walk_look - copy_delta_time * 15f;
						if (!((walk_look)>-7))
						{
							walk_look = -7;
						}
						playerController.Move(Vector3.right * 1 * (float)copy_delta_time * 8f);
					}
				}
				// Falling below y = -80 saves and starts a type 0 return through sub_state 3.
				if (!(objectPlayerBase.transform.position.y >= -80f))
				{
					makeSaveData(MainProcessCode.data_stage);
					mainProcessCode.saveData();
					MainProcessCode.sub_state = 3;
					warp_out_timer = 0;
					warp_out_type = 0;
				}
				 else
				{
					// Each active lift source spawns a lift every 6 seconds into the first free
					// objectEle slot; when all 32 slots are full, that spawn is skipped.
					for (loopi=0;
					loopi<8;
					loopi = (loopi) + (1))
					{
						if (ele_on[loopi] == 1)
						{
							ele_timer[loopi] = (float)(ele_timer[loopi] - copy_delta_time * 1f);
							if (!(ele_timer[loopi]>0))
							{
								ele_timer[loopi] = 6f;
								for (loopj=0;
								loopj<32;
								loopj = (loopj) + (1))
								{
									if (objectEle[loopj] == null)
									{
										objectEle[loopj] = UnityEngine.Object.Instantiate(prefabEleBase) as GameObject;
										if (ele_type[loopi] == 0)
										{
											// The direction is carried only in the name, and the
											// movement loop below tells lifts apart by searching
											// the name, so renaming breaks lift movement.
											objectEle[loopj].gameObject.name = "objectEleUp[" + loopj + "]";
										}
										if (ele_type[loopi] == 1)
										{
											objectEle[loopj].gameObject.name = "objectEleRight[" + loopj + "]";
										}
										temp_pos = objectEle[loopj].transform.position;
										temp_pos.x = ele_start_pos[loopi].x;
										temp_pos.y = ele_start_pos[loopi].y;
										temp_pos.z = 0f;
										objectEle[loopj].transform.position = temp_pos;
										break;
									}
								}
							}
						}
					}
					// Lifts move 1 unit per second up or right; a lift the player stands on moves
					// the player along with it.
					for (loopi=0;
					loopi<32;
					loopi = (loopi) + (1))
					{
						if (objectEle[loopi] != null)
						{
							if (objectEle[loopi].gameObject.name.IndexOf("objectEleUp") != -1)
							{
								temp_pos = objectEle[loopi].transform.position;
								temp_pos.y = (float)(objectEle[loopi].transform.position.y + copy_delta_time * 1f);
								objectEle[loopi].transform.position = temp_pos;
								if (player_ele_hit_index == loopi)
								{
									playerController.Move(new Vector3(0f, -1.2f, 0f) * (float)copy_delta_time * 1f);
								}
							}
							if (objectEle[loopi].gameObject.name.IndexOf("objectEleRight") != -1)
							{
								temp_pos = objectEle[loopi].transform.position;
								temp_pos.x = (float)(objectEle[loopi].transform.position.x + copy_delta_time * 1f);
								objectEle[loopi].transform.position = temp_pos;
								if (player_ele_hit_index == loopi)
								{
									playerController.Move(new Vector3(1.2f, 0f, 0f) * (float)copy_delta_time * 1f);
								}
							}
							// A lift is removed once its centre is closer than 1 unit, two radii
							// of 0.5, to any end point.
							for (loopj=0;
							loopj<8;
							loopj = (loopj) + (1))
							{
								if (end_ele_on[loopj] == 1)
								{
									if (TRUE == hitCheck(objectEle[loopi].transform.position.x, objectEle[loopi].transform.position.y, 0.5f, end_ele_pos[loopj].x, end_ele_pos[loopj].y, 0.5f))
									{
										UnityEngine.Object.Destroy(objectEle[loopi]);
										objectEle[loopi] = null;
										Resources.UnloadAsset(objectEle[loopi]);
										break;
									}
								}
							}
						}
					}
					// Warp contact has priority over gold. It disables the object probe so the
					// contact is not seen again, and starts the warp with a half-second zoom.
					if ((-1) != player_warp_hit_index)
					{
						SoundCode.playSE(1, true);
						objectPlayerMapObjectHit.SetActive(false);
						MainProcessCode.sub_state = 1;
						warp_timer = 0.5f;
						warp_in_index = player_warp_hit_index;
					}
					 else
					{
						// Gold counts only while walking into it and standing; it freezes play for
						// the 5-second zoom before the congratulations popup.
						if ((-1) != player_gold_hit_index && walk_on != 0 && (playerController.isGrounded == TRUE || player_under_hit == 1))
						{
							SoundCode.stopBGM();
							SoundCode.playSE(3, true);
							objectPlayerMapObjectHit.SetActive(false);
							input_flag = 0;
							walk_on = 0;
							mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_wait");
							MainProcessCode.sub_state = 5;
							gold_timer = 5f;
							gold_index = player_gold_hit_index;
						}
						 else
						{
							// Popup buttons share the rule of touch input: no hint countdown and
							// no hint this frame. Both save before opening.
							if (map_change_to_open_hint_timer == 0f && !set_hint)
							{
								if (TRUE == mainProcessCode.checkInput(10000300))
								{
									SoundCode.playSE(SoundCode.CURSOR, true);
									makeSaveData(MainProcessCode.data_stage);
									mainProcessCode.saveData();
									setStatusPopupMoveCheck();
									popupMoveCheck = true;
									mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupMoveCheck/anim").GetComponent(typeof(Animation)), "popup_in");
									mainProcessCode.showTrap();
								}
								if (TRUE == mainProcessCode.checkInput(10000160))
								{
									SoundCode.playSE(SoundCode.CURSOR, true);
									makeSaveData(MainProcessCode.data_stage);
									mainProcessCode.saveData();
									setStatusPopupConfig();
									popupConfig = true;
									mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupConfig/anim").GetComponent(typeof(Animation)), "popup_in");
									mainProcessCode.showTrap();
								}
							}
							// Probes and the camera follow the player only on this normal path, so
							// they stay still during warps, returns and the gold zoom.
							setObjects();
							setCamera();
						}
					}
				}
			}
			 else
			if (MainProcessCode.sub_state == 1)
			{
				playerController.enabled = false;
				// Zooms the camera toward the player at 10 units per second until it is within 5
				// units.
				if (!(5f >= Vector3.Distance(objectMainCamera.transform.position, objectPlayerBase.transform.position)))
				{
					objectMainCamera.transform.Translate(Vector3.forward * (float)copy_delta_time * 10f);
				}
				warp_timer = (float)(warp_timer - copy_delta_time);
				// After the half second, saves the position on the old stage, starts the fade out
				// and waits another half second.
				if (!(warp_timer>=0))
				{
					makeSaveData(MainProcessCode.data_stage);
					mainProcessCode.saveData();
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("anim/base/warp_fade").GetComponent(typeof(Animation)), "warp_fade_out");
					MainProcessCode.sub_state = 2;
					warp_timer = 0.5f;
				}
			}
			 else
			if (MainProcessCode.sub_state == 2)
			{
				warp_timer = (float)(warp_timer - copy_delta_time);
				if (!(warp_timer>=0))
				{
					// Finds the warp table entry leaving this stage from the cell that was hit and
					// reads the exit position from the old stage's cells; this works because cell
					// positions depend only on the index.
					for (loopi=0;
					loopi<DataCode.DATA_WARP_MAX;
					loopi = (loopi) + (1))
					{
						if ((-1) != DataCode.getDataWarp_IN_MAP(loopi) && DataCode.getDataWarp_IN_MAP(loopi) == MainProcessCode.data_stage)
						{
							if (DataCode.getDataWarp_IN_INDEX(loopi) == warp_in_index)
							{
								MainProcessCode.data_stage = DataCode.getDataWarp_OUT_MAP(loopi);
								MainProcessCode.data_player_on = 1;
								MainProcessCode.data_player_x = objectCube[DataCode.getDataWarp_OUT_INDEX(loopi)].transform.position.x;
								MainProcessCode.data_player_y = objectCube[DataCode.getDataWarp_OUT_INDEX(loopi)].transform.position.y;
								// The exit is remembered so a later type 0 return can come back to
								// it.
								MainProcessCode.data_warp_out_stage = DataCode.getDataWarp_OUT_MAP(loopi);
								MainProcessCode.data_warp_out_index = DataCode.getDataWarp_OUT_INDEX(loopi);
								break;
							}
						}
					}
					// Rebuilds the new stage, where setGame places the player at the saved exit
					// position, then saves, gives control back and fades in.
					destroyGame();
					setGame(MainProcessCode.data_stage);
					makeSaveData(MainProcessCode.data_stage);
					mainProcessCode.saveData();
					playerController.enabled = true;
					objectPlayerMapObjectHit.SetActive(true);
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("anim/base/warp_fade").GetComponent(typeof(Animation)), "warp_fade_in");
					MainProcessCode.sub_state = 0;
					warp_timer = 0;
				}
			}
			 else
			if (MainProcessCode.sub_state == 3)
			{
				playerController.enabled = false;
				// warp_out_timer was set to 0 when the return began, so the fade out starts on the
				// next frame.
				warp_out_timer = (float)(warp_out_timer - copy_delta_time);
				if (!(warp_out_timer>=0))
				{
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("anim/base/warp_fade").GetComponent(typeof(Animation)), "warp_fade_out");
					MainProcessCode.sub_state = 4;
					warp_out_timer = 0.5f;
				}
			}
			 else
			if (MainProcessCode.sub_state == 4)
			{
				warp_out_timer = (float)(warp_out_timer - copy_delta_time);
				if (!(warp_out_timer>=0))
				{
					if (warp_out_type == 0)
					{
						for (loopi=0;
						loopi<DataCode.DATA_WARP_MAX;
						loopi = (loopi) + (1))
						{
							// Looks up the remembered exit and restores the player to it.
							if ((-1) != DataCode.getDataWarp_IN_MAP(loopi) && DataCode.getDataWarp_OUT_MAP(loopi) == MainProcessCode.data_warp_out_stage)
							{
								if (DataCode.getDataWarp_OUT_INDEX(loopi) == MainProcessCode.data_warp_out_index)
								{
									MainProcessCode.data_stage = DataCode.getDataWarp_OUT_MAP(loopi);
									MainProcessCode.data_player_on = 1;
									MainProcessCode.data_player_x = objectCube[DataCode.getDataWarp_OUT_INDEX(loopi)].transform.position.x;
									MainProcessCode.data_player_y = objectCube[DataCode.getDataWarp_OUT_INDEX(loopi)].transform.position.y;
									break;
								}
							}
						}
						// The stage is set to the remembered exit stage whether or not the table
						// lookup matched.
						MainProcessCode.data_stage = MainProcessCode.data_warp_out_stage;
						destroyGame();
						setGame(MainProcessCode.data_stage);
						makeSaveData(MainProcessCode.data_stage);
						mainProcessCode.saveData();
					}
					 else
					if (warp_out_type == 1)
					{
						destroyGame();
						MainProcessCode.data_stage = 0;
						// Clearing the saved position makes setGame put the player on stage 0's
						// green start cell.
						MainProcessCode.data_player_on = 0;
						setGame(MainProcessCode.data_stage);
						makeSaveData(MainProcessCode.data_stage);
						mainProcessCode.saveData();
					}
					playerController.enabled = true;
					// Closes the move check popup, whose flag was already cleared when the return
					// was chosen.
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupMoveCheck/anim").GetComponent(typeof(Animation)), "popup_out");
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("anim/base/warp_fade").GetComponent(typeof(Animation)), "warp_fade_in");
					MainProcessCode.sub_state = 0;
					warp_out_timer = 0;
				}
			}
			 else
			if (MainProcessCode.sub_state == 5)
			{
				playerController.enabled = false;
				// A slower zoom, 4 units per second, stopping 7.5 units from the player.
				if (!(7.5f >= Vector3.Distance(objectMainCamera.transform.position, objectPlayerBase.transform.position)))
				{
					objectMainCamera.transform.Translate(Vector3.forward * (float)copy_delta_time * 4f);
				}
				gold_timer = (float)(gold_timer - copy_delta_time);
				if (!(gold_timer>=0))
				{
					MainProcessCode.sub_state = 0;
					gold_timer = 0f;
					setStatusPopupCongra();
					popupCongra = true;
					mainProcessCode.setAnimation((Animation)objectPlayBase.transform.FindChild("popupCongra/anim").GetComponent(typeof(Animation)), "popup_in");
					mainProcessCode.showTrap();
				}
			}
			// Contact values last only one frame of play; they are cleared only when no popup is
			// open, so with a popup open they stay as they were.
			player_left_side_hit_index = -1;
			player_right_side_hit_index = -1;
			player_left_side_upper_hit_index = -1;
			player_right_side_upper_hit_index = -1;
			player_under_hit = 0;
			player_warp_hit_index = -1;
			player_gold_hit_index = -1;
			player_ele_hit_index = -1;
		}
	}
	
	/// <summary>
	/// Copies map_open into this stage's slice of MainProcessCode.data_map, at offset stage *
	/// MAP_MAX.
	/// </summary>
	virtual public void	 saveMapOpen(int stage)
	{
		for (int loopi=0;
		loopi<DataCode.MAP_MAX;
		++loopi)
		{
			MainProcessCode.data_map[loopi + stage * DataCode.MAP_MAX] = map_open[loopi];
		}
	}
	
	/// <summary>
	/// Camera distance comes from the larger of the two marker spans (up-down and left-right)
	/// times 0.4, capped at 15. The camera only eases outward at 5 units/s and jumps inward at
	/// once. The camera sits 6 units above the player, shifted by walk_look, at z - (5 + distance),
	/// and looks at the player.
	/// </summary>
	virtual public void	 setCamera()
	{
		double marker_dist_x = 0;
		double marker_dist_y = 0;
		double temp_distance = 0;
		Vector3 camera_pos = Vector3.zero;
		// For example, markers 20 units apart across and 10 apart vertically give 8 and 4, so the
		// target pull-back is 8, and the camera ends at z = player z - 13.
		marker_dist_x = Vector3.Distance(objectCameraMarkerLeft.transform.position, objectCameraMarkerRight.transform.position);
		marker_dist_y = Vector3.Distance(objectCameraMarkerUp.transform.position, objectCameraMarkerDown.transform.position);
		marker_dist_x = ((marker_dist_x) * (0.4f));
		marker_dist_y = ((marker_dist_y) * (0.4f));
		// When both spans are equal, the two tests both pass and give the same value.
		if (!(marker_dist_x<marker_dist_y))
		{
			temp_distance = marker_dist_x;
		}
		if (!(marker_dist_y<marker_dist_x))
		{
			temp_distance = marker_dist_y;
		}
		if (!(temp_distance <= CAMERA_DISTANCE_MAX))
		{
			temp_distance = CAMERA_DISTANCE_MAX;
		}
		camera_distance = camera_distance + copy_delta_time * 5f;
		if (!(camera_distance <= temp_distance))
		{
			camera_distance = temp_distance;
		}
		objectMainCamera.transform.position = objectPlayerBase.transform.position;
		camera_pos = objectMainCamera.transform.position;
		camera_pos.x = (float)(objectMainCamera.transform.position.x + walk_look);
		objectMainCamera.transform.position = camera_pos;
		camera_pos = objectMainCamera.transform.position;
		camera_pos.y = objectMainCamera.transform.position.y + 6f;
		objectMainCamera.transform.position = camera_pos;
		camera_pos = objectMainCamera.transform.position;
		camera_pos.z = (float)(objectMainCamera.transform.position.z - (5.0f + camera_distance));
		objectMainCamera.transform.position = camera_pos;
		objectMainCamera.transform.LookAt(new Vector3(objectPlayerBase.transform.position.x, objectPlayerBase.transform.position.y, objectPlayerBase.transform.position.z));
	}
	
	/// <summary>
	/// Shows the share of opened cells with two decimals, the decimals drawn smaller through a rich
	/// text size tag.
	/// </summary>
	virtual public void	 setComplete()
	{
		bool TRUE = true;
		int loopi = 0;
		int count = 0;
		float complete_rate = 0;
		string temp_str = string.Empty;
		string int_str = string.Empty;
		string po_str = string.Empty;
		// Every open cell is counted, black ones included, while complete_max counts only
		// non-black cells; the rate is therefore capped at 100.
		for (loopi=0;
		loopi<DataCode.MAP_MAX;
		loopi = (loopi) + (1))
		{
			if (TRUE == map_open[loopi])
			{
				count = count + 1;
			}
		}
		// For example 123 open cells out of 500 gives 24.6, formatted as 24.60 and shown as 24
		// followed by a smaller .60%.
		complete_rate = (float)count / complete_max * 100f;
		if (!(complete_rate<100f))
		{
			complete_rate = 100f;
		}
		// Invariant culture guarantees a dot as the separator that the splitting below searches
		// for.
		temp_str = complete_rate.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		int_str = temp_str.Substring(0, temp_str.IndexOf("."));
		po_str = temp_str.Substring(temp_str.IndexOf(".") + 1);
		((TextMesh)objectPlayBase.transform.FindChild("anim/base/text").GetComponent(typeof(TextMesh))).text = int_str + "<size=70>." + po_str + "%</size>";
	}
	
	/// <summary>
	/// Fills MainProcessCode's save fields from the live state; callers follow it with saveData to
	/// write them.
	/// </summary>
	virtual public void	 makeSaveData(int stage)
	{
		MainProcessCode.data_stage = stage;
		// Always marks the position as saved, so the next setGame call restores it instead of
		// using the start cell.
		MainProcessCode.data_player_on = 1;
		MainProcessCode.data_player_x = objectPlayerBase.transform.position.x;
		MainProcessCode.data_player_y = objectPlayerBase.transform.position.y;
		MainProcessCode.data_marker_on[MainProcessCode.data_stage] = 1;
		MainProcessCode.data_marker_up[MainProcessCode.data_stage] = camera_marker_up;
		MainProcessCode.data_marker_down[MainProcessCode.data_stage] = camera_marker_down;
		MainProcessCode.data_marker_left[MainProcessCode.data_stage] = camera_marker_left;
		MainProcessCode.data_marker_right[MainProcessCode.data_stage] = camera_marker_right;
		saveMapOpen(MainProcessCode.data_stage);
	}
	
	/// <summary>
	/// Moves the probes and camera markers to follow the player and ends a held jump animation; it
	/// runs once per normal play frame and once in setGame.
	/// </summary>
	virtual public void	 setObjects()
	{
		bool TRUE = true;
		Vector3 temp_pos = Vector3.zero;
		// The side and object probes sit 0.4 below the centre, the upper probes 0.4 above, and the
		// under probe 0.75 below.
		objectPlayerMapHit.transform.position = objectPlayerBase.transform.position;
		objectPlayerLeftSideHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerLeftSideHit.transform.position;
		temp_pos.y = objectPlayerLeftSideHit.transform.position.y - 0.4f;
		objectPlayerLeftSideHit.transform.position = temp_pos;
		objectPlayerRightSideHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerRightSideHit.transform.position;
		temp_pos.y = objectPlayerRightSideHit.transform.position.y - 0.4f;
		objectPlayerRightSideHit.transform.position = temp_pos;
		objectPlayerLeftSideUpperHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerLeftSideUpperHit.transform.position;
		temp_pos.y = objectPlayerLeftSideUpperHit.transform.position.y + 0.4f;
		objectPlayerLeftSideUpperHit.transform.position = temp_pos;
		objectPlayerRightSideUpperHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerRightSideUpperHit.transform.position;
		temp_pos.y = objectPlayerRightSideUpperHit.transform.position.y + 0.4f;
		objectPlayerRightSideUpperHit.transform.position = temp_pos;
		objectPlayerUnderHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerUnderHit.transform.position;
		temp_pos.y = objectPlayerUnderHit.transform.position.y - 0.75f;
		objectPlayerUnderHit.transform.position = temp_pos;
		objectPlayerMapObjectHit.transform.position = objectPlayerBase.transform.position;
		temp_pos = objectPlayerMapObjectHit.transform.position;
		temp_pos.y = objectPlayerMapObjectHit.transform.position.y - 0.4f;
		objectPlayerMapObjectHit.transform.position = temp_pos;
		// Only one axis of each marker is set; its other coordinates stay where they were.
		temp_pos = objectCameraMarkerUp.transform.position;
		temp_pos.y = camera_marker_up;
		objectCameraMarkerUp.transform.position = temp_pos;
		temp_pos = objectCameraMarkerDown.transform.position;
		temp_pos.y = camera_marker_down;
		objectCameraMarkerDown.transform.position = temp_pos;
		temp_pos = objectCameraMarkerLeft.transform.position;
		temp_pos.x = camera_marker_left;
		objectCameraMarkerLeft.transform.position = temp_pos;
		temp_pos = objectCameraMarkerRight.transform.position;
		temp_pos.x = camera_marker_right;
		objectCameraMarkerRight.transform.position = temp_pos;
		// When the hold runs out and the jump animation is still playing, it switches to walk or
		// wait depending on walk_on.
		if (chara_jump_timer != 0f)
		{
			chara_jump_timer = (float)(chara_jump_timer - copy_delta_time * 1f);
			if (!(chara_jump_timer>0))
			{
				chara_jump_timer = 0f;
				if (TRUE == mainProcessCode.checkIsPlayAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_jump"))
				{
					if (walk_on == 0)
					{
						mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_wait");
					}
					 else
					{
						mainProcessCode.setAnimation((Animation)objectPlayerBase.transform.FindChild("anim").GetComponent(typeof(Animation)), "chara_walk");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Circle overlap test: true when the centres are closer than the sum of the radii. Centres 0.9
	/// apart with radii 0.5 and 0.5 overlap; exactly 1.0 apart they do not.
	/// </summary>
	virtual public bool	 hitCheck(float ax, float ay, float ar, float bx, float by, float br)
	{
		bool ret = false;
		float x = bx - ax;
		float y = by - ay;
		float c = Mathf.Sqrt(x*x+y*y);
		if (!(c >= ar + br))
		{
			ret = true;
		}
		 else
		{
			ret = false;
		}
		return ret;
	}
	
	virtual public void	 Main()
	{
	}
}
