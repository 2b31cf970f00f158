// Stand-in for the Unity engine, written for this project: vectors, maths, random numbers and waits.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return System.Math.Abs(f);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		// Setting the seed makes the numbers that follow repeatable.
		public static int seed {
			set { generator = new System.Random(value); }
		}

		// min included, max excluded.
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}

		// min and max both included.
		public static float Range(float min, float max) {
			return min + (max - min) * (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
