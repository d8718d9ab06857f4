/*
 * Builds a quad centred on the object, size.x by size.y, textured with a pixel rectangle of the
 * material's texture. Start, setSize and Redraw all rebuild it through UpdateMesh. setAlfa writes
 * alpha into the material colour, and getAlfa reads it back, using the stored value only when
 * there is no renderer or material.
 */
using UnityEngine;

// A quad on this object's MeshFilter showing the part TextureCoords (pixels, y from the top) of the
// material's texture; size in world units. Alpha is the material colour's, as iTween fades it.
public class Sprite2D : MonoBehaviour {
	public Rect textureCoords;
	public Vector2 size;
	float alfa = 1;

	public Rect TextureCoords {
		get { return textureCoords; }
		set { textureCoords = value; }
	}

	public Vector2 Size {
		get { return size; }
	}

	void Start() {
		UpdateMesh();
	}

	public void setSize(Vector2 newSize) {
		size = newSize;
		UpdateMesh();
	}

	public void Redraw() {
		UpdateMesh();
	}

	public void UpdateMesh() {
		MeshFilter mf = GetComponent<MeshFilter>();
		if (mf == null) return;
		Renderer r = GetComponent<Renderer>();
		Texture tex = (r != null && r.sharedMaterial != null) ? r.sharedMaterial.mainTexture : null;
		// A missing or zero-sized texture counts as one pixel, so there is no division by zero; a
		// 256-wide texture with x 64, width 32 gives u from 0.25 to 0.375.
		float tw = tex != null && tex.width > 0 ? tex.width : 1, th = tex != null && tex.height > 0 ? tex.height : 1;
		float u0 = textureCoords.x / tw, u1 = (textureCoords.x + textureCoords.width) / tw;
		// UV v counts up from the bottom, so y flips: y 0, height 64 on a 256-high texture gives v
		// from 0.75 to 1.
		float v1 = 1 - textureCoords.y / th, v0 = 1 - (textureCoords.y + textureCoords.height) / th;
		Mesh mesh = mf.sharedMesh;
		if (mesh == null) {
			mesh = new Mesh();
			mf.sharedMesh = mesh;
		}
		mesh.Clear();
		float x = size.x / 2, y = size.y / 2;
		mesh.vertices = new Vector3[] { new Vector3(-x, -y, 0), new Vector3(-x, y, 0), new Vector3(x, y, 0), new Vector3(x, -y, 0) };
		mesh.uv = new Vector2[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}

	public void setAlfa(float a) {
		alfa = a;
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) {
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}

	public float getAlfa() {
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) return r.material.color.a;
		return alfa;
	}
}
