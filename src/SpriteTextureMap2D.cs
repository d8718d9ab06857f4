using UnityEngine;

// Shows one picture of an atlas as a quad on this object's MeshFilter. The atlas is the one named
// like the renderer's material; size is in world units, one per atlas pixel.
public class SpriteTextureMap2D : MonoBehaviour {
	public string pictureName;
	Vector2 size = Vector2.zero;

	void Start() {
		if (size == Vector2.zero) size = getItemSize();
		Redraw();
	}

	public void setPictureName(string picName) {
		pictureName = picName;
		size = getItemSize();
		Redraw();
	}

	public string getPictureName() {
		return pictureName;
	}

	public Vector2 getSize() {
		return size;
	}

	public void setSize(Vector2 newSize) {
		size = newSize;
		Redraw();
	}

	public void setAlpha(float a) {
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) {
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}

	// The picture's item in the material's atlas; null with no material or picture.
	TextureMapItem getItem() {
		Renderer r = GetComponent<Renderer>();
		if (pictureName == null || r == null || r.sharedMaterial == null) return null;
		string atlasName = r.sharedMaterial.name.Replace(" (Instance)", "");
		return ResourceManager.getAtlas(atlasName).getItem(pictureName);
	}

	Vector2 getItemSize() {
		TextureMapItem item = getItem();
		return item != null ? item.spriteSize : Vector2.zero;
	}

	public void Redraw() {
		MeshFilter mf = GetComponent<MeshFilter>();
		if (mf == null) return;
		TextureMapItem item = getItem();
		if (item == null) item = new TextureMapItem();
		Vector2 full = item.spriteSize;
		float kx = full.x > 0 ? size.x / full.x : 1;
		float ky = full.y > 0 ? size.y / full.y : 1;
		float w = item.frame.width, h = item.frame.height;
		float x0 = (item.offset.x - w / 2) * kx, x1 = (item.offset.x + w / 2) * kx;
		float y0 = (item.offset.y - h / 2) * ky, y1 = (item.offset.y + h / 2) * ky;
		if (full == Vector2.zero) {
			x0 = -size.x / 2; x1 = size.x / 2; y0 = -size.y / 2; y1 = size.y / 2;
		}
		// Texture rect; a rotated picture lies h wide and w high.
		float tw = item.rotated ? h : w, th = item.rotated ? w : h;
		float ax = item.atlasSize.x > 0 ? item.atlasSize.x : 1, ay = item.atlasSize.y > 0 ? item.atlasSize.y : 1;
		float u0 = item.frame.x / ax, u1 = (item.frame.x + tw) / ax;
		float v1 = 1 - item.frame.y / ay, v0 = 1 - (item.frame.y + th) / ay;
		Vector2[] uv;
		if (item.rotated)
			uv = new Vector2[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0), new Vector2(u0, v0) };
		else
			uv = new Vector2[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
		Mesh mesh = mf.sharedMesh;
		if (mesh == null) {
			mesh = new Mesh();
			mf.sharedMesh = mesh;
		}
		mesh.Clear();
		mesh.vertices = new Vector3[] { new Vector3(x0, y0, 0), new Vector3(x0, y1, 0), new Vector3(x1, y1, 0), new Vector3(x1, y0, 0) };
		mesh.uv = uv;
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}
}
