/*
 * Shows lives, depth and the game-over text for GameManager, reached through a lazily found or
 * created singleton. Hearts are hidden from the last array entry backward as lives are lost.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
    public SpriteRenderer[] heartIcons;
    public GUIText depthLabel;
    public GUIText gameOverLabel;
    public GUIText finalScoreLabel;
    /// <summary>
    /// Hearts still shown: starts at the array length and stops at zero.
    /// </summary>
    private int numHearts;

    private static UIManager _instance;

	public static UIManager Instance {
		get {
			if(!_instance) {
				_instance = FindObjectOfType(typeof (UIManager)) as UIManager;
				if(!_instance) {
					GameObject go = new GameObject();
					go.name = "UIManager";
					_instance = go.AddComponent(typeof (UIManager)) as UIManager;
				}
			}
			return _instance;
		}
	}

    void Start() {
        numHearts = heartIcons.Length;
    }

    void Update() {

    }

    public void LoseLife() {
        if(numHearts > 0) {
            heartIcons[numHearts-1].enabled = false;
            numHearts--;
        }
    }

    public void UpdateDepthLabel(int newDepth) {
        // Depth arrives as a positive whole number already negated by GameManager.
        depthLabel.text = "DEPTH: " + newDepth + " FT";
    }

    public void DisplayGameOver(int maxDepth) {
        gameOverLabel.enabled = true;
        finalScoreLabel.enabled = true;
        finalScoreLabel.text = "CONGRATULATIONS!\nYOU REACHED " + maxDepth + " FT";
    }
}
