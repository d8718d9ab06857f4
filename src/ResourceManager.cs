/*
 * Central helper for loading and building visuals. In Start an instance copies its preload prefabs
 * into hidden children and serves them by name through the static GetPrefab. Static caches of
 * materials and texture atlases fill lazily on first request and are dropped together by Refresh.
 * Sprite helpers build mesh-rendered sprites from a material and a picture name. Number helpers
 * chain one digit sprite per decimal place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start; until then GetPrefab returns null.
	/// </summary>
	private static ResourceManager Instance = null;
	public GameObject[] preloadPrefabs;
	private List<GameObject> prefabs;
	// Use this for initialization
	void Start()
	{
		Instance = this;
		if (null != preloadPrefabs && preloadPrefabs.Length > 0)
		{
			prefabs = new List<GameObject>();
			foreach (GameObject prefab in preloadPrefabs)
			{
				GameObject prefabObj = GameObject.Instantiate(prefab);
				prefabObj.transform.SetParent(transform);
				prefabObj.SetActive(false);
				// Renaming each copy to the prefab's own name removes Unity's "(Clone)" suffix, so
				// getPrefab can match it by the prefab name.
				prefabObj.name = prefab.name;
				prefabs.Add(prefabObj);
			}
		}
		// Deactivating the manager hides all preloaded copies; getPrefab hands out these same
		// inactive instances.
		gameObject.SetActive(false);
	}

	public GameObject getPrefab(string prefabName)
	{
		if (null != prefabs)
		{
			foreach (GameObject prefabObj in prefabs)
			{
				if (prefabObj != null && prefabObj.name == prefabName) return prefabObj;
			}
		}
		return null;
	}

	public static GameObject GetPrefab(string prefabName)
	{
		if(Instance != null) return Instance.getPrefab(prefabName);
		return null;
	}

	static ArrayList matList;
	static ArrayList atlasList;
	
	public static void Refresh()
	{
		if (null != matList) matList.Clear();
		matList = null;

		if (null != atlasList) atlasList.Clear();
		atlasList = null;
	}

	public static TextureMapPlist getAtlas(string atlasName)
	{
		TextureMapPlist atlas = null;
		if (null != atlasList)
		{
			// The loop has no break, so when several atlases share a name the last one wins; a
			// miss creates, initializes and caches a new atlas.
			for (int i = 0; i < atlasList.Count; i++)
			{
				TextureMapPlist st = atlasList[i] as TextureMapPlist;
				if (null != st && st.getPlistFileName() == atlasName)
				{
					atlas = st;
				}
			}
		}
		if (null == atlas)
		{
			atlas = new TextureMapPlist();
			atlas.init(atlasName);
			if (null == atlasList) atlasList = new ArrayList();
			atlasList.Add(atlas);
		}
		return atlas;
	}

	public static Material getMaterial(string matName)
	{
		Material mat = null;

		if (null != matList)
		{
			for (int i = 0; i < matList.Count; i++)
			{
				Material st = matList[i] as Material;
				if (null != st && st.name == matName)
				{
					mat = st;
				}
			}
		}
		if (mat == null)
		{
			// Names without '/' load from the materials folder, e.g. "interface" loads
			// "materials/interface", while "ui/button" loads as given.
			string path = "materials/";
			string[] strs = matName.Split(new char[] { '/' });
			if (strs.Length > 1) path = string.Empty;

			mat = Resources.Load(path + matName) as Material;
			if (null == matList) matList = new ArrayList();
			// The Resources.Load result is cached as it is; null entries are skipped by the search
			// above.
			matList.Add(mat);
		}
		return mat;
	}

	public static GameObject createSprite(Material mat, string picName, string objName)
	{
		GameObject obj =
			new GameObject();
		if (null != objName)
		{
			obj.name = objName;
		}
		else
		{
			int rng = Random.Range(0, 1000);
			// Unnamed sprites get names such as "SPR-star-417", with a suffix in 0..999.
			obj.name = "SPR-" + picName + "-" + rng;
		}

		// The extension is added when it is missing, so "star" and "star.png" name the same
		// picture.
		if (!picName.Contains(".png")) picName += ".png";

		obj.AddComponent<MeshRenderer>();
		obj.AddComponent<MeshFilter>();
		// sharedMaterial assigns the material without making a copy for each renderer.
		obj.GetComponent<Renderer>().sharedMaterial = mat;
		obj.AddComponent<SpriteTextureMap2D>();
		SpriteTextureMap2D tm = obj.GetComponent<SpriteTextureMap2D>();
		tm.setPictureName(picName);
		return obj;
	}

	public static GameObject createSprite(string matName, string picName, string objName)
	{
		Material mat = getMaterial(matName);
		return createSprite(mat, picName, objName);
	}

	public static GameObject createSprite(string matName, string picName)
	{
		return createSprite(matName, picName, null);
	}

	public static GameObject createNumberSpr(int n)
	{
		return createNumberSprExtra(n, "num-");
	}

	public static GameObject createNumberSpriteWhite(int n)
	{
		return createNumberSprExtra(n, "numWhite-");
	}

	public static GameObject createNumberSpriteBrown(int n)
	{
		return createNumberSprExtra(n, "numBrown-");
	}

	protected static GameObject createNumberSprExtra(int n, string prefix)
	{
		GameObject last = null;
		Vector3 rh = new Vector3(1, 0, 0);
		// Zero needs its own branch because the loop below makes nothing for it; a negative n also
		// skips the loop and returns null.
		if (n == 0)
		{
			last = createSprite("interface", prefix + "0");
		}
		else
		{
			// Digits are made from the least significant upward; e.g. 305 gives 5, then 0, then 3,
			// and the loop stops once 10^i exceeds n.
			for (int i = 0; n >= Mathf.Pow(10, i); i++)
			{
				float mod = Mathf.Pow(10, i + 1);
				// Digit at place i: for 305 and i = 1, mod = 100, 305 - 3*100 = 5, and 5 / 10
				// floored gives 0.
				float r = Mathf.Floor((n - Mathf.Floor(n / mod) * mod) / Mathf.Pow(10, i));
				GameObject sprite = createSprite("interface", prefix + r);

				if (null != last)
				{
					// Each earlier, lower digit is placed one sprite width to the right of the new
					// digit and parented to it, so the returned highest digit is the root of the
					// chain.
					last.transform.position = sprite.transform.position + rh * PUBLIC.getSpriteSize(sprite).x;
					last.transform.parent = sprite.transform;
				}
				last = sprite;
			}
		}

		return last;
	}

	public static SpriteNumber2D createSpriteNumber2D(int n, string skinPrefix)
	{
		GameObject number = new GameObject();
		number.AddComponent<SpriteNumber2D>();
		SpriteNumber2D src2D = number.GetComponent<SpriteNumber2D>();
		src2D.setPrefixName(skinPrefix);
		src2D.setValue(n);
		return src2D;
	}

	public static GameObject createButton(string matName, string picName, string onTapMessage)
    {
		GameObject button = createSprite(matName, picName);

		if (null != button)
        {
			// The collider and TouchObject make the sprite react to taps, and onTapMessage is
			// stored on the TouchObject.
			button.AddComponent<BoxCollider>();
			button.AddComponent<TouchObject>();
			TouchObject to = button.GetComponent<TouchObject>();
			to.onTapMessage = onTapMessage;
		}
		return button;
    }
}
