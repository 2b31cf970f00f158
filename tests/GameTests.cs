// The game's jobs, run through the scene as the example builds it, on the engine stand-in's clock.
// Tests run one at a time: the stand-in holds one scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class GameTests {
	// Seeds, found by play: with no key pressed the roots of Deep split at 25 and 50 ft and all live
	// on to 50 ft; in FirstRootHitsRock the first root hits a rock while the second lives; in
	// EarlierRootDies three roots grow and the first dies while the third lives.
	const int Deep = 4;
	const int FirstRootHitsRock = 6;
	const int EarlierRootDies = 39;

	static GameManager Game {
		get { return GameManager.Instance; }
	}

	static UIManager UI {
		get { return UIManager.Instance; }
	}

	static void Load(int seed) {
		Random.seed = seed;
		Input.keysHeld.Clear();
		Scene.Load();
	}

	// Runs frames until the cut scene is over and the first root is out; the first tick is next.
	static Root Begin(int seed) {
		Load(seed);
		while (Game.CurrentRoot == null) {
			Engine.Frame(.05f);
		}
		return Game.CurrentRoot;
	}

	// Four frames of 0.05 s hold exactly one GameUpdate tick.
	static void Tick(int ticks = 1) {
		for (int i = 0; i < 4 * ticks; i++) {
			Engine.Frame(.05f);
		}
	}

	static void Press(KeyCode key) {
		Input.keysDown.Add(key);
		Input.keysHeld.Add(key);
	}

	static void Space() {
		Input.keysDown.Add(KeyCode.Space);
		Engine.Frame(.05f);
	}

	static void Click(Vector2 world) {
		Camera camera = Camera.main;
		Vector3 centre = camera.transform.position;
		float height = camera.orthographicSize * 2;
		Input.mousePosition = new Vector3(((world.x - centre.x) / (height * camera.aspect) + .5f) * camera.pixelWidth,
		                                  ((world.y - centre.y) / height + .5f) * camera.pixelHeight, 0);
		Input.mouseButtonDown = true;
		Engine.Frame(.05f);
	}

	// Ticks until the first split and returns the new root.
	static Root Split() {
		while (Game.Roots.Count < 2) {
			Tick();
		}
		return Game.Roots[1];
	}

	// Selects the split root once it heads down and steers it sideways into the first root's trail.
	static void SteerSplitRootIntoFirst(Root first, Root split) {
		Tick(5);
		Space();
		Press(split.Position.x > first.Position.x ? KeyCode.LeftArrow : KeyCode.RightArrow);
		Tick(6);
	}

	static bool Highlighted(Root root) {
		return root.gameObject.GetComponentsInChildren<SpriteRenderer>().All(sprite => sprite.enabled);
	}

	static bool Dark(Root root) {
		return root.gameObject.GetComponentsInChildren<SpriteRenderer>().All(sprite => !sprite.enabled);
	}

	static int Hearts() {
		return UI.heartIcons.Count(heart => heart.enabled);
	}

	static int Pieces(Root root) {
		return root.gameObject.GetComponentsInChildren<BoxCollider2D>().Length;
	}

	static List<GameObject> Objects(string name) {
		return Engine.objects.FindAll(go => go.name == name);
	}

	static void AssertAt(float x, float y, Root root) {
		Assert.Equal(x, root.Position.x, 3);
		Assert.Equal(y, root.Position.y, 3);
	}

	[Fact]
	public void Start_KeysWaitForTheCutSceneThenOneSelectedRootHeadsDown() {
		Load(1);
		for (int i = 0; i < 30; i++) {
			Press(KeyCode.LeftArrow);
			Input.keysDown.Add(KeyCode.Space);
			Engine.Frame(.05f);
		}
		Assert.Empty(Game.Roots);
		Input.keysHeld.Clear();

		Root root = Begin(1);
		Assert.Single(Game.Roots);
		AssertAt(0, -.5f, root);
		Assert.Equal(Direction.DOWN, root.CurrentDirection);
		Assert.True(Highlighted(root));
		Assert.Equal(3, Hearts());
		// Rows one unit apart from 0 down to the bottom of the view, 18 tiles across its 17.8 units.
		List<float> rows = Objects("DirtTile").Select(tile => tile.transform.position.y).ToList();
		Assert.Equal(6 * 18, rows.Count);
		Assert.Equal(new float[] { 0, -1, -2, -3, -4, -5 }, rows.Distinct());
	}

	[Fact]
	public void Growth_EachTickLaysAPieceAndMovesTheTipDown() {
		Root root = Begin(1);
		Tick();
		AssertAt(0, -.7f, root);
		Assert.Equal(2, Pieces(root));
		Tick(9);
		AssertAt(0, -2.5f, root);
		Assert.Equal(11, Pieces(root));
		Assert.Equal("DEPTH: 2 FT", UI.depthLabel.text);
	}

	[Fact]
	public void Steering_HeldKeyTurnsTheSelectedRootAndLettingGoTurnsItDown() {
		Root root = Begin(1);
		Press(KeyCode.LeftArrow);
		Tick(2);
		AssertAt(-.4f, -.5f, root);
		Input.keysHeld.Clear();
		Tick();
		AssertAt(-.4f, -.7f, root);
		Press(KeyCode.D);
		Tick();
		AssertAt(-.2f, -.7f, root);
	}

	[Fact]
	public void Selection_SpaceCyclesAndAClickPicksOnlyARoot() {
		Root first = Begin(Deep);
		Root split = Split();
		Space();
		Assert.Same(split, Game.CurrentRoot);
		Assert.True(Highlighted(split));
		Assert.True(Dark(first));
		Space();
		Assert.Same(first, Game.CurrentRoot);
		Assert.True(Highlighted(first) && Dark(split));

		Click(split.Position);
		Assert.Same(split, Game.CurrentRoot);
		Click(Objects("Rock").Last().transform.position);
		Click(new Vector2(first.Position.x - 4, first.Position.y));
		Assert.Same(split, Game.CurrentRoot);
		Assert.True(Highlighted(split) && Dark(first));
	}

	[Fact]
	public void Split_PastEachTwentyFiveFeetARootGrowsSidewaysThenDown() {
		Root first = Begin(Deep);
		float lowest = 0;
		while (Game.Roots.Count < 2) {
			lowest = Game.LowestRootPosition().y;
			Assert.True(lowest >= -25.2f);
			Tick();
		}
		Assert.True(lowest < -25);
		Root split = Game.Roots[1];
		Assert.NotEqual(Direction.DOWN, split.CurrentDirection);
		Assert.Equal(lowest, split.Position.y, 3);
		Assert.Equal(.2f, Mathf.Abs(split.Position.x - first.Position.x), 3);
		Tick(2);
		Assert.NotEqual(Direction.DOWN, split.CurrentDirection);
		Tick(2);
		Assert.Equal(Direction.DOWN, split.CurrentDirection);

		while (Game.LowestRootPosition().y >= -50) {
			Tick();
			Assert.Equal(2, Game.Roots.Count);
		}
		Tick();
		Assert.Equal(3, Game.Roots.Count);
	}

	[Fact]
	public void Collision_WithAnotherRootStopsItCostsALifeAndMovesTheSelection() {
		Root first = Begin(Deep);
		Root split = Split();
		SteerSplitRootIntoFirst(first, split);
		Assert.Equal(new[] { first }, Game.Roots);
		Assert.Equal(2, Hearts());
		Assert.Same(first, Game.CurrentRoot);
		Assert.True(Highlighted(first));
		Vector2 stopped = split.Position;
		Tick();
		AssertAt(stopped.x, stopped.y, split);
	}

	[Fact]
	public void GameOver_TheLastRootAtTheWallEndsTheGameWithItsDepth() {
		Root root = Begin(1);
		Tick(20);
		Press(KeyCode.LeftArrow);
		Tick(45);
		AssertAt(-8.4f, -4.5f, root);
		Assert.Equal(0, Hearts());
		Assert.True(UI.gameOverLabel.enabled && UI.finalScoreLabel.enabled);
		Assert.Equal("CONGRATULATIONS!\nYOU REACHED 4 FT", UI.finalScoreLabel.text);
		string depth = UI.depthLabel.text;
		Tick(5);
		AssertAt(-8.4f, -4.5f, root);
		Assert.Equal(depth, UI.depthLabel.text);
	}

	[Fact]
	public void Camera_FollowsTheLowestRootDownAndNewRowsKeepRocksApart() {
		Begin(Deep);
		float camera = 0;
		for (int tick = 0; tick < 80; tick++) {
			// A while sideways, when the lowest root stays where it is.
			if (tick == 40) {
				Press(KeyCode.LeftArrow);
			}
			float lowest = Game.LowestRootPosition().y;
			Tick();
			float now = Camera.main.transform.position.y;
			Assert.True(now <= camera);
			if (now < camera) {
				Assert.Equal(lowest + 1.7f, now, 3);
			}
			camera = now;
		}
		Assert.True(Objects("DirtTile").Min(tile => tile.transform.position.y) <= camera - 5);
		List<Vector3> rocks = Objects("Rock").Select(rock => rock.transform.position).ToList();
		Assert.NotEmpty(rocks);
		foreach (Vector3 rock in rocks) {
			Assert.DoesNotContain(rocks, other => other.y == rock.y && Mathf.Abs(other.x - rock.x) is > 0 and < 1.5f);
		}
	}

	// Lives run out on the selected root while the first root is deeper.
	[Fact]
	public void FinalDepth_IsTheLowestRootsAsTheGameEnds() {
		Root first = Begin(Deep);
		Root split = Split();
		Game.NumLives = 1;
		SteerSplitRootIntoFirst(first, split);
		Assert.True(UI.gameOverLabel.enabled);
		Assert.Equal("CONGRATULATIONS!\nYOU REACHED " + (int)-first.Position.y + " FT", UI.finalScoreLabel.text);
	}

	// The second root moves in the tick the first dies, unless that death ended the game.
	[Theory]
	[InlineData(3, true)]
	[InlineData(1, false)]
	public void Ticks_MoveEveryLiveRootOnceAndNoneAfterTheGameEnds(int lives, bool moves) {
		Root first = Begin(FirstRootHitsRock);
		Root second = Split();
		Game.NumLives = lives;
		Vector2 before;
		do {
			before = second.Position;
			Tick();
		} while (Game.Roots.Contains(first));
		Assert.Equal(moves, Mathf.Abs(second.Position.x - before.x) + Mathf.Abs(second.Position.y - before.y) > .1f);
		Assert.Equal(lives - 1, Game.NumLives);
	}

	[Fact]
	public void Space_AfterAnEarlierRootDiesSelectsAnotherLiveRoot() {
		Begin(EarlierRootDies);
		while (Game.Roots.Count < 3) {
			Tick();
		}
		Root third = Game.Roots[2];
		Space();
		Space();
		Assert.Same(third, Game.CurrentRoot);
		while (Game.Roots.Count == 3) {
			Tick();
		}
		Assert.Contains(third, Game.Roots);
		Space();
		Assert.NotSame(third, Game.CurrentRoot);
		Assert.Contains(Game.CurrentRoot, Game.Roots);
	}
}
