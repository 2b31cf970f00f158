// The engine's part: builds in code the scene the scripts were made for, as the engine's scene
// file would hold it. The prefabs, sprites, texts and the opening cut scene are blank placeholders.
using UnityEngine;

public static class Scene {
	public static void Load() {
		Engine.LoadScene();

		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.orthographicSize = 5;
		camera.pixelWidth = 800;
		camera.pixelHeight = 450;
		camera.transform.position = new Vector3(0, 0, -10);
		// Walls at the view's edges, children of the camera so they follow it down.
		float halfWidth = camera.orthographicSize * camera.aspect;
		foreach (float x in new[] { -halfWidth, halfWidth }) {
			GameObject wall = Box("Boundary", Constants.BOUNDARY_LAYER, 1, camera.orthographicSize * 2 + 2);
			wall.transform.parent = camera.transform;
			wall.transform.position = new Vector3(x, 0, 0);
		}

		GameObject gameManager = new GameObject("GameManager");
		gameManager.AddComponent<GameManager>();
		gameManager.AddComponent<Animation>().clipLength = 2;

		new GameObject("LevelManager").AddComponent<LevelManager>().gameCamera = camera;

		UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
		ui.heartIcons = new[] { Sprite("Heart"), Sprite("Heart"), Sprite("Heart") };
		ui.depthLabel = Text("DepthLabel", "");
		ui.gameOverLabel = Text("GameOverLabel", "GAME OVER");
		ui.gameOverLabel.enabled = false;
		ui.finalScoreLabel = Text("FinalScoreLabel", "");
		ui.finalScoreLabel.enabled = false;

		Prefabs prefabs = new GameObject("Prefabs").AddComponent<Prefabs>();
		prefabs.dirtPrefab = Engine.Prefab(Sprite("DirtTile").gameObject);
		prefabs.rootPrefab = Engine.Prefab(RootPiece("RootPiece", .2f));
		// The tip's box also holds the point half a piece ahead that Root tests.
		prefabs.rootTipPrefab = Engine.Prefab(RootPiece("RootTip", .3f));
		prefabs.rockPrefabs = new[] { Engine.Prefab(Box("Rock", Constants.OBSTACLE_LAYER, .8f, .8f)) };

		new GameObject("Inputhandler").AddComponent<Inputhandler>().mainCamera = camera;
	}

	static GameObject Box(string name, int layer, float width, float height) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	static SpriteRenderer Sprite(string name) {
		return new GameObject(name).AddComponent<SpriteRenderer>();
	}

	static GUIText Text(string name, string text) {
		GUIText label = new GameObject(name).AddComponent<GUIText>();
		label.text = text;
		return label;
	}

	// A piece: its collider two levels below the root's container, and a hidden highlight.
	static GameObject RootPiece(string name, float boxSize) {
		GameObject piece = new GameObject(name);
		Box("Collider", Constants.ROOT_LAYER, boxSize, boxSize).transform.parent = piece.transform;
		SpriteRenderer highlight = Sprite("Highlight");
		highlight.gameObject.layer = Constants.HIGHLIGHT_LAYER;
		highlight.enabled = false;
		highlight.transform.parent = piece.transform;
		return piece;
	}
}
