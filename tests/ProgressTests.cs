/*
 * Writes progress under Classic mode, switches modes, and checks that each mode reads its own
 * values and level naming.
 */
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void SavedProgressIsKeptPerGameMode()
	{
		PrefManager.SetGameMode(GameMode.Classic);
		PrefManager.SaveCurrentLife(2);
		PrefManager.SaveCurrentCoin(40);
		PrefManager.SaveCurrentScore(900);
		PrefManager.SaveCurrentLevel(6);
		PrefManager.SaveCurrentCheckPoint(2);
		PrefManager.SaveLevelHighScore(500, 6);
		// A lower high score for the same level does not replace the higher one, so 500 stays.
		PrefManager.SaveLevelHighScore(300, 6);

		PrefManager.SetGameMode(GameMode.Modern);
		// Modern reads its own defaults: six lives, no coins or score, level 1, checkpoint 1 and
		// no high score.
		Assert.Equal(new[] { 6, 0, 0, 1, 1, 0 }, Progress());
		Assert.Equal("J x 6", PrefManager.LevelToWorld(6));
		Assert.Equal("Level6", PrefManager.LevelToSceneName(6));
		PrefManager.SaveCurrentLevel(6);
		// Level 6 maps to first checkpoint level 4 in Modern and 5 in Classic.
		Assert.Equal(4, PrefManager.FirstCheckPointLevel());

		PrefManager.SetGameMode(GameMode.Classic);
		Assert.Equal(new[] { 2, 40, 900, 6, 2, 500 }, Progress());
		Assert.Equal("2x2", PrefManager.LevelToWorld(6));
		Assert.Equal("Level_2.2", PrefManager.LevelToSceneName(6));
		Assert.Equal(5, PrefManager.FirstCheckPointLevel());
		Assert.False(PrefManager.WorldClear());
		PrefManager.ResetLife();
		Assert.Equal(3, PrefManager.CurrentLife());
	}

	static int[] Progress()
	{
		return new[] { PrefManager.CurrentLife(), PrefManager.CurrentCoin(), PrefManager.CurrentScore(),
			PrefManager.GetCurrentLevel(), PrefManager.GetCurrentCheckPoint(), PrefManager.GetLevelHighScore(6) };
	}
}
