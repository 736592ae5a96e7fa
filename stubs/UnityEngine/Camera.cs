// Stand-in for the Unity engine: Camera (an orthographic view centred on the camera, looking along its forward).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float NearClip = 0.3f;

		public static Camera main
		{
			get
			{
				Camera[] all = (Camera[])FindObjectsOfType(typeof(Camera));
				foreach (Camera c in all)
				{
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public bool orthographic { get; set; }

		// The layers the camera renders, one bit each.
		public int cullingMask { get; set; } = -1;

		public float orthographicSize { get; set; } = 5f;

		public RenderTexture targetTexture { get; set; }

		public float pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public float pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get { return pixelWidth / pixelHeight; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip));
			return new Ray(p, transform.forward);
		}

		// x, y in pixels from the bottom left; z the distance along the camera's forward.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = orthographicSize;
			float halfW = halfH * aspect;
			float u = (position.x / pixelWidth * 2f - 1f) * halfW;
			float v = (position.y / pixelHeight * 2f - 1f) * halfH;
			Transform t = transform;
			return t.position + t.right * u + t.up * v + t.forward * position.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float u = Vector3.Dot(d, t.right);
			float v = Vector3.Dot(d, t.up);
			float z = Vector3.Dot(d, t.forward);
			float halfH = orthographicSize;
			float halfW = halfH * aspect;
			return new Vector3((u / halfW + 1f) * 0.5f * pixelWidth, (v / halfH + 1f) * 0.5f * pixelHeight, z);
		}
	}
}
