/*
 * Checks level 1's scripts by holding keys for some frames and then reading positions, velocities,
 * sprites, sounds and counters from Scene and the scripts. xUnit makes a new instance for each
 * test, so the constructor reloads level 1 and plays one frame with no keys, which starts every
 * script before the test begins. Statics such as Checkpoint.checkPoint survive between tests and
 * are only reset by that reload. Play holds the keys for each of its frames, and MoveTo teleports
 * the player, then plays one frame so the contact messages for the new place are sent.
 */
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine's level, run one after another.
public class JobTests
{
	static Controller controller => (Controller)Scene.player.GetComponent(typeof(Controller));
	static Vector3 at => Scene.player.transform.position;
	static float vy => Scene.player.rigidbody2D.velocity.y;

	public JobTests()
	{
		Engine.SetUp = Scene.SetUp;
		Engine.Load(1);
		Engine.Frame();
	}

	static void Play(int frames, params KeyCode[] keys)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame(keys);
	}

	static void MoveTo(float x)
	{
		Scene.player.transform.position = new Vector3(x, 1, 0);
		// Without this frame no Enter or Exit message would reach the scripts before the next
		// assertion.
		Play(1);
	}

	static string Sprite(GameObject obj) => ((SpriteRenderer)obj.GetComponent(typeof(SpriteRenderer))).sprite.name;

	[Fact]
	public void TitleLoadsTheLevelOnSpace()
	{
		Engine.Load(0);
		Play(5);
		Assert.Equal(0, Engine.level);
		Play(1, KeyCode.Space);
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void WalkMovesBySpeedTimesSeconds()
	{
		// 30 frames are 0.5 s, so reaching x 1 means 2 units per second; 15 frames left take off
		// 0.5.
		Play(30, KeyCode.RightArrow);
		Assert.Equal(1, at.x, 3);
		Play(15, KeyCode.LeftArrow);
		Assert.Equal(0.5, at.x, 3);
	}

	[Fact]
	public void JumpOnlyFromFloorOrPlatform()
	{
		Play(3, KeyCode.Space);
		Assert.Equal(2, vy);
		// At x 15 the player is 9 from the floor's centre, past its half-width 8.5 plus 0.5, and 3
		// from the platform's, past 2.5, so it touches neither and vy keeps its old 2.
		MoveTo(15);
		Play(1, KeyCode.Space);
		Assert.Equal(2, vy);
		MoveTo(18);
		Play(1, KeyCode.Space);
		Assert.Equal(4, vy);
	}

	[Fact]
	public void JumpShowsTheSpritesInTurn()
	{
		Play(1, KeyCode.Space);
		// At 60 frames per second each later sprite holds for 6 frames.
		Play(5);
		Assert.Equal("player 2", Sprite(Scene.player));
		Play(1);
		Assert.Equal("player 0", Sprite(Scene.player));
		Play(6);
		Assert.Equal("player 1", Sprite(Scene.player));
		Play(6);
		Assert.Equal("player 2", Sprite(Scene.player));
	}

	[Fact]
	public void OnlyAHigherCheckpointBecomesTheRespawnPoint()
	{
		Assert.Equal(1, Checkpoint.checkPoint);
		MoveTo(8);
		Assert.Equal(2, Checkpoint.checkPoint);
		MoveTo(0);
		Assert.Equal(2, Checkpoint.checkPoint);
		Assert.Equal(8, Checkpoint.checkPointObject.transform.position.x);
		// The reload must bring back checkpoint 1 at x 0, even though the static value was 2.
		Engine.Load(1);
		Play(1);
		Assert.Equal(1, Checkpoint.checkPoint);
		Assert.Equal(0, Checkpoint.checkPointObject.transform.position.x);
	}

	[Fact]
	public void DeathRespawnsAtTheCheckpoint()
	{
		MoveTo(8);
		AudioSource deathSound = controller.deathSound;
		// x 5 dies by the X key, x -4 on the enemy and x 22 on the spikes.
		foreach (float x in new[] { 5f, -4, 22 })
		{
			Scene.player.rigidbody2D.velocity = new Vector2(1, 3);
			MoveTo(x);
			Play(1, x == 5 ? KeyCode.X : KeyCode.None);
			Assert.Equal(8, at.x);
			Assert.Equal(0, vy);
			Assert.True(deathSound.isPlaying);
			// Playing 60 frames lets the 1 s death sound end, so the next check sees a new play.
			Play(60);
		}
		MoveTo(5);
		Assert.Equal(5, at.x);
		// Before any checkpoint is reached, the player respawns where the level started.
		Engine.Load(1);
		// Set before the first frame, so the scripts start with the player at x -2, 2 from
		// checkpoint 1 and out of its reach.
		Scene.player.transform.position = new Vector3(-2, 1, 0);
		Play(1);
		Scene.player.rigidbody2D.velocity = new Vector2(1, 3);
		MoveTo(-2.5f);
		Play(1, KeyCode.X);
		Assert.Equal((-2f, 0f), (at.x, vy));
	}

	[Fact]
	public void PieceTellsItsStoryThenCounts()
	{
		PieceAdder piece = Scene.pieces[2];
		// The box has a Rigidbody2D and so touches the piece, yet the piece stays enabled: only
		// the player collects it.
		GameObject other = new GameObject("box");
		other.AddComponent<Rigidbody2D>();
		other.AddComponent<Collider2D>();
		other.transform.position = piece.transform.position;
		Play(1);
		Assert.True(piece.gameObject.collider2D.enabled);
		MoveTo(piece.transform.position.x);
		Assert.False(piece.gameObject.collider2D.enabled);
		Assert.False(((SpriteRenderer)piece.GetComponent(typeof(SpriteRenderer))).enabled);
		Assert.True(piece.text.enabled && piece.sound.isPlaying);
		Assert.Equal((0, 1, 0f), (controller.pieces, controller.currentSound, controller.soundFader));
		// 180 frames are 3 s of game time.
		Play(180);
		Assert.Equal((1, 1f), (controller.pieces, controller.soundFader));
		Assert.False(piece.text.enabled);
	}

	[Fact]
	public void GlowGrowsWithTheSquareOfThePieces()
	{
		Assert.True(((SpriteRenderer)controller.glowAffect.GetComponent(typeof(SpriteRenderer))).enabled);
		controller.pieces = 4;
		Play(200);
		Vector3 scale = controller.glowAffect.transform.localScale;
		Assert.Equal(1.08, scale.x, 3);
		Assert.Equal(1.08, scale.y, 3);
	}

	[Fact]
	public void MusicFadesAndPlaysAgain()
	{
		AudioSource[] songs = controller.backroundSound;
		controller.soundFader = 0;
		Play(30);
		Assert.InRange(songs[0].volume, 0.1, 0.9);
		Play(600);
		Assert.True(songs[0].isPlaying);
		controller.currentSound = 1;
		Play(600);
		Assert.True(songs[1].isPlaying);
		Assert.False(songs[0].isPlaying);
	}

	[Fact]
	public void SixPiecesGoBackToTheTitle()
	{
		Controller player = controller;
		// 240 frames at 2 units per second carry the player from x 0 to 8, past every piece at x 2
		// to 7.
		Play(240, KeyCode.RightArrow);
		Play(130);
		Assert.Equal(6, player.pieces);
		Play(290);
		Assert.Equal(1, Engine.level);
		Play(30);
		// player keeps the level's Controller, since the title has none.
		Assert.Equal((0, 0), (Engine.level, player.pieces));
	}

	[Fact]
	public void TrampolineBouncesAndAnimates()
	{
		// At x 10 the player is 1 from the trampoline at x 11, inside the range trigger, which
		// stretches 2.5 either way, and touching the trampoline's own box.
		MoveTo(10);
		Play(1);
		Assert.Equal(4, vy);
		Play(12);
		Assert.Equal("trampoline 1", Sprite(Scene.trampoline));
	}

	[Fact]
	public void TrampolineColliderIsOnOnlyInRange()
	{
		Assert.False(Scene.trampoline.collider2D.enabled);
		// x 9 is 2 from x 11, inside the range's 2.5 but beyond the box's 1, so the collider turns
		// on without a bounce.
		MoveTo(9);
		Play(1);
		Assert.True(Scene.trampoline.collider2D.enabled);
		MoveTo(0);
		Assert.False(Scene.trampoline.collider2D.enabled);
	}
}
