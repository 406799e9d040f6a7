/*
 * Runs the title screen: it builds the title prefab, counts how many of the 8 stages are fully
 * cleared, sets the button states, and handles the title inputs. Start must run first, because it
 * caches the MainProcessCode component that init, checkAllMapOpen and process all use. init then
 * creates objectIntroBase and fills complete_count before calling setStatus, which reads both.
 * process is the per-frame input handler. It branches on the static popupNewGame flag: while the
 * new-game popup is open, only cancel and submit are handled; otherwise the title buttons are
 * checked one after another.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroCode : MonoBehaviour
{
    /// <summary>
    /// Static, so every IntroCode instance shares the one reference that Start assigns; init and
    /// process throw if it is still null.
    /// </summary>
    [NonSerialized]
    public static MainProcessCode mainProcessCode;
    /// <summary>
    /// Holds the instantiated title prefab; every FindChild path in this class is relative to it.
    /// destroy clears it again.
    /// </summary>
    [NonSerialized]
    public static GameObject objectIntroBase;
    [NonSerialized]
    public static bool popupNewGame;
    /// <summary>
    /// count is the debug-tap counter that process compares against 100, and init resets it to 0.
    /// </summary>
    [NonSerialized]
    public static int count;
    // CLEARチェックのカウント
    [NonSerialized]
    public static int complete_count;
    // Use this for initialization
    public void Start()
    {
        // Found by hierarchy path, so renaming or moving System/MainProcessCode breaks every later
        // use of mainProcessCode.
        mainProcessCode = (MainProcessCode)GameObject.Find("System/MainProcessCode").GetComponent(typeof(MainProcessCode));
    }

    /// <summary>
    /// The steps run in a fixed order: clear the old screen, set the state, build the prefab,
    /// compute complete_count, then setStatus, which needs both the prefab and complete_count.
    /// </summary>
    public void init()
    {
        // 変数と状態の初期化。
        mainProcessCode.destroyAll();
        // The title screen state; the sub state and wait timer restart from 0.
        MainProcessCode.main_state = MainProcessCode.STATE_INTRO;
        MainProcessCode.sub_state = 0;
        MainProcessCode.wait_timer = 0;
        // 背景の生成。
        objectIntroBase = GameObject.Instantiate(Resources.Load("Prefabs/prefabIntroBase", typeof(GameObject))) as GameObject;
        // The popup object stays active while its anim/base child starts inactive, matching
        // popupNewGame being false.
        objectIntroBase.transform.FindChild("popupNewGame").gameObject.SetActive(true);
        objectIntroBase.transform.FindChild("popupNewGame/anim/base").gameObject.SetActive(false);
        popupNewGame = false;
        count = 0;
        complete_count = 0;
        // The preceding zero is overwritten here; checkAllMapOpen returns a value from 0 to 8.
        complete_count = checkAllMapOpen();
        // ステータス設定。
        setStatus();
        // BGM始め
        if (SoundCode.checkBGM() != 0)
        {
            // Track 0 is started only when checkBGM returns nonzero.
            SoundCode.playBGM(0, true);
        }
    }
    public void destroy()
    {
        // After this the static reference is null, so setStatus and process must not run until
        // init builds the screen again.
        Destroy(objectIntroBase);
        objectIntroBase = null;
        Resources.UnloadAsset(objectIntroBase);
    }
    /// <summary>
    /// Shows each of the paired buttons and hides its partner. The sound ON button is shown only
    /// when data_volume is exactly 1.0f, and any other value shows OFF.
    /// </summary>
    public void setStatus()
    {
        // オススメ表示。
        if (DataCode.OSUSUME == 0)
        {
            // 非表示。
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME0").gameObject.SetActive(false);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME1").gameObject.SetActive(false);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME2").gameObject.SetActive(false);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME3").gameObject.SetActive(false);
        }
        else
        {
            // 表示。
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME0").gameObject.SetActive(true);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME1").gameObject.SetActive(true);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME2").gameObject.SetActive(true);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_OSUSUME3").gameObject.SetActive(true);
        }
        // ボリュームを切り替え始め
        if (MainProcessCode.data_volume == 1.0f)
        {
            // ONのやつをON表示にする
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(true);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(false);
        }
        else
        {
            // OFFのやつをOFF表示にする
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_ON").gameObject.SetActive(false);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_SOUND_OFF").gameObject.SetActive(true);
        }
        // ドア開き始め
        if (complete_count == 8)
        {
            // CLOSEのドアをOPEN表示にする
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_DOOR_OPEN").gameObject.SetActive(true);
            // Reached only when all 8 stages counted as complete; with 7 the closed door stays
            // shown.
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_DOOR_CLOSE").gameObject.SetActive(false);
        }
        else
        {
            // OPENのドアをOFF表示にする
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_DOOR_OPEN").gameObject.SetActive(false);
            objectIntroBase.transform.FindChild("anim/base/INPUT_BUTTON_DOOR_CLOSE").gameObject.SetActive(true);
        }
    }
    // ステージが全てクリアしているかチェック
    public int checkAllMapOpen()
    {
        // For each stage, counts the map cells that can be cleared from its data texture, then
        // asks isComplete whether every one of them is marked in data_map. tf is the constant
        // true.
        bool tf = true;
        int count;
        int check_count;
        int index;
        int r;
        int c;
        string code;
        int stage;
        int map_max;
        int c_count;

        c_count = 0;
        // Assigns this stage's sprites to the shared Datas objects and then reads the map_data
        // texture back, so both objects are left showing stage 7 afterwards.
        for (stage = 0; stage < 8; stage++)
        {
            // もうステージのマップを見ない様にする為、
            ((SpriteRenderer)GameObject.Find("Datas/map").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteStage[stage];
            ((SpriteRenderer)GameObject.Find("Datas/map_data").GetComponent(typeof(SpriteRenderer))).sprite = mainProcessCode.spriteStageData[stage];

            // ターゲットのテクスチャを取得。
            Texture2D target = ((SpriteRenderer)GameObject.Find("Datas/map_data").GetComponent(typeof(SpriteRenderer))).sprite.texture;
            // マップチップの色を取得。
            Color32[] pixels = target.GetPixels32();
            // 変数の初期化。
            count = 0;
            check_count = 0;
            index = 0;
            r = 0;
            c = 0;
            // 配列を取得して回す。通り終えると、インデクスを初期化。
            r = DataCode.MAP_MAX - 64;
            // Scans rows of 64 pixels, starting at the last full row (MAP_MAX - 64) and stepping
            // down to index 0. This needs MAP_MAX to be a multiple of 64 and the texture to hold
            // at least MAP_MAX pixels.
            while (r > -1)
            {
                // ここで列に応じてXをインクリメント。
                c = 0;
                while (c < 64)
                {
                    // Row start plus column. For example, with r = 128 and c = 5 this reads pixel
                    // 133.
                    index = r + c;
                    // マップチップの何番目かを取得。
                    code = ColorUtility.ToHtmlStringRGB(pixels[index]);
                    // 色に分岐処理。
                    if (code == "000000")
                    {
                        // Pure black pixels are counted so they can be removed from the total that
                        // isComplete requires.
                        check_count += 1;
                    }
                    count += 1;
                    c += 1;
                }
                r -= 64;
            }
            // For example, if MAP_MAX were 4096 and 1000 pixels were black, map_max would be 3096
            // cells to clear.
            map_max = DataCode.MAP_MAX - check_count;

            // A stage counts only when every non-black cell is marked true.
            if (tf == isComplete(stage, map_max)) c_count++;

        }
        Debug.Log("c.c:" + c_count);
        return c_count;
    }
    // クリアの主無事
    public bool isComplete(int stage, int max)
    {
        // Stage s occupies data_map indices s*MAP_MAX up to (s+1)*MAP_MAX - 1, and the method
        // counts the true entries there.
        bool tf = true;
        int i;
        int check_count;
        float progress;
        bool[] is_map = new bool[DataCode.MAP_MAX];
        bool ret;
        // 初期化
        ret = false;
        check_count = 0;
        for (i = 0; i < DataCode.MAP_MAX; i++)
        {
            // For example, for stage 2, i = 0 reads data_map[2*MAP_MAX].
            is_map[i] = MainProcessCode.data_map[i + (stage * DataCode.MAP_MAX)];
            if (is_map[i] == tf)
            {
                check_count++;
            }
        }
        // Used only in the log line below; the result depends on check_count alone.
        progress = (float)check_count / (float)max * 100;

        Debug.Log("stage:" + stage + " " + progress + "%");
        // Needs an exact match. More true entries than max also returns false.
        if (check_count == max)
        {
            ret = true;

        }
        else
        {
            ret = false;
        }
        return ret;
    }
    public void process()
    {
        // Each input is checked independently, so several branches can fire in one call. tf is the
        // constant true.
        bool tf = true;
        int i;

        // ポップアップ起動中
        if (popupNewGame == tf)
        {
            // やめる
            if (mainProcessCode.checkInput(MainProcessCode.INPUT_CANCEL) == tf)
            {
                // Closes the popup with popup_out and lowers the flag, so the next call uses the
                // title-button branch.
                SoundCode.playSE(SoundCode.CURSOR, true);
                // ポップアップを閉じる
                popupNewGame = !tf;
                mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupNewGame/anim").GetComponent(typeof(Animation)), "popup_out");
                // トラップの非表示機能を有効にする
                mainProcessCode.hideTrap();

            }
            // はじめる
            if (mainProcessCode.checkInput(MainProcessCode.INPUT_SUBMIT) == tf)
            {
                // Confirming the popup wipes all saved progress, saves it, and starts play from
                // stage 0.
                SoundCode.playSE(SoundCode.CURSOR, true);

                //データの初期化
                MainProcessCode.data_stage = 0;
                MainProcessCode.data_player_on = 0;
                MainProcessCode.data_player_x = 0;
                MainProcessCode.data_player_y = 0;
                MainProcessCode.data_warp_out_stage = 0;
                MainProcessCode.data_warp_out_index = 0;
                // The marker arrays are reset for indices 0 to 7.
                i = 0;
                while (i < 8)
                {
                    MainProcessCode.data_marker_on[i] = 0;
                    MainProcessCode.data_marker_up[i] = 0;
                    MainProcessCode.data_marker_down[i] = 0;
                    MainProcessCode.data_marker_left[i] = 0;
                    MainProcessCode.data_marker_right[i] = 0;
                    i += 1;
                }
                i = 0;
                // Clears data_map for all 8 stages, using the same stage*MAP_MAX layout that
                // isComplete reads, so each stage's completion count drops to 0.
                while (i < DataCode.MAP_MAX * 8)
                {
                    MainProcessCode.data_map[i] = false;
                    i += 1;
                }
                // ゲームデータを保存
                mainProcessCode.saveData();
                // ゲーム画面へ
                mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
                // トラップの非表示機能を有効にする
                mainProcessCode.hideTrap();
            }
        }
        else
        {
            // ニューゲーム
            if (mainProcessCode.checkInput(10000040) == tf)
            {
                // Goes to the play state without touching saved data; progress is reset only
                // through the popup's submit.
                SoundCode.playSE(SoundCode.CURSOR, true);
                // ゲーム画面へ
                mainProcessCode.setChangeState(MainProcessCode.STATE_PLAY, 0);
                // トラップの非表示機能を有効にする
                mainProcessCode.hideTrap();
            }
            // オープンポップアップ
            if (mainProcessCode.checkInput(10000030) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                // Raising the flag switches process to the popup branch from the next call on.
                popupNewGame = tf;
                mainProcessCode.setAnimation((Animation)objectIntroBase.transform.FindChild("popupNewGame/anim").GetComponent(typeof(Animation)), "popup_in");
                // トラップの非表示機能を無効にする
                mainProcessCode.showTrap();
            }
            // サウンドON
            if (mainProcessCode.checkInput(10000010) == tf)
            {
                // Sets volume 0, applies it to BGM and SE, saves it, and then setStatus shows the
                // OFF button because the value is no longer 1.0f.
                MainProcessCode.data_volume = 0.0f;
                SoundCode.setBGMVolume(MainProcessCode.data_volume);
                SoundCode.setSEVolume(MainProcessCode.data_volume);
                mainProcessCode.saveData();
                SoundCode.playSE(SoundCode.CURSOR, true);
                setStatus();
            }
            // サウンドOFF
            if (mainProcessCode.checkInput(10000020) == tf)
            {
                // Restores volume 1.0f, the one value for which setStatus shows the ON button.
                MainProcessCode.data_volume = 1.0f;
                SoundCode.setBGMVolume(MainProcessCode.data_volume);
                SoundCode.setSEVolume(MainProcessCode.data_volume);
                mainProcessCode.saveData();
                SoundCode.playSE(SoundCode.CURSOR, true);
                setStatus();
            }
            // レビューを書く
            if (mainProcessCode.checkInput(10000000) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                mainProcessCode.reviewCall();
            }
            // キャプチャを取って、アプリにシェア
            if (mainProcessCode.checkInput(10000240) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                mainProcessCode.shareCall(DataCode.SOCIAL_MESSAGE, "share_image.png");
            }
            // おすすめ４つ
            if (mainProcessCode.checkInput(10000280) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.school");
            }
            if (mainProcessCode.checkInput(10000281) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.nandakore");
            }
            if (mainProcessCode.checkInput(10000282) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.pixelmap");
            }
            if (mainProcessCode.checkInput(10000283) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tiisuu");
            }
            // プラポリ
            if (mainProcessCode.checkInput(10000330) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                Application.OpenURL("http://www.studio.example/web/pp.html");
            }
            // クレジットへ。
            if (mainProcessCode.checkInput(10000310) == tf)
            {
                SoundCode.playSE(SoundCode.CURSOR, true);
                // Switches straight to the ending state, used here as the credits screen.
                mainProcessCode.setChangeState(MainProcessCode.STATE_ENDING, 0);
            }
            // デバッグタッチ。
            if (mainProcessCode.checkInput(1000) == tf)
            {
                // Every detected tap adds one, and the flag is set only when the count hits
                // exactly 100. Later taps pass 100, so it fires once until init resets count.
                count += 1;
                if (count == 100)
                {
                    SoundCode.playSE(3, true);
                    MainProcessCode.DEBUG_TAPS_FLAG = tf;
                }
            }

        }
    }
}
