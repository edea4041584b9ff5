using UnityEngine;
using Xunit;

public class SavingTests : GameTest {
	[Fact]
	public void LevelRecordIsPackedSavedAndReadBack() {
		GameData data = GameData.GetInstance();
		GameLevelInfo first = data.GetGameLevelInfo(0);
		first.SetLastRecord(40, 12, 300, 150);
		Assert.True(first.SetBestScore(1850));
		Assert.False(first.SetBestScore(1000));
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
	}
}
