/*
 * Checks the defaults GameManager.AA gets on a first start, and what a DataManager save followed
 * by a restart keeps.
 */
using UnityEngine;
using Xunit;

public class SavedProgressTests : GameTest
{
	[Fact]
	public void FirstStartBuildsDefaultsAndSecondStartLoadsTheSavedChanges()
	{
		Assert.Equal("English", GameManager.AA.Language);
		Assert.Equal(3, GameManager.AA.AvailableHints);
		Assert.Equal(850, GameManager.AA.Islands[5].RequiredStars);
		Assert.Equal(99, GameManager.AA.Stages.Count);
		Assert.Equal("AC", GameManager.AA.Stages[28].Name);
		Assert.Empty(GameManager.AA.Levels);

		GameManager.AA.TotalStars = 42;
		GameManager.AA.LevelProps["A-1"] = 3;
		// The added Level is not expected back after the restart, while stars and LevelProps are.
		GameManager.AA.Levels.Add(new Level());
		DataManager.Save();
		Start();

		Assert.Equal(42, GameManager.AA.TotalStars);
		Assert.Equal(3, GameManager.AA.LevelProps["A-1"]);
		Assert.Equal(3, GameManager.AA.AvailableHints);
		Assert.Empty(GameManager.AA.Levels);
	}

	[Fact]
	public void DeleteDataBuildsFreshDataAgain()
	{
		GameManager.AA.AvailableHints = 40;
		GameManager.AA.Islands[1].Unlock = true;
		DataManager.Save();

		EngineHost.Build(() => {
			// A GameSetup with DeleteData set makes the next load drop the saved 40 hints and
			// unlocked island. It rebuilds the defaults with initHints of 3.
			var setup = new GameObject("GameSetup").AddComponent<GameSetup>();
			setup.initHints = 3;
			setup.DeleteData = true;
		});
		DataManager.Load();

		Assert.Equal(3, GameManager.AA.AvailableHints);
		Assert.False(GameManager.AA.Islands[1].Unlock);
	}
}
