/*
 * Tests save GameData through PlayerPrefs and read it back through FreshGameData. They cover level
 * records and unlocking, first-start defaults, shop items, equipped cards and sound settings, and
 * a save aimed at a missing folder must keep progress in memory.
 */
using UnityEngine;
using Xunit;

public class SavingTests : GameTest {
	[Fact]
	public void LevelRecordIsPackedSavedAndReadBack() {
		GameData data = GameData.GetInstance();
		GameLevelInfo first = data.GetGameLevelInfo(0);
		first.SetLastRecord(40, 12, 300, 150);
		// SetBestScore returns true only for a higher score, so 1000 after 1850 is refused.
		Assert.True(first.SetBestScore(1850));
		Assert.False(first.SetBestScore(1000));
		// Completing level 0 gives it status 1 and opens level 1 with status 2. Level 2 stays at
		// 0.
		data.CurQuestLevelComplete();
		data.Save(null);

		GameData next = FreshGameData();
		Assert.NotSame(data, next);
		GameLevelInfo read = next.GetGameLevelInfo(0);
		Assert.Equal(1, read.GetStatus());
		Assert.Equal(1850, read.GetBestScore());
		Assert.Equal(40, read.GetCompleteTime());
		Assert.Equal(12, read.GetBestDiamondNum());
		Assert.Equal(2, next.GetGameLevelInfo(1).GetStatus());
		Assert.Equal(0, next.GetGameLevelInfo(2).GetStatus());

		// A save that can't be written (its folder is missing) keeps the progress in memory.
		PlayerPrefs.Reset(System.IO.Path.Combine(prefsFile + ".missing", "game.prefs"));
		next.Save(null);
		Assert.Equal(1850, next.GetGameLevelInfo(0).GetBestScore());
		Assert.Equal(2, next.GetGameLevelInfo(1).GetStatus());
	}

	[Fact]
	public void FirstStartInitialisesAndEquipmentCardsAndSettingsAreReadBack() {
		// On first start only level 0 is open (status 2), no item is obtained, and the sound
		// settings are enabled.
		GameData data = GameData.GetInstance();
		Assert.Equal(0, data.GetDiamond());
		Assert.Equal(0, data.GetCurLevelIdx());
		Assert.Equal(2, data.GetGameLevelInfo(0).GetStatus());
		Assert.Equal(0, data.GetGameLevelInfo(1).GetStatus());
		Assert.True(data.IsBgSoundEnable() && data.IsSfxSoundEnable());
		Assert.False(data.IsKnowPressed());
		Assert.Equal(-1, data.GetEquippedCloth());
		Assert.All(data.GetAllShopItems(), item => Assert.False(item.IsObtained()));
		Assert.True(data.GetEquippedCard(0) <= 0);

		data.SetDiamond(1210);
		data.SetCurLevelIndex(4);
		data.accumulatePlayGameCount();
		EquipmentInfo cowboy = data.GetAllShopItems()[2];
		cowboy.SetObtainStatus(true);
		cowboy.SetEquipStatus(true);
		cowboy.name = "Cowboy";
		data.GetAllShopItems()[5].SetObtainStatus(true);
		// The card goes into slot 0 together with its name, and both come back from the saved
		// data.
		data.AddEquippedCard(EquipmentInfo.TYPE_EXTRA_SPEEDUP, "Speed");
		data.SetBgSound(0);
		data.SetSfxSound(0);
		data.iTipKnowPressed = 1;
		data.Save(null);

		for (int start = 0; start < 2; start++) {	// read back, and again after that start has saved
			GameData next = FreshGameData();
			Assert.Equal(1210, next.GetDiamond());
			Assert.Equal(4, next.GetCurLevelIdx());
			Assert.Equal(1, next.GetPlayCount());
			Assert.Equal(1, next.GetEquippedCloth());
			Assert.Equal("Cowboy", next.GetAllShopItems()[2].name);
			Assert.True(next.IsLevelAllUnclocked());
			Assert.False(next.GetAllShopItems()[0].IsObtained());
			Assert.Equal(EquipmentInfo.TYPE_EXTRA_SPEEDUP, next.GetEquippedCard(0));
			Assert.Equal("Speed", next.GetEquippedCardName(0));
			Assert.True(next.GetEquippedCard(1) <= 0);
			Assert.False(next.IsBgSoundEnable() || next.IsSfxSoundEnable());
			Assert.True(next.IsKnowPressed());
		}
	}
}
