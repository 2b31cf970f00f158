/*
 * Turns keyboard and mouse input into GameManager calls each frame: arrow or A/D/S presses steer
 * the selected root, a left click selects the root under the cursor, and Space cycles to the next
 * root.
 */
using UnityEngine;

public class Inputhandler : MonoBehaviour {
    public Camera mainCamera;
    private GameManager gameManager;

	void Start () {
        gameManager = GameManager.Instance;
        if (mainCamera == null) {
            mainCamera = Camera.main;
        }

	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
            gameManager.ChangeDirection(Direction.LEFT);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
            gameManager.ChangeDirection(Direction.RIGHT);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) {
            gameManager.ChangeDirection(Direction.DOWN);
        }
        else if(!Input.GetKey (KeyCode.LeftArrow) && !Input.GetKey (KeyCode.RightArrow) && !Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.D)) {
            // With no new press and no left or right key held, steering falls back to down every
            // frame, so releasing a side key returns the root to straight growth.
            gameManager.ChangeDirection(Direction.DOWN);
        }
        
        if (Input.GetMouseButtonDown(0)) {
            // The screen position is converted to world space for the physics point test.
            gameManager.ChangeCurrentRoot(mainCamera.ScreenToWorldPoint(Input.mousePosition));
        }
        else if (Input.GetKeyDown(KeyCode.Space)) {
            gameManager.NextRoot();
        }
	}
}
