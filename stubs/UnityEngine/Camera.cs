// Stand-in for Unity's Camera, Ray, RaycastHit, Collider/BoxCollider and LayerMask: an orthographic camera looking
// down +z that maps screen and world points, and box colliders that rays hit. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { SolidColor = 2, Depth = 3 }

	public class Camera : Behaviour
	{
		float m_Aspect = -1f;

		/// <summary>The camera drawing right now; there is none, since nothing is drawn.</summary>
		public static Camera current { get { return null; } }

		public float orthographicSize { get; set; } = 1f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
		public Color backgroundColor { get; set; } = Color.black;
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return m_Aspect > 0 ? m_Aspect : pixelWidth / pixelHeight; } set { m_Aspect = value; } }
		public Matrix4x4 worldToCameraMatrix { get { return new Matrix4x4 { translation = -transform.position }; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
				c.y + (p.y / pixelHeight * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * pixelWidth,
				((p.y - c.y) / orthographicSize + 1f) / 2f * pixelHeight, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>Hits the box in world space (the stand-in's transforms do not turn it), as the slab test does.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 c = transform.position + Vector3.Scale(transform.lossyScale, center);
			Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			float near = 0f, far = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i] - c[i], d = ray.direction[i], h = Math.Abs(half[i]);
				if (Math.Abs(d) < 1e-6f)
				{
					if (Math.Abs(o) > h) return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			hitInfo.distance = near;
			hitInfo.point = ray.GetPoint(near);
			hitInfo.collider = this;
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>Unity's built-in layers keep their numbers; a new name gets the next free one.</summary>
		public static int NameToLayer(string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0) return i;
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}
	}
}
