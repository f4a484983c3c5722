// The game's scene, built in code with the values the scene file would hold (the scene file itself
// is not written; objects are plain boxes, no art), registered as level 0.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers its builder as level 0 and loads it, so restarting through LoadLevel(0) builds the
/// same scene again.
/// </summary>
public static class Scene
{
	public static void Load()
	{
		// The builder must be registered before LoadLevel, which first clears the previous
		// objects, coroutines, overlaps and tweens and then calls Engine.Levels[index].
		Engine.Levels[0] = Build;
		Application.LoadLevel(0);
	}

	/// <summary>
	/// The controller's tuning fields are set here, before any frame, so they are already in place
	/// when its Awake and Start run in the first Engine.Frame.
	/// </summary>
	static void Build()
	{
		var controllerObject = new GameObject("Controller");
		var controller = controllerObject.AddComponent<Controller>();
		controller.camSpeed = 10;
		controller.platformMoveDistance = 3;
		controller.lerpInfluence = 5;
		controller.startTimeToDie = 3;
		controller.timeToDieDrop = 0.1f;
		controller.minTimeToDie = 1;
		controller.waitForBad = 5;
		controller.badRangeSmall = 3;
		controller.badRangeBig = 8;
		controller.collectibleMin = 20;
		controller.collectibleMax = 40;
		// At -1 the platform after the player's is index 0 of the pool.
		controller.playerIsOn = -1;
		controller.delay = -1;

		var camera = Make("Main Camera", new Vector3(0, 10, -10), null);
		// Camera.main finds the camera only through this tag.
		camera.tag = "MainCamera";
		var camColour = camera.AddComponent<CamColour>();
		camColour.controller = controllerObject;
		camColour.colour = Palette(0.2f);
		var view = camera.AddComponent<Camera>();
		view.orthographicSize = 10;
		// The background starts on entry 0 of the camera's palette.
		view.backgroundColor = camColour.colour[0];

		controller.player = Make("Player", new Vector3(0, 1.25f, 0), null);
		controller.player.AddComponent<Player>().controller = controllerObject;
		controller.player.AddComponent<Animator>();
		// A box of edge 1 at height 1.25 overlaps the start platform's box of edge 2 at 0: the
		// doubled gap 2.5 is below the summed sizes 3, so the two touch from the first frame.
		Box(controller.player, 1);
		// Made at the player's own position under the player's transform, so its local offset is
		// zero and it moves with the player.
		controller.trailSpawn = Make("TrailSpawn", new Vector3(0, 1.25f, 0), controller.player.transform);

		controller.startPlatform = Make("StartPlatform", new Vector3(0, 0, 0), null);
		controller.startPlatform.AddComponent<Platform>().startPlatform = true;
		Box(controller.startPlatform, 2);
		controller.platformSpawn = Make("PlatformSpawn", new Vector3(0, 0, 0), null);
		controller.platformParent = new GameObject("Platforms");
		// Pools of 31 platforms tagged "Platform" and 8 hazards tagged "Death", all parked out of
		// view until used.
		controller.platform = Plinths(controller.platformParent, 31, "Platform");
		controller.platformParentDeath = new GameObject("DeathPlatforms");
		controller.deathPlatform = Plinths(controller.platformParentDeath, 8, "Death");

		// Show lists only what sits below this object.
		var canvas = new GameObject("Canvas").transform;
		controller.logo = Make("logo", new Vector3(0, 0, 0), canvas);
		controller.tapToPlayText = Label<TextMeshProUGUI>("tapToPlayText", canvas, "TAP TO PLAY").gameObject;
		controller.tutorial = Label<TextMeshProUGUI>("tutorial", canvas, "TAP LEFT OR RIGHT").gameObject;
		// The tutorial and the score stay hidden until a run starts.
		controller.tutorial.active = false;
		controller.scoreUI = Label<TextMeshProUGUI>("scoreUI", canvas, "0");
		controller.scoreUI.gameObject.active = false;
		controller.bestScoreUI = Label<TextMeshProUGUI>("bestScoreUI", canvas, "");
		// A child of a hidden parent is not active in the hierarchy, so everything built under
		// resultsUI stays hidden until resultsUI is shown.
		controller.resultsUI = Hidden("resultsUI", canvas);
		controller.bestUI = Hidden("bestUI", controller.resultsUI.transform);
		controller.bestNumberUI = Label<Text>("bestNumberUI", controller.bestUI.transform, "").gameObject;
		controller.notBestUI = Hidden("notBestUI", controller.resultsUI.transform);
		controller.notBestTopUI = Label<Text>("notBestTopUI", controller.notBestUI.transform, "").gameObject;
		controller.notBestBottomUI = Label<Text>("notBestBottomUI", controller.notBestUI.transform, "").gameObject;

		controller.jumpSFX = new GameObject("jumpSFX").AddComponent<AudioSource>();
		controller.failSFX = new GameObject("failSFX").AddComponent<AudioSource>();
		controller.BGM = new GameObject("BGM").AddComponent<AudioSource>();

		// An inactive parent keeps the templates out of play: their scripts get no messages, their
		// colliders take no part in triggers and Find skips them, while a copy made under an
		// active parent is active.
		var prefabs = Hidden("Prefabs", null).transform;
		controller.gem = Make("gem", new Vector3(0, 1.5f, 0), prefabs);
		controller.trails = Make("trail", new Vector3(0, 0, 0), prefabs);
		controller.landVFX = Make("landVFX", new Vector3(0, 0, 0), prefabs);
		controller.landVFX.AddComponent<KillMe>().waitTime = 1;
		controller.impactVFX = Make("impactVFX", new Vector3(0, 0, 0), prefabs);
		controller.impactVFX.AddComponent<KillMe>().waitTime = 1;
	}

	/// <summary>
	/// The parent is set first, so the given position is taken as a world position and stored as
	/// the offset from that parent.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.position = position;
		return gameObject;
	}

	static GameObject Hidden(string name, Transform parent)
	{
		var gameObject = Make(name, new Vector3(0, 0, 0), parent);
		gameObject.active = false;
		return gameObject;
	}

	/// <summary>
	/// Sets the text only on the two label types the scene uses; any other component type is
	/// returned without text.
	/// </summary>
	static T Label<T>(string name, Transform parent, string text) where T : Component, new()
	{
		var label = Make(name, new Vector3(0, 0, 0), parent).AddComponent<T>();
		if (label is Text uiText) uiText.text = text;
		if (label is TextMeshProUGUI tmpText) tmpText.text = text;
		return label;
	}

	/// <summary>
	/// A cube collider of the given edge, centred on the object.
	/// </summary>
	static void Box(GameObject gameObject, float size) => gameObject.AddComponent<Collider>().size = new Vector3(size, size, size);

	/// <summary>Five distinct colours around a base shade.</summary>
	static Color[] Palette(float shade) => new[]
	{
		new Color(shade, 0.4f, 0.8f), new Color(0.8f, shade, 0.4f), new Color(0.4f, 0.8f, shade), new Color(0.8f, 0.8f, shade), new Color(shade, shade, 0.8f),
	};

	/// <summary>Pool platforms parked out of the way; platforms, not hazards, have the colour-change text as child 0.</summary>
	static GameObject[] Plinths(GameObject parent, int count, string tag)
	{
		// Each piece is parked at y -100, named from its tag and index, such as "Platform 3", and
		// given two materials: the first takes one colour, the second the top, middle and bottom
		// colours.
		var plinths = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			var plinth = plinths[i] = Make(tag + " " + i, new Vector3(0, -100, 0), parent.transform);
			plinth.tag = tag;
			plinth.AddComponent<Platform>().distance = 5;
			var colour = plinth.AddComponent<PlinthColour>();
			colour.Colours = Palette(0.1f);
			colour.ColourArray1 = Palette(0.3f);
			colour.ColourArray2 = Palette(0.5f);
			colour.ColourArray3 = Palette(0.7f);
			plinth.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
			Box(plinth, 2);
			// Made after the collider and before anything else is added, so the colour-change text
			// is child 0 of each platform; a child added later comes after it.
			if (tag == "Platform")
				Label<TextMeshProUGUI>("colourChangeText", plinth.transform, "COLOUR CHANGE").gameObject.active = false;
		}
		return plinths;
	}
}
