/*
 * Builds the objects of the title (level 0) or of level 1 whenever Engine.Load calls SetUp, then
 * reads "KEYS [FRAMES]" lines from the console, plays that many frames with those keys held and
 * prints the player's state after each line. Level stores the player, the trampoline and the
 * pieces in static fields so that Show and the tests can reach them. Every object is made by Box,
 * whose collider is as wide as asked, 1 high and centred on the object.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: sets up the objects that the title and the level would hold in the engine, then plays
/// frames from typed lines "KEYS [FRAMES]" and prints what they changed.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Only Level assigns these; after a load of level 0 they still hold the old level's objects,
	/// so Show tests Engine.level before it reads them.
	/// </summary>
	public static GameObject player, trampoline;
	public static PieceAdder[] pieces;

	public static void SetUp(int level)
	{
		// Every level other than 0 gets the one layout Level builds.
		if (level == 0)
			new GameObject("title").AddComponent<title_handler>();
		else
			Level();
	}

	/// <summary>Level 1, laid along the line the player walks: y 1 stands on the floor and the platform.</summary>
	public static void Level()
	{
		// At y 1 the player is 1 above the floor's y 0, which equals the half-heights 0.5 + 0.5,
		// and Overlap counts equality as contact, so the player stands on the floor from the first
		// frame.
		player = Box("player", 0, 1, 1, false);
		player.tag = "Player";
		// Overlap skips pairs where neither object has a Rigidbody2D, so only the player's
		// contacts (and test objects given one) raise messages.
		player.AddComponent<Rigidbody2D>();
		Anim anim = player.AddComponent<Anim>();
		anim.sprites = Sprites("player", 3);
		anim.frameRate = 10;
		player.AddComponent<SpriteRenderer>().sprite = anim.sprites[2];
		GameObject glow = new GameObject("glow");
		glow.AddComponent<SpriteRenderer>().enabled = false;
		Controller controller = player.AddComponent<Controller>();
		controller.glowAffect = glow;
		// Clip lengths are seconds of game time: isPlaying stays true for 1 s of death sound, and
		// 10 s and 8 s for the songs.
		controller.deathSound = Sound(player, 1);
		controller.backroundSound = new[] { Sound(player, 10), Sound(player, 8) };

		// The floor spans x -2 to 14 and the platform 16 to 20, which leaves a gap from 14 to 16.
		Box("floor", 6, 0, 16, false).tag = "Floor";
		Box("platform", 18, 0, 4, false).tag = "Platform";
		Box("checkpoint 1", 0, 1, 1, true).AddComponent<Checkpoint>().checkPointNumber = 1;
		Box("checkpoint 2", 8, 1, 1, true).AddComponent<Checkpoint>().checkPointNumber = 2;
		// Six pieces at x 2 to 7; only the one at x 4 has changeMusic set.
		pieces = Enumerable.Range(0, 6).Select(i => Piece(2 + i, i == 2)).ToArray();

		trampoline = Box("trampoline", 11, 1, 1, false);
		trampoline.collider2D.enabled = false;
		trampoline.AddComponent<SpriteRenderer>();
		trampoline.AddComponent<Trampline>();
		Anim springs = trampoline.AddComponent<Anim>();
		springs.sprites = Sprites("trampoline", 2);
		springs.frameRate = 10;
		GameObject range = Box("trampoline range", 11, 1, 4, true);
		range.transform.parent = trampoline.transform;
		range.AddComponent<TriggerHandler>();

		Box("enemy", -4, 1, 1, false).AddComponent<Enemy>();
		Box("spikes", 22, 1, 1, true).tag = "Enemy";
	}

	static GameObject Box(string name, float x, float y, float width, bool trigger)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0);
		Collider2D box = obj.AddComponent<Collider2D>();
		box.size = new Vector2(width, 1);
		box.isTrigger = trigger;
		return obj;
	}

	static PieceAdder Piece(float x, bool changeMusic)
	{
		GameObject obj = Box("piece", x, 1, 0.5f, true);
		obj.AddComponent<SpriteRenderer>();
		PieceAdder piece = obj.AddComponent<PieceAdder>();
		piece.sound = Sound(obj, 3);
		piece.changeMusic = changeMusic;
		piece.text = new GameObject("story text").AddComponent<SpriteRenderer>();
		piece.text.enabled = false;
		return piece;
	}

	static AudioSource Sound(GameObject obj, float seconds)
	{
		AudioSource sound = obj.AddComponent<AudioSource>();
		sound.clip = new AudioClip { length = seconds };
		return sound;
	}

	static Sprite[] Sprites(string name, int count) =>
		Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();

	static string Show()
	{
		if (Engine.level == 0)
			return "level 0: title";
		Controller c = (Controller)player.GetComponent(typeof(Controller));
		int song = Array.FindIndex(c.backroundSound, s => s.isPlaying);
		Vector3 at = player.transform.position, glow = c.glowAffect.transform.localScale;
		return $"level 1: x {at.x:0.00} y {at.y:0.00} vy {player.rigidbody2D.velocity.y:0.00} pieces {c.pieces}"
			+ $" glow {glow.x:0.000}x{glow.y:0.000} song {(song < 0 ? "none" : song + " volume " + c.backroundSound[song].volume.ToString("0.00"))}"
			+ $" text {(pieces.Any(p => p.text.enabled) ? "on" : "off")}"
			+ $" sprite {((SpriteRenderer)player.GetComponent(typeof(SpriteRenderer))).sprite.name}"
			+ $" trampoline {(trampoline.collider2D.enabled ? "on" : "off")}";
	}

	public static void Main()
	{
		Engine.SetUp = SetUp;
		Engine.Load(0);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			KeyCode[] keys;
			int frames;
			try
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// "RightArrow+Space 30" holds both keys for 30 frames and "none" holds no key for
				// 1 frame; Enum.Parse here is case-sensitive, and a bad name or count throws and
				// is reported below.
				if (words.Length is < 1 or > 2)
					throw new FormatException();
				keys = words[0] == "none" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
				frames = words.Length > 1 ? int.Parse(words[1]) : 1;
			}
			catch (Exception)
			{
				Console.WriteLine($"cannot read \"{line}\": type KEYS [FRAMES], KEYS none or KeyCode names joined by +");
				continue;
			}
			// A count of zero or less plays no frame but still prints the state.
			for (int i = 0; i < frames; i++)
				Engine.Frame(keys);
			Console.WriteLine(Show());
		}
	}
}
