/*
 * Checks game rules through the GameTest harness. Each test boots the game with Start or Play and
 * drives it with scripted taps and waits through Run. It then sets static state directly (input
 * slots, map flags) or reads data rows, and checks the returned values or which objects are shown.
 */
using System;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {
	[Fact]
	public void WarpGettersReadFilledRowsAndOnlyInMapToleratesAnEmptyOne(){
		Start("wait 3");
		Assert.Equal(0, DataCode.getDataWarp_IN_MAP(0));
		Assert.Equal(1, DataCode.getDataWarp_OUT_MAP(0));
		Assert.Equal(-1, DataCode.getDataWarp_IN_MAP(100));
		// For the empty row 100, IN_MAP returns -1 but OUT_MAP throws FormatException, so only the
		// in-map getter tolerates a missing value.
		Assert.Throws<FormatException>(() => DataCode.getDataWarp_OUT_MAP(100));
		Assert.Equal(string.Empty, DataCode.getDataHint_HINT(15));
	}

	[Fact]
	public void CheckInputClearsBothSlotsAndNotChangeNullClearsNone(){
		Start("wait 3");
		InputCode.input_status[0] = 10000080;
		InputCode.input_status[1] = 10000080;
		// checkInputNotChangeNull runs first, so checkInput still finds the value; the next assert
		// shows checkInput then zeroed both slots.
		Assert.True(IntroCode.mainProcessCode.checkInputNotChangeNull(10000080));
		Assert.True(IntroCode.mainProcessCode.checkInput(10000080));
		Assert.Equal(new int[] { 0, 0 }, InputCode.input_status);
		Assert.False(IntroCode.mainProcessCode.checkInput(10000080));
	}

	[Fact]
	public void AStageIsCompleteOnlyWhenEveryPictureCellIsOpenAndThenTheDoorOpens(){
		Start("wait 3");
		for(int stage = 0; stage < 8; stage++){
			Color32[] pixels = IntroCode.mainProcessCode.spriteStageData[stage].texture.GetPixels32();
			for(int i = 0; i < DataCode.MAP_MAX; i++){
				// GetPixels32 lists rows bottom-up, so cell i reads row 63 - i / 64; e.g. i = 0
				// reads pixels[4032]. Any non-black pixel marks the cell open.
				MainProcessCode.data_map[stage * DataCode.MAP_MAX + i] = ColorUtility.ToHtmlStringRGB(pixels[(63 - i / 64) * 64 + i % 64]) != "000000";
			}
		}
		// Clearing this one cell is enough for isComplete(0, 436) to return false.
		MainProcessCode.data_map[1864] = false;
		Assert.False(MainProcessCode.introCode.isComplete(0, 436));
		Run("tap CREDIT", "wait 1.6", "tap CLOSE", "tap YES", "wait 1");
		Assert.True(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_DOOR_CLOSE"));
		MainProcessCode.data_map[1864] = true;
		Assert.True(MainProcessCode.introCode.isComplete(0, 436));
		Run("tap CREDIT", "wait 1.6", "tap CLOSE", "tap YES", "wait 1");
		Assert.True(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_DOOR_OPEN"));
		Assert.False(Shown(IntroCode.objectIntroBase, "anim/base/INPUT_BUTTON_DOOR_CLOSE"));
	}

	[Fact]
	public void TheMapShareIsSplitIntoWholeAndSmallDecimalsAndCappedAtAHundred(){
		Play();
		Run("tap CONFIG", "tap MAP", "wait 1");
		MapCode.complete_max = 120;
		// Cleared first so only the 37 flags set below count.
		Array.Clear(MapCode.map_open);
		for(int i = 0; i < 37; i++) MapCode.map_open[i] = true;
		MainProcessCode.mapCode.setComplete();
		// 37 of 120 is 30.833%, shown as the whole part 30 followed by .83 in smaller text.
		Assert.Equal("30<size=70>.83%</size>", Text(MapCode.objectMapBase, "anim/base/text"));
		// More open flags than complete_max would give over 100%, yet the text reads 100.00, so
		// the share is capped.
		for(int i = 0; i < 200; i++) MapCode.map_open[i] = true;
		MainProcessCode.mapCode.setComplete();
		Assert.Equal("100<size=70>.00%</size>", Text(MapCode.objectMapBase, "anim/base/text"));
	}
}
