/*
 * Tests drive the whole game through GameTest's helpers, which send the Player's commands (wait,
 * tap, touch, move, release, pause). They then check the scripts' statics, which objects are
 * shown, the console output and the save file. Each class covers one screen or service: loading,
 * title, play, map, ads and saving. Several tests write a static between commands, such as a
 * stage, a counter or a start point, to reach a case without playing up to it. Every test inherits
 * GameTest's fresh save file and reset statics, so none depends on another's state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void LoadingReadsTheDataThenTheTitleFollows(){
		// Loading is still running at 1.9 s and has reached the title by 2.9 s.
		Start("wait 1.9");
		Assert.Equal(MainProcessCode.STATE_RESOURCE, MainProcessCode.main_state);
		// The intro check below needs this count back between 0 and TRAP_CENTER_COUNT_RAND, so
		// passing shows that reaching the title rewrites it.
		MainProcessCode.trap_count = 99;
		Run("wait 1");
		Assert.Equal(MainProcessCode.STATE_INTRO, MainProcessCode.main_state);
		Assert.InRange(MainProcessCode.trap_count, 0, DataCode.TRAP_CENTER_COUNT_RAND);
		// Stage 0's warp exit is cell 1864. PlayFrom uses the same cell by default.
		Assert.Equal(1864, DataCode.getDataWarp_OUT_INDEX(0));
		Assert.Equal("https://store.example/android/app", DataCode.ANDROID_STORE_URL);
		// A new save file brings the reset message; the restart test in SaveTests expects the
		// continue message instead.
		Assert.Contains("=== RESET DATA ===", output.ToString());
	}

	[Fact]
	public void BrokenDataGivesTheErrorPopupWhoseCloseRetries(){
		// The resources are copied to a temporary folder so that the data file can be broken
		// without touching the real one.
		string folder = Path.Combine(Path.GetTempPath(), "resources-" + System.Guid.NewGuid());
		foreach(string file in Directory.GetFiles(Resources.path, "*", SearchOption.AllDirectories)){
			string copy = Path.Combine(folder, Path.GetRelativePath(Resources.path, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string data = Path.Combine(folder, "Datas", "dataJson.txt");
		string good = File.ReadAllText(data);
		// The JSON is cut off, so reading it fails and the error popup opens.
		File.WriteAllText(data, "{ \"Warps\": ");
		Resources.path = folder;
		Start("wait 3");
		Assert.Equal(MainProcessCode.STATE_RESOURCE, MainProcessCode.main_state);
		Assert.True(Shown(ResourceCode.objectResourceBase, "popupError/anim/base/INPUT_BUTTON_CLOSE"));
		// The good data goes back before CLOSE, so the retry reads it and goes on to the title.
		File.WriteAllText(data, good);
		Run("tap CLOSE", "wait 1");
		Assert.Equal(MainProcessCode.STATE_INTRO, MainProcessCode.main_state);
		Directory.Delete(folder, true);
	}
}

public class TitleTests : GameTest {
	[Fact]
	public void SoundOnTurnsTheSoundOffAndSavesIt(){
		// The file is checked without a pause, so the volume change is written right after the
		// frame that made it.
		Start("wait 3", "tap SOUND_ON");
		Assert.Equal(0f, MainProcessCode.data_volume);
		Assert.Contains("data_volume=0", File.ReadAllLines(prefs));
		Assert.True(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_SOUND_OFF"));
		Assert.False(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_SOUND_ON"));
		// The title now shows SOUND_OFF, and tapping it turns the sound back on (volume 1).
		Run("tap SOUND_OFF");
		Assert.Equal(1f, MainProcessCode.data_volume);
	}

	[Fact]
	public void NewGameCloseKeepsTheSaveAndYesResetsIt(){
		Start("wait 3");
		MainProcessCode.data_stage = 3;
		// The map is indexed by stage times MAP_MAX plus cell, so this marks cell 1864 of stage 3.
		MainProcessCode.data_map[3 * DataCode.MAP_MAX + 1864] = true;
		Run("tap NEWGAME", "tap CLOSE");
		Assert.False(IntroCode.popupNewGame);
		Assert.Equal(3, MainProcessCode.data_stage);
		// YES clears both the stage and the mark, and the new game starts at (5, -29).
		Run("tap NEWGAME", "tap YES", "wait 1");
		Assert.Equal(MainProcessCode.STATE_PLAY, MainProcessCode.main_state);
		Assert.Equal(0, MainProcessCode.data_stage);
		Assert.False(MainProcessCode.data_map[3 * DataCode.MAP_MAX + 1864]);
		Assert.Equal(new Vector3(5, -29, 0), Player);
	}

	[Fact]
	public void CreditShowsTheEndingWhoseFinishPopupOpensAfterTheClip(){
		// CLOSE comes 0.6 s after CREDIT and opens the ending. The finish popup is checked twice:
		// it is still shut just after that, and it opens only on a CLOSE one second later.
		Start("wait 3", "tap CREDIT", "wait 0.6", "tap CLOSE");
		Assert.Equal(MainProcessCode.STATE_ENDING, MainProcessCode.main_state);
		Assert.False(EndingCode.popupFinish);
		Run("wait 1", "tap CLOSE");
		Assert.True(EndingCode.popupFinish);
		Run("tap YES", "wait 1");
		Assert.Equal(MainProcessCode.STATE_INTRO, MainProcessCode.main_state);
	}

	[Fact]
	public void OutsideButtonsOpenWhatTheyName(){
		// OSUSUME0 is hidden, so the Host only logs the tap. SHARE hands the share text to
		// setText.
		Start("wait 3", "tap REVIEW", "tap PRIVACY", "tap SHARE", "tap OSUSUME0");
		Assert.Contains("open URL: https://store.example/android/app", output.ToString());
		Assert.Contains("open URL: http://www.studio.example/web/pp.html", output.ToString());
		Assert.Contains("setText(I am exploring a pixel map! https://store.example/android/app)", output.ToString());
		Assert.Contains("tap: INPUT_BUTTON_OSUSUME0 is not shown", output.ToString());
	}
}

public class PlayTests : GameTest {
	[Fact]
	public void DraggingWalksThatWayAndRevealsTheCellsPassed(){
		Play();
		// This text changes as cells are revealed, so its old value is kept to compare with.
		string share = Text(PlayCode.objectPlayBase, "anim/base/text");
		Walk(100, 1);
		Assert.True(Player.x > 12);
		// Row 29, column 10 is the cell at x 10, y -29 that the walk passed.
		Assert.True(PlayCode.map_open[29 * 64 + 10]);
		Assert.NotEqual(share, Text(PlayCode.objectPlayBase, "anim/base/text"));
		float x = Player.x;
		Walk(-100, 0.5f);
		// Half a second of walking left covers more than 3 units. y stays at -29, so the player
		// stays on the floor.
		Assert.True(Player.x < x - 3);
		Assert.Equal(-29, Player.y);
	}

	[Fact]
	public void ATapWithoutDraggingJumps(){
		Play();
		// A touch released where it began is a tap, and a tap jumps. 0.3 s later the player is
		// above -27, and 1.5 s after that the player is back at -29 to three places.
		Run("touch 640 360", "release", "wait 0.3");
		Assert.True(Player.y > -27);
		Run("wait 1.5");
		Assert.Equal(-29, Player.y, 3);
	}

	[Fact]
	public void WalkingIntoAOneCubeStepHopsOntoIt(){
		Play();
		Walk(100, 2.5f);
		// Passing x 20.5 is taken as having got onto or past the step.
		Assert.True(Player.x > 20.5f);
	}

	[Fact]
	public void TheWarpLeadsToTheNextStage(){
		Play();
		// Seven seconds of walking right reaches the warp. 1.2 s more is enough for stage 1 to
		// start.
		Walk(100, 7);
		Run("wait 1.2");
		Assert.Equal(1, MainProcessCode.data_stage);
		// Saved on arrival at the warp exit; the walk itself goes on, as the release came mid-warp.
		Assert.Contains("data_stage=1", File.ReadAllLines(prefs));
		// 8 is the column of cell 1864 (1864 % 64 = 8), the warp exit.
		Assert.Contains("data_player_x=8", File.ReadAllLines(prefs));
	}

	[Fact]
	public void FallingOffReturnsToTheWarpExit(){
		// Cell 1864 is 29 * 64 + 8, so play begins at x 8, y -29.
		PlayFrom(1);
		Walk(-100, 1);
		// After a second of walking left the player has dropped below the floor at -29.5, and 6 s
		// later play has put the player back at the exit.
		Assert.True(Player.y < -29.5f);
		Run("wait 6");
		Assert.Equal(MainProcessCode.STATE_PLAY, MainProcessCode.main_state);
		Assert.Equal(new Vector3(8, -29, 0), Player);
	}

	[Fact]
	public void MoveCheckYesReturnsToTheWarpExitAndRestartGoesToStageZero(){
		// Cell 29 * 64 + 15 puts the start at (15, -29), away from the exit, so the return can be
		// seen.
		PlayFrom(1, 29 * 64 + 15);
		Run("tap MOVE");
		Assert.True(PlayCode.popupMoveCheck);
		Run("tap YES", "wait 1");
		Assert.Equal(new Vector3(8, -29, 0), Player);
		// RESTART goes to stage 0 and its start point (5, -29), not to the current stage's exit.
		Run("tap MOVE", "tap RESTART", "wait 1");
		Assert.Equal(0, MainProcessCode.data_stage);
		Assert.Equal(new Vector3(5, -29, 0), Player);
	}

	[Fact]
	public void GoldWhileWalkingOpensTheCongratulationAndCloseHidesIt(){
		PlayFrom(7);
		Walk(100, 3);
		// Sub state 5 is entered while walking into the gold, and the popup opens only within the
		// next 5 s.
		Assert.Equal(5, MainProcessCode.sub_state);
		Run("wait 5");
		Assert.True(PlayCode.popupCongra);
		Run("tap CLOSE");
		// The gold walked into is the second of the stage; the first stays.
		Assert.False(PlayCode.objectGold[1].activeInHierarchy);
		Assert.True(PlayCode.objectGold[0].activeInHierarchy);
		Assert.Equal(0, MainProcessCode.sub_state);
	}

	// Stage 2's spawners each release a lift every 6 s, both at once: the Up lift beside the step
	// into slot 0, the Right lift in the floor into slot 1. A rider standing still is carried.
	[Theory]
	[InlineData(20.6f, -28f, 0f, 3f)]
	[InlineData(29.5f, -29f, 3.5f, 0f)]
	public void ALiftCarriesItsRiderToItsEndPointAndTheNextComesSixSecondsLater(float x, float y, float right, float up){
		PlayAt(2, x, y);
		Run("wait 2.5");
		// With the first row the rider must reach y -25 (-28 + 3); with the second, x 33 (29.5 +
		// 3.5). Each allows 0.01 less.
		Assert.True(Player.x >= x + right - 0.01f && Player.y >= y + up - 0.01f, "carried to " + Player);
		Run("wait 1");
		// 3.5 s into play both slots are empty again, and by 5.5 s both are filled.
		Assert.Null(PlayCode.objectEle[0]);
		Assert.Null(PlayCode.objectEle[1]);
		Run("wait 2");
		Assert.NotNull(PlayCode.objectEle[0]);
		Assert.NotNull(PlayCode.objectEle[1]);
	}

	[Fact]
	public void HintsOpenOnEnteringAndAgainAfterTheHintTimeAndAMapChange(){
		// The first hint is left open here so that its text can be checked.
		Start("wait 3", "tap START", "wait 2");
		// So many popups would bring the modal centre ad at a random turn; it is kept away.
		DataCode.TRAP_CENTER_COUNT = 100;
		Assert.True(PlayCode.popupHint);
		Assert.Equal(DataCode.getDataHint_HINT(0), Text(PlayCode.objectPlayBase, "popupHint/anim/base/text"));
		// A map visit soon after closing the first hint does not open another one. After 30 s more
		// the same round trip opens hint 1.
		Run("tap CLOSE", "tap CONFIG", "tap MAP", "wait 1", "tap CLOSE", "wait 2");
		Assert.False(PlayCode.popupHint);
		Run("wait 30", "tap CONFIG", "tap MAP", "wait 1", "tap CLOSE", "wait 2");
		Assert.True(PlayCode.popupHint);
		Assert.Equal(DataCode.getDataHint_HINT(1), Text(PlayCode.objectPlayBase, "popupHint/anim/base/text"));
	}

	[Fact]
	public void ConfigLeadsToTheMapAndHome(){
		Play();
		Run("tap CONFIG");
		Assert.True(PlayCode.popupConfig);
		Run("tap MAP", "wait 1");
		Assert.Equal(MainProcessCode.STATE_MAP, MainProcessCode.main_state);
		// Each map visit adds one to this count. The review test below relies on it.
		Assert.Equal(1, MainProcessCode.data_map_look_count);
		Run("tap CLOSE", "wait 1", "tap CONFIG", "tap HOME", "wait 1");
		Assert.Equal(MainProcessCode.STATE_INTRO, MainProcessCode.main_state);
	}

	[Fact]
	public void TheThirdMapVisitAsksForAReview(){
		Play();
		// With two visits already counted, this visit is the third. It opens the review check
		// instead of the map, and YES then goes on to the map.
		MainProcessCode.data_map_look_count = 2;
		Run("tap CONFIG", "tap MAP");
		Assert.True(PlayCode.popupReviewCheck);
		Run("tap YES", "wait 1");
		Assert.Equal(MainProcessCode.STATE_MAP, MainProcessCode.main_state);
		Assert.Contains("data_is_review=1", File.ReadAllLines(prefs));
	}
}

public class MapTests : GameTest {
	[Fact]
	public void PagesWrapShowEachShareAndCloseReturnsToPlay(){
		PlayAt(0, 10.7f, -29);
		string share = Text(PlayCode.objectPlayBase, "anim/base/text");
		Run("tap CONFIG", "tap MAP", "wait 1");
		// Stage 0 is page 1 of 8. The page text matches the play screen's share text.
		Assert.Equal("1/8", Text(MapCode.objectMapBase, "anim/base/page"));
		Assert.Equal(share, Text(MapCode.objectMapBase, "anim/base/text"));
		// The marker stands on the player's cell: x = 10.7 lies in column 11.
		Vector3 marker = MapCode.objectMapBase.transform.Find("anim/base/rect").position;
		// 10.7 lies in column 11: -0.8 + 11 * 0.0257 = -0.5173. The y check gives 3.4 - 29 *
		// 0.0257 = 2.6547.
		Assert.Equal(-0.8f + 11 * 0.0257f, marker.x, 4);
		Assert.Equal(3.4f - 29 * 0.0257f, marker.y, 4);
		Run("tap LEFT");
		// LEFT from page 1 wraps to page 8, which shows 0.00% and hides the marker. Two RIGHT taps
		// wrap through page 1 to page 2.
		Assert.Equal("8/8", Text(MapCode.objectMapBase, "anim/base/page"));
		Assert.Equal("0<size=70>.00%</size>", Text(MapCode.objectMapBase, "anim/base/text"));
		Assert.False(Shown(MapCode.objectMapBase, "anim/base/rect"));
		Run("tap RIGHT", "tap RIGHT");
		Assert.Equal("2/8", Text(MapCode.objectMapBase, "anim/base/page"));
		Run("tap CLOSE", "wait 1");
		Assert.Equal(MainProcessCode.STATE_PLAY, MainProcessCode.main_state);
	}
}

public class AdTests : GameTest {
	[Fact]
	public void BannersUntilTheCentreCountThenTheCentrePanelWhoseCloseReloads(){
		Start("wait 3");
		// The centre panel comes on the third popup (count 3, random part 0) and the interstitial
		// on the second.
		DataCode.TRAP_CENTER_COUNT = 3;
		DataCode.TRAP_CENTER_COUNT_RAND = 0;
		DataCode.INTERSTITIAL_COUNT = 2;
		MainProcessCode.trap_count = 0;
		Run("tap NEWGAME");
		// The ad calls are checked through the line logged when no script takes the message.
		Assert.Contains("show(1) has no receiver on AdMobSmartBannerCode", output.ToString());
		Assert.DoesNotContain("show() has no receiver on AdMobInterstitialCode", output.ToString());
		Run("tap CLOSE", "tap NEWGAME");
		Assert.Contains("show() has no receiver on AdMobInterstitialCode", output.ToString());
		Run("tap CLOSE", "tap NEWGAME");
		Assert.True(MainProcessCode.trap_center_flag);
		Assert.False(MainProcessCode.objectTrapCenterBase.activeInHierarchy);
		// The centre panel is flagged at once but shown only after 0.6 s.
		Run("wait 0.6");
		Assert.True(MainProcessCode.objectTrapCenterBase.activeInHierarchy);
		output.GetStringBuilder().Clear();
		// The log is cleared before this tap, so the destroy and init lines come from closing the
		// panel. trap_count starts over at 0.
		Run("tap TRAP_CLOSE");
		Assert.False(MainProcessCode.objectTrapCenterBase.activeInHierarchy);
		Assert.Contains("destroy(0) has no receiver on AdMobSmartBannerCode", output.ToString());
		Assert.Contains("init() has no receiver on AdMobInterstitialCode", output.ToString());
		Assert.Equal(0, MainProcessCode.trap_count);
	}

	[Fact]
	public void TheReviewPromptGoesFromSelectToStarsAndOpensTheStore(){
		Start("wait 3");
		// Nothing in the scripts opens the prompt; it is opened as showReview would be called.
		IntroCode.mainProcessCode.showReview();
		// GOOD swaps the select panel for the stars. A star opens the store, clears the flag and
		// saves the review.
		Run("tap REVIEW_GOOD");
		Assert.False(MainProcessCode.objectReviewSelectBase.activeInHierarchy);
		Assert.True(MainProcessCode.objectReviewStarBase.activeInHierarchy);
		Run("tap STAR_REVIEW");
		Assert.False(MainProcessCode.review_flag);
		Assert.Contains("open URL: https://store.example/android/app", output.ToString());
		Assert.Contains("data_is_review=1", File.ReadAllLines(prefs));
	}
}

public class SaveTests : GameTest {
	[Fact]
	public void PauseInPlaySavesAndSchedulesTheThreeNotifications(){
		Play();
		Walk(100, 0.5f);
		Run("pause");
		// The expected x is written with the same round-trip format that PlayerPrefs.SetFloat
		// uses, so the strings match exactly.
		Assert.Contains("data_player_x=" + Player.x.ToString("R", System.Globalization.CultureInfo.InvariantCulture), File.ReadAllLines(prefs));
		Assert.Contains("ScheduleNormal_short(Did you find the way out?)", output.ToString());
		Assert.Contains("ScheduleNormal_midium(The map is still waiting for you.)", output.ToString());
		Assert.Contains("ScheduleNormal_long(The last stage is still unexplored!)", output.ToString());
	}

	[Fact]
	public void TheEndOfInputSuspendsSoTheSaveOutlivesARestart(){
		// The commands come on standard input. Host.Main runs until that input ends, and the test
		// then reads the save file written on the way out.
		Console.SetIn(new StringReader("wait 3\ntap START\nwait 2\ntap CLOSE\ntouch 640 360\nmove 740 360\nwait 0.5\nrelease\n"));
		Host.Main();
		bool[] map = (bool[])MainProcessCode.data_map.Clone();
		Vector3 position = Player;
		// Resetting the statics acts as a new process, so only the save file carries the map and
		// position over.
		ResetStatics();
		Start("wait 3");
		Assert.Contains("=== CONTINUE DATA ===", output.ToString());
		Assert.Equal(map, MainProcessCode.data_map);
		Run("tap START", "wait 1");
		Assert.Equal(position, Player);
	}

	[Fact]
	public void RemoteSettingsAreCopiedOnce(){
		string settings = prefs + ".remote";
		// The remote values come from this file, given by REMOTESETTINGS, rather than from a
		// server.
		File.WriteAllText(settings, "AndroidOsusume=1\nAndroidTrapCenterCount=2\n");
		System.Environment.SetEnvironmentVariable("REMOTESETTINGS", settings);
		Start("wait 3");
		Assert.Equal(1, DataCode.OSUSUME);
		Assert.Equal(2, DataCode.TRAP_CENTER_COUNT);
		// The random part takes the same value, 2, from this file as the count.
		Assert.Equal(2, DataCode.TRAP_CENTER_COUNT_RAND);
		Assert.True(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_OSUSUME3"));
		// Changing the remote code's copy after start leaves OSUSUME as it was, since the values
		// are copied once.
		RemoteSettingsCode._AndroidOsusume = 0;
		Run("wait 0.1");
		Assert.Equal(1, DataCode.OSUSUME);
		File.Delete(settings);
	}
}
