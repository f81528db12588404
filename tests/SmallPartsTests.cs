/*
 * Checks small Level, Intro and World components one at a time: the tutorial hand's loop,
 * localized help text, the loading icon, the frame-rate label, cursor and debug keys, and the
 * birds and sea texture. Each test plays a scene holding the component. It then reads the
 * component's transform, material or text after set frame times.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPartsTests : GameTest
{
	[Fact]
	public void HandDemonstratesOneDirectionInALoop()
	{
		Play("Level");
		var hand = Find<HandManager>();
		var start = hand.transform.position;
		// Right moves the hand about one unit along x over about 3 s, dipping to y -0.075 at 1.05
		// s and fading to alpha 0.2-0.25. It then jumps back to the start at full alpha and
		// repeats.
		hand.MoveHandDir(MoveDir.Right);
		EngineHost.Run(1.05f);
		Assert.Equal(-0.075f, hand.transform.position.y, 3);
		EngineHost.Run(1.9f);
		Assert.InRange(hand.transform.position.x, start.x + 0.9f, start.x + 1);
		Assert.InRange(hand.GetComponent<Renderer>().material.color.a, 0.2f, 0.25f);
		EngineHost.Run(0.1f);
		Assert.Equal(start.x, hand.transform.position.x, 3);
		Assert.Equal(1f, hand.GetComponent<Renderer>().material.color.a, 3);

		// Up moves along z instead of x and leaves x at its start.
		hand.MoveHandDir(MoveDir.Up);
		EngineHost.Run(2.9f);
		Assert.Equal(start.x, hand.transform.position.x, 3);
		Assert.InRange(hand.transform.position.z, start.z + 0.9f, start.z + 1);
	}

	[Fact]
	public void HelpShowsTheLocalizedTextInTheLastEnabledHelp()
	{
		Play("Level");
		HelpManager.ShowHelp(1);
		// Without a translation, the term key itself is shown.
		Assert.Equal("Help/Hint", Find<HelpManager>().text.text);

		I2.Loc.ScriptLocalization.Terms["Help/Stars"] = "Collect the stars";
		HelpManager other = null;
		// A second HelpManager that shares the first one's helps is built last, and ShowHelp
		// writes its text there.
		EngineHost.Build(() => {
			other = new GameObject("Help2", typeof(Text)).AddComponent<HelpManager>();
			other.text = other.GetComponent<Text>();
			other.helps.AddRange(Find<HelpManager>().helps);
		});
		HelpManager.ShowHelp(2);
		// The terms are cleared so later tests see no translation.
		I2.Loc.ScriptLocalization.Terms.Clear();
		Assert.Equal("Collect the stars", other.text.text);
	}

	[Fact]
	public void LoadingIconTurnsOnlyWhileActive()
	{
		Play("Intro", 0.5f);
		var icon = Find<LoadingIcon>();
		float turned = icon.transform.localEulerAngles.z;
		// 150 to 190 degrees after 0.5 s is roughly 300 to 380 degrees per second.
		Assert.InRange(turned, 150, 190);

		icon.gameObject.SetActive(false);
		EngineHost.Run(0.5f);
		// While inactive, the icon does not turn.
		Assert.Equal(turned, icon.transform.localEulerAngles.z);
		icon.gameObject.SetActive(true);
		EngineHost.Run(0.2f);
		Assert.NotEqual(turned, icon.transform.localEulerAngles.z);
	}

	[Fact]
	public void FPSShowsTheFrameRate()
	{
		Play("World", 1);
		// A one-second run at 60 steps per second shows 60 with two decimals.
		Assert.Equal("FPS - 60.00", Find<FPS>().GetComponent<Text>().text);
	}

	[Fact]
	public void CursorKeysSetAndClearTheCursorAcrossScenes()
	{
		Play("World");
		Play("Level");
		// HideCursor is expected in Level after coming from World; K sets its texture as the
		// cursor and L clears it.
		var hide = Find<HideCursor>();
		Assert.NotNull(hide);
		EngineHost.Press(KeyCode.K);
		EngineHost.Step(0.1f);
		Assert.Same(hide.cursorTexture, Cursor.texture);
		EngineHost.Press(KeyCode.L);
		EngineHost.Step(0.1f);
		Assert.Null(Cursor.texture);
	}

	[Fact]
	public void DebugKeysReloadWorldAndTriggerTheCamera()
	{
		Play("World");
		var picker = Find<AnimatedPicker>();
		// In World, A reloads the scene, so a new AnimatedPicker exists; in Level, A fires the
		// camera's valod trigger.
		EngineHost.Press(KeyCode.A);
		EngineHost.Run(0.1f);
		Assert.NotSame(picker, Find<AnimatedPicker>());

		Play("Level");
		EngineHost.Press(KeyCode.A);
		EngineHost.Step(0.1f);
		Assert.Contains("valod", Find<CameraManager>().GetComponent<Animator>().triggers);
	}

	[Fact]
	public void BirdsTurnAndBobAndTheTextureScrolls()
	{
		Play("World", 1);
		var bird = Find<AnimatedBird>();
		float angle = bird.transform.localEulerAngles.y;
		EngineHost.Step(0.5f);
		// The turn rate over half a second must be 10 to 30 degrees per second, and the height
		// follows sin(time × rate × 0.1).
		float speed = (bird.transform.localEulerAngles.y - angle) / 0.5f;
		Assert.InRange(speed, 10, 30);
		Assert.Equal(Mathf.Sin(Time.time * speed * 0.1f), bird.transform.position.y, 3);
		// The bird's animation plays at half speed.
		Assert.Equal(0.5f, bird.GetComponentInChildren<Animation>()["Take 001"].speed);

		var sea = Find<AnimatedTexture>();
		// After one second the sea's texture offset is -0.15; the Sin ease then subtracts
		// sin(time) × 0.001.
		Assert.Equal(-0.15f, sea.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 2);
		sea.easeType = AnimatedTexture.EaseType.Sin;
		EngineHost.Step(0.5f);
		Assert.Equal(-0.15f - Mathf.Sin(Time.time) * 0.001f, sea.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 4);
	}
}
