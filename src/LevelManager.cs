/*
 * Builds the dirt backdrop and moves the camera down to follow the lowest root. Start fills from y
 * = 0 to below the screen bottom with one-unit dirt tiles. MoveCamera, called by GameManager each
 * tick, lowers the camera as the root descends and adds rows, some with rocks, below the last one
 * generated.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	private static LevelManager _instance;
	public Camera gameCamera;
	
	private Prefabs prefabs;

	private float viewportWidth;
	private float viewportHeight;
	private Transform dirtParent;

	/// <summary>
	/// y of the lowest row of tiles generated so far.
	/// </summary>
	private float lastRowY;
	/// <summary>
	/// Chance per tile of a rock, which is skipped when the previous tile in the row got one.
	/// </summary>
	private float rockPercentage = 0.05f;

	// Startng percentage to see from bottom
	private float startPercentage = .5f;

	// % of screen to see ahead
	private float screenPercentage = .33f;

	public static LevelManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (LevelManager)) as LevelManager;
				if (!_instance)
				{
					GameObject go = new GameObject();
					go.name = "LevelManager";
					_instance = go.AddComponent(typeof (LevelManager)) as LevelManager;
				}
			}
			return _instance;
		}
	}

	void Start () {
		prefabs = Prefabs.Instance;

		// Generate level

		if(!gameCamera) {
			gameCamera = Camera.main;
		}

		// Orthographic size is half the view height; the width follows from the aspect ratio.
		viewportHeight = gameCamera.orthographicSize * 2;
		viewportWidth = viewportHeight * gameCamera.aspect;

		dirtParent = new GameObject("Dirt").transform;



		float rowHt = 0;
		// Rows go down one unit at a time to one unit past the screen bottom, e.g. camera y 0 and
		// height 10 fill rows 0 to -5.
		for(; rowHt > gameCamera.transform.position.y -  viewportHeight * startPercentage - 1; rowHt --) {
			for(float colPos = -viewportWidth/2; colPos < viewportWidth/2; colPos ++){
				GameObject instance = Instantiate(prefabs.dirtPrefab, new Vector3(colPos, rowHt, 0), Quaternion.identity) as GameObject;
				instance.transform.parent = dirtParent;
			}
		}
		
		lastRowY = gameCamera.transform.position.y -  viewportHeight * startPercentage;
	}

	public void MoveCamera(float lowestRoot){
		// Returns unless the lowest root is at or below the camera's y minus .17 of the view
		// height (startPercentage minus screenPercentage).
		if(gameCamera.transform.position.y -  viewportHeight * (startPercentage - screenPercentage) < lowestRoot) {
			return;
		}

		// Keeps the root .17 of the height below centre, e.g. height 10 and root at -3 put the
		// camera at -1.3.
		float y = lowestRoot + viewportHeight * (startPercentage-screenPercentage);
		gameCamera.transform.position = new Vector3(gameCamera.transform.position.x, y, gameCamera.transform.position.z);

		// At most one new row is added per call, one unit below the last, once the screen bottom
		// reaches the last row.
		if(gameCamera.transform.position.y - viewportHeight * startPercentage <= lastRowY){
			lastRowY --;
			bool prevFilled = false;
			// All rocks in this row share one random horizontal shift of up to half a unit.
			float rowOffset = Random.Range(-.5f, .5f);
			for(float colPos = -viewportWidth/2; colPos < viewportWidth/2; colPos ++){
				GameObject instance = Instantiate(prefabs.dirtPrefab, new Vector3(colPos, lastRowY, 0), Quaternion.identity) as GameObject;
				instance.transform.parent = dirtParent;

				float randomNum = Random.Range(0f, 1f);
				if(prevFilled == false && randomNum < rockPercentage) {
					instance = Instantiate(prefabs.GetRockPrefab(), new Vector3(colPos + rowOffset, lastRowY, 0), Quaternion.identity) as GameObject;
					instance.transform.parent = dirtParent;
					prevFilled = true;
				}else {
					prevFilled = false;
				}
			}
		}
		gameCamera.transform.position = new Vector3(gameCamera.transform.position.x, y, gameCamera.transform.position.z);
	}

}
