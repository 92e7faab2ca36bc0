// Stand-in for the Unity engine's API (Unity is not on this machine): Camera's view (nothing is drawn) and the perspective
// math between world, viewport and screen points, from the camera's transform, vertical field of view and screen rect.
namespace UnityEngine
{
	public partial class Camera
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect { get { return pixelRect.width / pixelRect.height; } }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// The camera-space point (z ahead) at viewport (x, y) and distance z.
		Vector3 ViewToLocal(Vector3 v)
		{
			float t = TanHalf;
			return new Vector3((v.x * 2f - 1f) * t * aspect * v.z, (v.y * 2f - 1f) * t * v.z, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalf;
			return new Vector3(p.x / (p.z * t * aspect) * 0.5f + 0.5f, p.y / (p.z * t) * 0.5f + 0.5f, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		Vector3 ScreenToViewport(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewToLocal(ScreenToViewport(position));
		}

		// A ray from the near plane through the viewport point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 local = ViewToLocal(new Vector3(position.x, position.y, 1f));
			Quaternion rot = transform.rotation;
			return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewport(position)); }
	}
}
