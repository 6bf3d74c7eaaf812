// Stand-in for Unity's rendering types. Nothing is drawn: they hold what the scripts set, so that the host
// and the tests can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A blank texture: the art is not here, only its name.</summary>
	public class Texture2D : Texture
	{
		public Texture2D() : this("") { }
		public Texture2D(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string name, string text) { this.name = name; this.text = text; }

		public string text { get; private set; }
	}

	public class Font : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Unlike Unity, whose Shader.Find gives null for a name it does not know, this stub always
		/// returns a new Shader with the asked name. A lookup here never fails, and each call gives
		/// a distinct object.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { color = Color.white; }
		public Material(Shader shader) : this() { this.shader = shader; }

		public Shader shader { get; set; }
		public Color color { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

		internal Material Copy()
		{
			Material m = new Material(shader);
			m.name = name;
			m.color = color;
			foreach (KeyValuePair<string, Texture> kv in textures) m.textures[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector2> kv in offsets) m.offsets[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector2> kv in scales) m.scales[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		Material own;
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Material sharedMaterial
		{
			get { return own ?? shared; }
			set { shared = value; own = null; }
		}

		/// <summary>The renderer's own copy of its material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (own == null) own = shared != null ? shared.Copy() : new Material();
				return own;
			}
			set { own = value; }
		}

		internal override Component Copy()
		{
			Renderer r = (Renderer)base.Copy();
			if (own != null) r.own = own.Copy();
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		/// <summary>
		/// This stub has an empty body, while Unity computes vertex normals from the triangles
		/// here. Nothing is stored, and this Mesh has no normals property to read.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh own;

		public Mesh mesh
		{
			get
			{
				if (own == null) own = new Mesh();
				return own;
			}
			set { own = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
	}

	public class GUIElement : Behaviour
	{
		public virtual bool HitTest(Vector3 screenPosition) { return false; }
	}

	/// <summary>A screen-space picture; pixelInset is in pixels from the point its transform gives in viewport units (y up).</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; }

		/// <summary>The screen rect, y up as Input's.</summary>
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public override bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && ScreenRect().Contains(screenPosition);
		}
	}
}
