/*
 * Grows one root by laying a segment prefab each tick and moving a tip prefab ahead of it.
 * Instantiate must run after AddComponent to set the position, direction, tip and piece list.
 * Move, called from GameManager's repeating update, lays a piece at the current position, steps
 * one root width or height, then tests the leading edge against roots, boundaries and obstacles
 * and asks GameManager to remove it on a hit. Select and Deselect toggle highlight sprites on the
 * pieces, and the selected flag makes new pieces match.
 */
using System.Collections;
using UnityEngine;

public class Root : MonoBehaviour {

    private GameManager gameManager;
    private Prefabs prefabs;

    private Direction _currentDirection = Direction.DOWN;

    private Vector2 _position;
    /// <summary>
    /// Step size in pixels; divided by PIXELS_PER_UNIT it gives 0.2 world units.
    /// </summary>
    private int _widthPixels = 20;
    private int _heightPixels = 20;
    private float widthUnits;
    private float heightUnits;

    private GameObject container;
    private GameObject rootTip;
    private bool selected;

    /// <summary>
    /// Every piece laid so far, tip included, so a selection change reaches the whole root.
    /// </summary>
    private System.Collections.Generic.List<GameObject> rootPieces;
    /// <summary>
    /// Reused two-slot buffer: enough to tell the root's own collider from a second hit.
    /// </summary>
    private Collider2D[] collisionResults;

    public Direction CurrentDirection
    {
        get { return _currentDirection; }
        set { _currentDirection = value; }
    }

    public Vector2 Position
    {
        get { return _position; }
        set { _position = value; }
    }

    public int WidthPixels
    {
        get { return _widthPixels; }
        set { _widthPixels = value; }
    }

    public int HeightPixels
    {
        get { return _heightPixels; }
        set { _heightPixels = value; }
    }

    /// <summary>
    /// Stores the container, start position and direction, converts pixel sizes to units (20 / 100
    /// = 0.2), creates the tip and starts a timer that turns the root down after 0.8 s.
    /// </summary>
    public void Instantiate(GameObject gameObject, Vector2 startPosition, Direction startDirection) {
        container = gameObject;
        _position = startPosition;
        _currentDirection = startDirection;
        widthUnits = _widthPixels / (float)Constants.PIXELS_PER_UNIT;
        heightUnits = _heightPixels / (float)Constants.PIXELS_PER_UNIT;

        gameManager = GameManager.Instance;
        prefabs = Prefabs.Instance;

        rootTip = Instantiate(prefabs.rootTipPrefab, _position, Quaternion.identity) as GameObject;
        rootTip.transform.parent = container.transform;
        rootPieces = new System.Collections.Generic.List<GameObject>();
        rootPieces.Add(rootTip);

        collisionResults = new Collider2D[2];

        StartCoroutine(SetDirectionDown());
    }

    public void Move() {
        // The piece goes at the old position with the current rotation and mirroring, before the
        // position advances.
        GameObject newRootPiece = Instantiate(prefabs.rootPrefab, _position, GetSpriteRotation()) as GameObject;
        newRootPiece.transform.parent = container.transform;
        newRootPiece.transform.localScale = GetSpriteScale();
		
		// Show highlight on new pieces
		if(selected) {
	        // Show highlight layer
	        SpriteRenderer[] sprites = newRootPiece.GetComponentsInChildren<SpriteRenderer>();
	        for (int i = 0; i < sprites.Length; i++) {
	            if (sprites[i].gameObject.layer == Constants.HIGHLIGHT_LAYER) {
	                sprites[i].enabled = true;
	            }
	        }
		}

        rootPieces.Add(newRootPiece);
        UpdatePosition();
        // The tip moves to the new position and takes the same rotation and mirroring.
        rootTip.transform.position = _position;
        rootTip.transform.rotation = GetSpriteRotation();
        rootTip.transform.localScale = GetSpriteScale();

        // After removal GameManager no longer moves this root.
        if (DidCollide()) {
            gameManager.RemoveRoot(this);
        }
    }

    /// <summary>
    /// Enables only sprites on the highlight layer within each piece's hierarchy.
    /// </summary>
    public void Select() {
        for (int i = 0; i < rootPieces.Count; i++) {
            SpriteRenderer[] sprites = rootPieces[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < sprites.Length; j++) {
                if (sprites[j].gameObject.layer == Constants.HIGHLIGHT_LAYER) {
                    sprites[j].enabled = true;
                }
            }
        }
        selected = true;
    }

    public void Deselect() {
        for (int i = 0; i < rootPieces.Count; i++) {
            SpriteRenderer[] sprites = rootPieces[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < sprites.Length; j++) {
                if (sprites[j].gameObject.layer == Constants.HIGHLIGHT_LAYER) {
                    sprites[j].enabled = false;
                }
            }
        }
        selected = false;
    }

    private IEnumerator SetDirectionDown() {
        // Four ticks' worth of time, 0.8 s at a 0.2 s rate.
        yield return new WaitForSeconds(Constants.MOVEMENT_RATE * 4);
        _currentDirection = Direction.DOWN;
    }

    private Quaternion GetSpriteRotation() {
        switch (_currentDirection) {
            case Direction.LEFT:
                // Left and right use opposite quarter turns about z, close to 90 degrees each.
                return new Quaternion(0, 0, -.7f, .7f);
            case Direction.RIGHT:
                return new Quaternion(0, 0, .7f, .7f);
            default:
                return Quaternion.identity;
        }
    }

    private Vector3 GetSpriteScale() {
        switch (_currentDirection) {
            case Direction.LEFT:
                return Vector3.one;
            case Direction.RIGHT:
                // Mirrors the sprite on x so the same art faces right.
                return new Vector3(-1, 1, 1);
            default:
                return Vector3.one;
        }
    }

    /// <summary>
    /// Each tick moves 0.2 units with the 20 px size and 100 px per unit.
    /// </summary>
    private void UpdatePosition() {
        switch (_currentDirection) {
            case Direction.LEFT:
                _position.x -= widthUnits;
                break;
            case Direction.RIGHT:
                _position.x += widthUnits;
                break;
            case Direction.DOWN:
                _position.y -= heightUnits;
                break;
        }
    }

    private bool DidCollide() {
        // Tests the point half a step ahead on the side of travel, e.g. moving down from y -1 it
        // tests y -1.1.
        Vector2 cornerPosition = _position;
        switch (_currentDirection) {
            case Direction.LEFT:
                cornerPosition.x -= widthUnits / 2;
                break;
            case Direction.RIGHT:
                cornerPosition.x += widthUnits / 2;
                break;
            case Direction.DOWN:
                cornerPosition.y -= heightUnits / 2;
                break;
        }

        // Only the root, boundary and obstacle layers count, and at most two hits are stored.
        int numResults = Physics2D.OverlapPointNonAlloc(cornerPosition,
                                                    collisionResults,
                                                    1 << Constants.ROOT_LAYER |
                                                    1 << Constants.BOUNDARY_LAYER |
                                                    1 << Constants.OBSTACLE_LAYER);
        // One result is always the collision with itself
        return numResults > 1;
    }
}
