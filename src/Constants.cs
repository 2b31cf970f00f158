/*
 * Shared tuning values: the tick interval in seconds, the pixel-to-unit scale, the starting lives
 * and the physics layer numbers used in masks.
 */
using UnityEngine;

public class Constants {
	public const float MOVEMENT_RATE = 0.2f;
	
	public const int PIXELS_PER_UNIT = 100;

	public const int MAX_NUM_LIVES = 3;

	public const int ROOT_LAYER = 8;
	public const int BOUNDARY_LAYER = 9;
	public const int OBSTACLE_LAYER = 10;

	public const int HIGHLIGHT_LAYER = 11;
}
