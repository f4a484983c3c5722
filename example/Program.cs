// Starts the game as the engine would (the scene, then frames) and plays it from commands typed on
// standard input, printing after each one what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Printed whenever Do rejects a line; the 1080 x 1920 size it quotes is the one Launch gives
	/// the screen.
	/// </summary>
	const string Commands = "commands: tap X Y (pixels, Y from the bottom; screen 1080 x 1920) | wait S (seconds) | mute | restart | quit";

	/// <summary>
	/// Reads until standard input ends or a line trimmed to "quit" arrives; each accepted command
	/// is followed by a fresh Show, a rejected one prints only the usage.
	/// </summary>
	public static void Main()
	{
		Launch();
		Show();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (Do(line))
				Show();
			else
				Console.WriteLine(Commands);
		}
	}

	/// <summary>Loads the scene and runs its first frame, as the engine does when the game starts.</summary>
	public static void Launch()
	{
		// Set before the first frame, so any script reading Screen in its Awake or Start already
		// sees 1080 x 1920.
		Screen.width = 1080;
		Screen.height = 1920;
		Scene.Load();
		// This frame delivers Awake and Start to every script the builder created, so the first
		// Show reads a scene whose scripts have set themselves up.
		Engine.Frame();
	}

	/// <summary>Carries out one command; false, changing nothing, when it is not one.</summary>
	public static bool Do(string line)
	{
		// Dropping empty entries lets repeated spaces through: "tap  300   500" gives the three
		// words tap, 300 and 500.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var number = new float[words.Length];
		// Each argument lands at its own word position (number[0] stays 0 for the command word);
		// numbers is true only when every argument parses, and trivially true with none. "wait
		// 1.2" gives number[1] = 1.2 in any locale.
		bool numbers = words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out number[i + 1])).All(ok => ok);
		// An empty line gives null here, which falls to default and is rejected.
		switch (words.FirstOrDefault())
		{
			// Pressing in one frame and releasing in the next is needed: a button counts as down
			// only when it was not held the frame before, so without the release frame the next
			// tap would not register as a new press.
			case "tap" when words.Length == 3 && numbers:
				Input.mousePosition = new Vector3(number[1], number[2], 0);
				Input.SetMouseButton(true);
				Engine.Frame();
				Input.SetMouseButton(false);
				Engine.Frame();
				return true;
			// Engine.Run rounds to whole frames, so "wait 0.2" runs 12 frames and "wait 0" runs
			// none.
			case "wait" when words.Length == 2 && numbers && number[1] >= 0:
				Engine.Run(number[1]);
				return true;
			case "mute" when words.Length == 1:
				Game.AudioToggle();
				return true;
			case "restart" when words.Length == 1:
				Game.Restart();
				// The frame lets any newly created scripts get Awake and Start before Show reads
				// them.
				Engine.Frame();
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Looked up on every use, so after a reload it returns the new scene's controller; with no
	/// active object of that name the call fails on a null reference.
	/// </summary>
	public static Controller Game => (Controller)GameObject.Find("Controller").GetComponent(typeof(Controller));

	static void Show()
	{
		var game = Game;
		// Lists only active objects below the object named Canvas, each with its Text label, else
		// its TextMeshProUGUI label, in quotes.
		var ui = Engine.Objects.Where(o => o.activeInHierarchy && Under(o.transform, "Canvas"))
			.Select(o => o.name + Quote((o.GetComponent(typeof(Text)) as Text)?.text ?? (o.GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI)?.text));
		Console.WriteLine("screen: " + string.Join(", ", ui));
		// gameOver is checked before started, so an ended run shows "over".
		Console.WriteLine("run: " + (game.gameOver ? "over" : game.started ? "on" : "not started") + ", score " + game.score + ", power-up " + game.powerup
			+ ", audio " + (AudioListener.pause ? "paused" : "on") + (game.BGM.isPlaying ? ", music playing" : "") + (game.failSFX.isPlaying ? ", fail sound played" : ""));
		// Pool pieces parked at y -100 fall below the -50 cut and are left out.
		var hazards = game.deathPlatform.Select(d => d.transform.position).Where(d => d.y > -50);
		// Wraps around the pool; with playerIsOn at -1 as the scene sets it, (-1 + 1) % 31 picks
		// platform 0.
		var next = game.platform[(game.playerIsOn + 1) % game.platform.Length];
		Console.WriteLine("player " + game.player.transform.position + ", next platform " + next.transform.position
			+ (next.transform.GetChild(0).gameObject.active ? " showing the colour-change text" : "")
			+ ", nearest hazard " + (hazards.Any() ? hazards.OrderBy(d => Distance(d, game.player.transform.position)).First().ToString() : "none"));
		var camera = Camera.main;
		Console.WriteLine("camera " + camera.transform.position + ", size " + camera.orthographicSize.ToString("F1", CultureInfo.InvariantCulture)
			+ ", background " + camera.backgroundColor + ", plinth colour " + game.plinthColour);
		// Clones are grouped by name, so two landing effects show as "landVFX(Clone) x2".
		var effects = Engine.Objects.Where(o => o.name.EndsWith("VFX(Clone)")).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count());
		var trail = Engine.Objects.FirstOrDefault(o => o.name == "trail(Clone)");
		var gems = Engine.Objects.Where(o => o.name == "gem(Clone)").Select(o => o.transform.position.ToString());
		Console.WriteLine("effects: " + (effects.Any() ? string.Join(", ", effects) : "none")
			+ ", trail: " + (trail == null ? "none" : trail.transform.parent == null ? "left behind at " + trail.transform.position : "behind the player")
			+ ", gems: " + (gems.Any() ? string.Join(", ", gems) : "none"));
	}

	/// <summary>
	/// Distance on the ground plane only, ignoring height: (0, 1, 0) to (3, 0, 4) gives 3 + 4 = 7.
	/// </summary>
	static float Distance(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.z - b.z);

	/// <summary>
	/// Walks up the parents; an object is never counted as under itself.
	/// </summary>
	static bool Under(Transform transform, string name) => transform.parent != null && (transform.parent.gameObject.name == name || Under(transform.parent, name));

	static string Quote(string text) => text == null ? "" : " \"" + text + "\"";
}
