/*
 * Builds each scene in code the way the engine builds it from a scene file. Boot registers one
 * build action per scene name with EngineHost, makes the objects kept across scenes inside
 * EngineHost.Build, and then steps one frame. Each scene method creates objects with Child and
 * Button, fills public fields directly, and fills private serialized fields through Set. Boot must
 * run before the first LoadScene, because a name that was never registered only logs an error and
 * loads nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Picker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of starting the game: builds each scene as its scene file would (objects,
/// components, Inspector values, tags), and the objects kept across scenes. No game logic here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Prefix joined to each short sku in World, so the product id for hints5 is this prefix
	/// followed by hints5.
	/// </summary>
	private const string Store = "com.pepelineadventures.";

	/// <summary>
	/// Registers the scenes and makes the objects kept across scenes, which keep themselves on their
	/// first frame. A GameSetup sets up or loads the saved data first, as the Intro scene does, so
	/// that any scene can be the first one.
	/// </summary>
	public static void Boot()
	{
		EngineHost.Register("Intro", Intro);
		EngineHost.Register("World", World);
		EngineHost.Register("Level", Level);
		EngineHost.Register("LevelSelect", () => { }); // no script of the game belongs to this screen
		// Inside Build no Awake or OnEnable runs until the lambda returns, so each component
		// already sees every field set here. An exception thrown here is logged, and the objects
		// made so far still wake.
		EngineHost.Build(() => {
			var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
			foreach (var clip in new[] { "Walk", "Magic", "NinoWin", "NinaWin", "CloseUp", "TakeHint", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6" })
				audio.clips.Add(new AudioClip { name = clip });
			new GameObject("HideCursor").AddComponent<HideCursor>().cursorTexture = new Texture2D { name = "Cursor" };
			Setup();
		});
		// A frame runs now, while no scene is requested, so Start and Update run once on these
		// objects. Frame loads a requested scene, destroying every root object not kept, before it
		// calls any Start, so an object that keeps itself in Start would be lost without this
		// frame.
		EngineHost.Step(1f / 60);
	}

	private static void Setup()
	{
		new GameObject("GameSetup").AddComponent<GameSetup>().initHints = 3;
	}

	public static void Intro()
	{
		Setup();
		// The GameObject constructor uses the first Transform type it is given as the transform,
		// so this object gets a RectTransform that can later be cast and sized.
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		var panel = Child(canvas, "Background", typeof(Image)).GetComponent<Image>();
		var progress = Child(canvas, "GameProgressPanel");
		var loading = Child(canvas, "Loading", typeof(LoadingIcon));
		var intro = new GameObject("Intro").AddComponent<Intro>();
		intro.nextScene = "World";
		intro.backgrounds = new[] { new Sprite { name = "Background1" }, new Sprite { name = "Background2" }, new Sprite { name = "Background3" } };
		intro.panel = panel;
		intro.gameProgressPanel = progress;
		intro.loading = loading;
		intro.cancelProgress = Button(progress, "Cancel");
		intro.okProgress = Button(progress, "OK");
	}

	public static void World()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		var sky = Child(canvas, "Sky", typeof(Image)).GetComponent<Image>();
		var scroll = Child(canvas, "Picker", typeof(RectTransform), typeof(PickerScrollRect));
		((RectTransform)scroll.transform).sizeDelta = new Vector2(1000, 600);
		var picker = scroll.GetComponent<PickerScrollRect>();
		picker.content = (RectTransform)Child(scroll, "Content", typeof(RectTransform)).transform;
		var islands = new List<Transform>();
		// Six islands 300 units apart along x: Island1 sits at 0 and Island6 at 1500, matching
		// minDistance below, and each starts at scale 60, the minSize.
		for (int i = 0; i < 6; i++)
		{
			var island = Child(picker.content.gameObject, "Island" + (i + 1));
			island.transform.localPosition = new Vector3(i * 300, 0, 0);
			island.transform.localScale = new Vector3(60, 60, 60);
			Child(island, "Collider", typeof(Collider));
			islands.Add(island.transform);
		}
		var animated = new GameObject("AnimatedPicker").AddComponent<AnimatedPicker>();
		// These private fields are filled by reflection, so each name must match the field exactly
		// and each boxed value must have the field's type, such as float for 300f.
		Set(animated, "pickerScroll", picker);
		Set(animated, "minDistance", 300f);
		Set(animated, "minAlpha", 0.5f);
		Set(animated, "minSize", 60f);
		Set(animated, "maxSize", 120f);
		animated.itemIslands = islands;
		animated.sky = sky;
		animated.colors = new List<Color> { new Color(0.4f, 0.8f, 1), new Color(1, 0.8f, 0.5f), new Color(0.3f, 0.7f, 0.4f),
			new Color(0.9f, 0.3f, 0.2f), new Color(0.7f, 0.5f, 0.9f), new Color(0.9f, 0.95f, 1) };
		picker.onValueChanged.AddListener(animated.OnScroll);

		var gps = new GameObject("GPSManager").AddComponent<GPSManager>();
		gps.leaderboard = Button(canvas, "Leaderboards");
		gps.achievement = Button(canvas, "Achievements");

		var panel = Child(canvas, "PanelIAP");
		var shop = new GameObject("IAPManager").AddComponent<IAPManager>();
		shop.panelIAP = panel;
		shop.hints = Child(panel, "Hints", typeof(Text)).GetComponent<Text>();
		shop.facebook = Button(panel, "Facebook").gameObject;
		shop.loading = Child(canvas, "Loading");
		shop.loading.SetActive(false);
		// skus and amounts are parallel arrays read by the same index. For example, i = 1 gives
		// hints15 with amount 15 and type Hint, and i = 3 gives medals30 with 30 and type Medal.
		// The last three get amount 0 and type Hint, since only indexes 2 and 3 are medals.
		string[] skus = { "hints5", "hints15", "medals10", "medals30", "adfree", "unlock", "starterpack" };
		int[] amounts = { 5, 15, 10, 30, 0, 0, 0 };
		for (int i = 0; i < skus.Length; i++)
		{
			var button = Button(panel, skus[i]);
			shop.iaps.Add(new iap { sku = Store + skus[i], button = button, label = button.GetComponentInChildren<Text>(),
				type = i == 2 || i == 3 ? IAPType.Medal : IAPType.Hint, amount = amounts[i] });
		}

		var birds = new GameObject("Birds").AddComponent<AnimatedBird>();
		birds.yRotation = true;
		birds.move = true;
		birds.speedRange = new Vector2(10, 30);
		Child(birds.gameObject, "Bird", typeof(Animation));
		new GameObject("Sea", typeof(Renderer)).AddComponent<AnimatedTexture>().offSetSpeed = new Vector2(0.1f, 0);
		Child(canvas, "FPS", typeof(Text), typeof(FPS));
		new GameObject("Pupul", typeof(Pupul));
	}

	public static void Level()
	{
		var camera = new GameObject("Main Camera", typeof(Camera), typeof(Animator));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(3, 20, -20);
		var cameraManager = camera.AddComponent<CameraManager>();
		cameraManager.board3x3 = new GameObject("Board3x3");
		cameraManager.board4x4 = new GameObject("Board4x4");
		// TileManager's Awake looks up the objects tagged Player and Nina. They are made after it,
		// and it finds them because Build runs every Awake only once the whole scene exists.
		var tiles = new GameObject("TileManager").AddComponent<TileManager>();
		tiles.gameObject.tag = "TileManager";
		tiles.Path = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 1), new Vector3(2, 0, 2) };
		Character("Nino", "Player", PlayerType.Nino, typeof(PlayerController)).transform.position = tiles.Path[0];
		Character("Nina", "Nina", PlayerType.Nina, typeof(NinaController)).transform.position = tiles.Path[4];
		new GameObject("Hint", typeof(HintManager)).transform.position = tiles.Path[1];
		new GameObject("Hand", typeof(Renderer), typeof(HandManager)).transform.position = new Vector3(0, 0.5f, -1);
		var help = new GameObject("Help", typeof(Text)).AddComponent<HelpManager>();
		help.text = help.GetComponent<Text>();
		foreach (var term in new[] { "Help/Move", "Help/Hint", "Help/Stars" })
			help.helps.Add(new HelpManager.hlp { text = term });
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		Button(canvas, "Share").gameObject.AddComponent<FacebookShare>();
	}

	private static GameObject Character(string name, string tag, PlayerType type, Type controller)
	{
		var character = new GameObject(name, controller, typeof(Animator));
		character.tag = tag;
		var animation = character.AddComponent<PlayerAnimatorController>();
		animation.type = type;
		animation.animator = character.GetComponent<Animator>();
		return character;
	}

	private static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var child = new GameObject(name, components);
		// Setting parent keeps the new object's world position at the origin, so its localPosition
		// becomes the negative of the parent's position at that moment.
		child.transform.parent = parent.transform;
		return child;
	}

	private static Button Button(GameObject parent, string name)
	{
		var button = Child(parent, name, typeof(Button));
		Child(button, "Text", typeof(Text));
		return button.GetComponent<Button>();
	}

	/// <summary>Sets a private [SerializeField] field, as the scene file's Inspector values are set.</summary>
	private static void Set(object target, string field, object value)
	{
		// With these flags GetField finds a private field only when it is declared on the object's
		// own class. When no field matches, it returns null and SetValue throws; Build catches and
		// logs that, and the rest of the scene's build is skipped.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
