/*
 * Loads World with chosen stage and star totals and checks how AnimatedPicker unlocks islands and
 * picks the one nearest the centre. It also checks that the sky colour and music match the chosen
 * island.
 */
using UnityEngine;
using Xunit;

public class PickerTests : GameTest
{
	private static AudioSource Music { get { return Find<AudioManager>().GetComponents<AudioSource>()[2]; } }

	[Fact]
	public void CompletedWorldWithEnoughStarsUnlocksAndCentresTheNextIsland()
	{
		// Stage 3 completed and 130 stars, at least the 120 island 1 needs, unlock that island.
		// The picker then centres it at scale 120 and plays Level2, the music for island id plus
		// one.
		GameManager.AA.Stages[3].Completed = true;
		GameManager.AA.TotalStars = 130;
		Play("World");
		var picker = Find<AnimatedPicker>();

		Assert.True(GameManager.AA.Islands[1].Unlock);
		Assert.Equal(120, picker.itemIslands[1].localScale.x);
		Assert.Equal(1, GameManager.AA.CurrentIslandID);
		Assert.Equal(picker.colors[1], picker.sky.color);
		Assert.Equal("Level2", Music.clip.name);
		Assert.True(Music.isPlaying);
		Assert.False(picker.itemIslands[2].GetChild(0).gameObject.activeSelf);
		Assert.True(picker.itemIslands[1].GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void TooFewStarsKeepTheIslandLocked()
	{
		GameManager.AA.Stages[3].Completed = true;
		// 100 stars fall short of 120, so island 0 stays current, with Level1 playing.
		GameManager.AA.TotalStars = 100;
		Play("World");
		var picker = Find<AnimatedPicker>();

		Assert.False(GameManager.AA.Islands[1].Unlock);
		Assert.False(picker.itemIslands[1].GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, GameManager.AA.CurrentIslandID);
		Assert.Equal("Level1", Music.clip.name);
	}

	[Fact]
	public void NoIslandNearTheCentreLeavesNoCurrentIslandAndNoMusic()
	{
		Play("World");
		// Shifting the islands' parent by 150 leaves none near the centre. The id becomes -1, and
		// the music lookup asks for Level0, which has no clip.
		Find<AnimatedPicker>().itemIslands[0].parent.localPosition += new Vector3(150, 0, 0);
		EngineHost.Run(0.1f);

		Assert.Equal(-1, GameManager.AA.CurrentIslandID);
		Assert.Contains("Warning: AudioManager: no clip named Level0", EngineHost.Log);
		Assert.False(Music.isPlaying);
	}
}
