/*
 * Runs the game loop for a set of growing roots. After the opening animation, Start's coroutine
 * spawns one root and starts a repeating GameUpdate every MOVEMENT_RATE seconds. Each tick updates
 * the depth label, may split off a new root, moves each root and scrolls the camera. Roots report
 * collisions back through RemoveRoot, which costs lives through LoseLife and ends the game at
 * zero. The initialized flag holds off input and removal until the first root exists, and again
 * after game over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum Direction {LEFT, RIGHT, DOWN};

public class GameManager : MonoBehaviour {

	private static GameManager _instance;
	private Root _currentRoot;
	private List<Root> _roots;
	/// <summary>
	/// Position of _currentRoot in _roots, used by NextRoot to cycle; it is -1 while the selected
	/// root is no longer in the list.
	/// </summary>
	private int currentRootIndex;
	/// <summary>
	/// Counts every root spawned and is never decremented; it sets how deep the lowest root must go
	/// before the next split.
	/// </summary>
	private int totalRootsSpawned;
	private int _numLives = Constants.MAX_NUM_LIVES;
	private LevelManager levelManager;
	private UIManager uiManager;
	/// <summary>
	/// False until the first root is spawned and again after game over; ChangeDirection, selection,
	/// removal and the move loop all check it.
	/// </summary>
	private bool initialized;

	/// <summary>
	/// Finds the scene's GameManager on first use, or creates a GameObject carrying one if none
	/// exists, then returns the cached instance.
	/// </summary>
	public static GameManager Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof (GameManager)) as GameManager;
				if(!_instance) {
					GameObject go = new GameObject();
					go.name = "GameManager";
					_instance = go.AddComponent(typeof (GameManager)) as GameManager;
				}
			}
			return _instance;
		}
	}

	public Root CurrentRoot {
		get { return _currentRoot; }
		set { _currentRoot = value; }
	}

	public List<Root> Roots {
		get { return _roots; }
		set { _roots = value; }
	}

	public int NumLives {
		get { return _numLives; }
		set { _numLives = value; }
	}

	/// <summary>
	/// Each call takes one life and hides one heart; when lives reach zero or below, game over
	/// runs, so from 1 life a single call ends the game.
	/// </summary>
	public void LoseLife() {
		_numLives--;
		uiManager.LoseLife();
		if(_numLives <= 0) {
			GameOver();
		}
	}

	private void GameOver() {
		// Runs before the list is cleared, so the depth is the lowest root's; y is negative going
		// down, so it is negated for display.
		uiManager.DisplayGameOver((int)(-1 * LowestRootPosition().y));
		_roots.Clear();
		initialized = false;
		CancelInvoke("GameUpdate");
	}

	public void ChangeDirection(Direction newDirection) {
		// Requires initialized so that _currentRoot has been set.
		if(initialized && _currentRoot.CurrentDirection != newDirection) {
			_currentRoot.CurrentDirection = newDirection;
		}
	}

	public void ChangeCurrentRoot(Vector2 mousePosition) {
		if(!initialized) {
			return;
		}

		// Only colliders on the root layer are hit, and the Root component is looked up two levels
		// above the hit collider.
		Collider2D hit = Physics2D.OverlapPoint (mousePosition, 1 << Constants.ROOT_LAYER);
		if(hit != null) {
			Root newCurrentRoot = hit.transform.parent.parent.GetComponent<Root>();
			if(newCurrentRoot != _currentRoot) {
				// Verify its a live root
				if(_roots.Contains(newCurrentRoot)) {
					_currentRoot.Deselect();
					_currentRoot = newCurrentRoot;
					_currentRoot.Select();
					for(int i = 0; i < _roots.Count; i++) {
						if(_roots[i] == _currentRoot) {
							currentRootIndex = i;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Deselects first, then advances cyclically; from -1 after a removal it lands on index 0, and
	/// with 3 roots at index 2 it wraps to 0.
	/// </summary>
	public void NextRoot() {
		if(!initialized) {
			return;
		}

		_currentRoot.Deselect();
		if(_roots.Count > 0) {
			currentRootIndex = (currentRootIndex + 1) % _roots.Count;
			_currentRoot = _roots[currentRootIndex];
			_currentRoot.Select();
		}
	}

	void Start()
	{
		levelManager = LevelManager.Instance;
		uiManager = UIManager.Instance;
		_roots = new List<Root>();

		// Root spawning and the tick loop wait until the cutscene coroutine finishes.
		StartCoroutine(PlayOpeningCutScene());
	}

	private IEnumerator PlayOpeningCutScene() {
		// Play the opening cut scene animation
		animation.Play();

		// Wait for the cutscene to finish
		while(animation.isPlaying) {
			// Yields one frame between checks.
			yield return 0;
		}

		// Spawn the root
		GameObject rootGameObject = new GameObject("Root");
		_currentRoot = rootGameObject.AddComponent<Root>();
		_currentRoot.Instantiate(rootGameObject, new Vector2(0, -.5f), Direction.DOWN);
		_currentRoot.Select();
		_roots.Add(_currentRoot);
		totalRootsSpawned++;
		
		initialized = true;
		// First tick after .01 s, then every MOVEMENT_RATE seconds until GameOver cancels it by
		// name.
		InvokeRepeating("GameUpdate", .01f, Constants.MOVEMENT_RATE);
	}

	private void GameUpdate() {
		// Track the current depth
		float currentLowest = LowestRootPosition().y;
		// Depth is shown as a positive whole number because y decreases downward, e.g. a lowest y
		// of -12.7 shows 12.
		uiManager.UpdateDepthLabel((int)(-1 * currentLowest));

		// Spawn new roots as we go down
		if(currentLowest < DepthForNewRoot()) {
			// After 2 roots the threshold is -50, so a split is tried every tick while the lowest
			// root is below -50, until one succeeds and raises the count.
			SplitRoot();
		}
		
		// Do the thing
		// Move may call RemoveRoot, which shrinks the list, so a copy is walked; none moves once the
		// game has ended.
		foreach(Root root in _roots.ToArray()) {
			if(!initialized) {
				break;
			}
			root.Move();
		}

		// Do level things
		levelManager.MoveCamera(currentLowest);
	}

	/// <summary>
	/// Any removal costs one life, and removing the last root drains every remaining life so
	/// LoseLife triggers game over. If the selected root was removed, selection moves on.
	/// </summary>
	public void RemoveRoot(Root rootToRemove) {
		if (!initialized) {
			return;
		}

		_roots.Remove(rootToRemove);
		// Keeps currentRootIndex on the selected root, or -1 when that was removed.
		currentRootIndex = _roots.IndexOf(_currentRoot);
		if(_roots.Count == 0) {
			while(_numLives > 0) {
				// Game Over method will be called in LoseLife()
				LoseLife();
			}
		} else {
			LoseLife();
			if(rootToRemove == _currentRoot) {
				NextRoot();
			}
		}
	}

	/// <summary>
	/// Starts from the current root's position, so _currentRoot must be set; returns the position
	/// with the smallest y among the live roots.
	/// </summary>
	public Vector2 LowestRootPosition() {
		Vector2 lowestPosition = _currentRoot.Position;
		for(int i = 0; i < _roots.Count; i++) {
			if(_roots[i].Position.y < lowestPosition.y) {
				lowestPosition = _roots[i].Position;
			}
		}
		return lowestPosition;
	}

	private float DepthForNewRoot() {
		// Falls 25 units per root spawned: 0 before any, -25 after one, -50 after two.
		return -25 * totalRootsSpawned;
	}

	private void SplitRoot() {
		// Picks a random live root and a random side; the offset is five root widths, e.g. 20 px /
		// 100 * 5 = 1 unit.
		Root root = _roots[Random.Range(0, _roots.Count)];
		int mult = Random.Range(0f, 1f) < .5 ? -1 : 1;
		float xOffset = mult * ((float)root.WidthPixels/Constants.PIXELS_PER_UNIT) * 5;
		
		// Four points must be free of any collider: the full offset at the root's height, the full
		// offset one offset lower, half the offset at the root's height, and the full offset half
		// an offset lower.
		if(Physics2D.OverlapPoint (new Vector2(root.Position.x + xOffset, root.Position.y))  == null) {
			if(Physics2D.OverlapPoint (new Vector2(root.Position.x + xOffset, root.Position.y-Mathf.Abs(xOffset)))  == null) {
				if(Physics2D.OverlapPoint (new Vector2(root.Position.x + xOffset/2, root.Position.y))  == null) {
					if(Physics2D.OverlapPoint (new Vector2(root.Position.x + xOffset, root.Position.y-Mathf.Abs(xOffset/2)))  == null) {
						// Spawn other root here
						GameObject rootGameObject = new GameObject("Root");
						Root newSplitRoot = rootGameObject.AddComponent<Root>();
						// The new root starts at the parent's position, heading toward the checked
						// side.
						newSplitRoot.Instantiate(rootGameObject, root.Position, (mult < 0 ? Direction.LEFT : Direction.RIGHT));
						_roots.Add(newSplitRoot);
						totalRootsSpawned++;
						return;
					}
				}
			}
		}
		if(Physics2D.OverlapPoint (new Vector2(root.Position.x - xOffset, root.Position.y))  == null) {// If first direction couldnt spawn, try the opposite direction
			if(Physics2D.OverlapPoint (new Vector2(root.Position.x - xOffset, root.Position.y-Mathf.Abs(xOffset)))  == null) {
				if(Physics2D.OverlapPoint (new Vector2(root.Position.x - xOffset/2, root.Position.y))  == null) {
					if(Physics2D.OverlapPoint (new Vector2(root.Position.x - xOffset, root.Position.y-Mathf.Abs(xOffset/2)))  == null) {
						// Spawn other root here
						GameObject rootGameObject = new GameObject("Root");
						Root newSplitRoot = rootGameObject.AddComponent<Root>();
						// Direction is flipped to match the mirrored side.
						newSplitRoot.Instantiate(rootGameObject, root.Position, (mult < 0 ? Direction.RIGHT : Direction.LEFT));
						_roots.Add(newSplitRoot);
						totalRootsSpawned++;
					}
				}
			}
		}
	}
}
