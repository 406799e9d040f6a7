// Stand-in for Unity's physics, kept plain: axis-aligned boxes (scale and rotation are not
// applied), a CharacterController that is blocked axis by axis, rays, and trigger messages.
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal bool live { get { return enabled && gameObject.activeInHierarchy; } }
		internal virtual Vector3 half { get { return Vector3.zero; } }
		internal virtual Vector3 offset { get { return Vector3.zero; } }
		internal Vector3 min { get { return transform.position + offset - half; } }
		internal Vector3 max { get { return transform.position + offset + half; } }

		internal bool Overlaps(Collider other){
			Vector3 low = min;
			Vector3 high = max;
			Vector3 otherLow = other.min;
			Vector3 otherHigh = other.max;
			for(int axis = 0; axis < 3; axis++){
				if(!(low[axis] < otherHigh[axis] && high[axis] > otherLow[axis])) return false;
			}
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 half { get { return size * 0.5f; } }
		internal override Vector3 offset { get { return center; } }
	}

	public class CharacterController : Collider {
		const float SKIN = 0.0001f;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;
		public float stepOffset = 0.3f;
		public bool isGrounded;

		internal override Vector3 half { get { return new Vector3(radius, height * 0.5f, radius); } }
		internal override Vector3 offset { get { return center; } }

		// First leaves each solid box that has moved into it the shortest way, as Unity does. Then
		// moves axis by axis up to the first solid box; a side move blocked by a ledge no higher
		// than stepOffset goes up onto it. isGrounded tells whether this move was stopped going down.
		public void Move(Vector3 motion){
			if(!enabled) return;
			isGrounded = false;
			foreach(Collider other in EngineLoop.colliders){
				if(other == this || other.isTrigger || !other.live || !Overlaps(other)) continue;
				int least = 0;
				float push = float.PositiveInfinity;
				for(int axis = 0; axis < 3; axis++){
					float up = other.max[axis] - min[axis];
					float down = other.min[axis] - max[axis];
					float shortest = up < -down ? up : down;
					if(Mathf.Abs(shortest) < Mathf.Abs(push)){
						least = axis;
						push = shortest;
					}
				}
				Shift(least, push);
			}
			for(int axis = 0; axis < 3; axis++){
				if(motion[axis] == 0) continue;
				float allowed = Sweep(axis, motion[axis]);
				if(allowed != motion[axis] && axis == 1 && motion[axis] < 0) isGrounded = true;
				if(allowed != motion[axis] && axis != 1 && stepOffset > 0){
					float up = Sweep(1, stepOffset);
					Shift(1, up);
					float side = Sweep(axis, motion[axis]);
					if(Mathf.Abs(side) > Mathf.Abs(allowed)){
						Shift(axis, side);
						Shift(1, Sweep(1, -up));
						continue;
					}
					Shift(1, -up);
				}
				Shift(axis, allowed);
			}
		}

		void Shift(int axis, float distance){
			Vector3 position = transform.position;
			position[axis] += distance;
			transform.position = position;
		}

		// How far the box can go along one axis before it touches a solid collider.
		float Sweep(int axis, float distance){
			float allowed = distance;
			Vector3 low = min;
			Vector3 high = max;
			foreach(Collider other in EngineLoop.colliders){
				if(other == this || other.isTrigger || !other.live) continue;
				Vector3 otherLow = other.min;
				Vector3 otherHigh = other.max;
				bool across = true;
				for(int side = 0; side < 3; side++){
					if(side != axis && !(low[side] < otherHigh[side] - SKIN && high[side] > otherLow[side] + SKIN)) across = false;
				}
				if(!across) continue;
				float gap = distance > 0 ? otherLow[axis] - high[axis] : low[axis] - otherHigh[axis];
				if(gap < -SKIN || gap >= Mathf.Abs(allowed)) continue;
				allowed = distance > 0 ? Mathf.Max(gap, 0) : -Mathf.Max(gap, 0);
			}
			return allowed;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction){
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo){
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		// The nearest box of an active collider that the ray enters; boxes holding the origin are
		// not hit, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance){
			hitInfo = new RaycastHit();
			hitInfo.distance = maxDistance;
			foreach(Collider collider in EngineLoop.colliders){
				if(!collider.live) continue;
				Vector3 low = collider.min;
				Vector3 high = collider.max;
				float enter = float.NegativeInfinity;
				float exit = float.PositiveInfinity;
				for(int axis = 0; axis < 3; axis++){
					if(direction[axis] == 0){
						if(origin[axis] < low[axis] || origin[axis] > high[axis]) exit = float.NegativeInfinity;
						continue;
					}
					float near = (low[axis] - origin[axis]) / direction[axis];
					float far = (high[axis] - origin[axis]) / direction[axis];
					enter = Mathf.Max(enter, Mathf.Min(near, far));
					exit = Mathf.Min(exit, Mathf.Max(near, far));
				}
				if(enter < 0 || enter > exit || enter > hitInfo.distance) continue;
				hitInfo.collider = collider;
				hitInfo.distance = enter;
			}
			return hitInfo.collider != null;
		}

		// Each frame, each live trigger of an object with scripts is tested against the other
		// colliders: OnTriggerEnter on the first frame of an overlap, OnTriggerStay on every frame.
		internal static void TriggerPass(){
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			Collider[] colliders = EngineLoop.colliders.ToArray();
			foreach(Collider trigger in colliders){
				if(!trigger.isTrigger || !trigger.live || trigger.GetComponent(typeof(MonoBehaviour)) == null) continue;
				foreach(Collider other in colliders){
					if(other.gameObject == trigger.gameObject || !other.live || !trigger.Overlaps(other)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, other);
					now.Add(pair);
					if(!touching.Contains(pair)) trigger.gameObject.Receive("OnTriggerEnter", other);
					trigger.gameObject.Receive("OnTriggerStay", other);
				}
			}
			touching = now;
		}
	}
}
