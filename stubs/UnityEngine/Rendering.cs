// Stand-in for Unity's renderers, meshes, materials and sprites: they hold values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;

		// like Unity, reading material gives this renderer its own copy of the shared one
		public Material material
		{
			get
			{
				if (m_Material != null && (object)m_Material.m_Owner != this)
				{
					m_Material = new Material(m_Material);
					m_Material.m_Owner = this;
				}
				return m_Material;
			}
			set { m_Material = value; }
		}
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// like Unity: an own copy of the shared mesh, or a new mesh when there is none
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || (object)sharedMesh.m_Owner != this)
				{
					Mesh m = new Mesh();
					if (sharedMesh != null) m.name = sharedMesh.name + " Instance";
					m.m_Owner = this;
					sharedMesh = m;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		internal Object m_Owner;

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class Texture : Object
	{
		// a blank texture has no pixels
		internal int m_Width = 0, m_Height = 0;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Object m_Owner;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}
	}

	public class Sprite : Object
	{
		// a blank sprite is 100x100 pixels at 100 pixels per unit, pivot in the middle
		internal Rect m_Rect = new Rect(0, 0, 100, 100);
		internal Vector2[] m_Vertices = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f) };

		public Rect rect { get { return m_Rect; } }
		public Vector2[] vertices { get { return (Vector2[])m_Vertices.Clone(); } }
	}
}
