// Stand-in for the two Standard Assets types that src/ uses: the cross-platform input axes, fed by
// the host, and the camera's follow script.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {

	public static class CrossPlatformInputManager {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis (string name) { return axes.GetValueOrDefault(name); }
		public static void SetAxis (string name, float value) { axes[name] = value; }
	}
}

namespace UnityStandardAssets.Utility {

	public class FollowTarget : MonoBehaviour {
		public Transform target;
		public Vector3 offset;

		void LateUpdate () { transform.position = target.position + offset; }
	}
}
