// Stand-in for Unity's touch input, screen and cameras. The host sets Input.touches each frame;
// cameras are orthographic and look along +z.
namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index){
			return touches[index];
		}
	}

	public static class Screen {
		/// <summary>
		/// This stub reports a fixed 1280x720 screen, where Unity reports the real display's size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;

		// The active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach(GameObject gameObject in GameObject.scene){
					if(gameObject.tag == "MainCamera" && gameObject.activeInHierarchy) return gameObject.GetComponent<Camera>();
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position){
			Vector3 origin = transform.position;
			origin.x += (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height;
			origin.y += (position.y / Screen.height * 2 - 1) * orthographicSize;
			return new Ray(origin, Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position){
			Vector3 offset = position - transform.position;
			return new Vector3((offset.x / (orthographicSize * Screen.width / Screen.height) + 1) * 0.5f * Screen.width,
				(offset.y / orthographicSize + 1) * 0.5f * Screen.height, offset.z);
		}
	}
}
