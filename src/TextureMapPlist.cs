using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

// One picture of an atlas, in texture pixels (y from the top).
public class TextureMapItem {
	public string name;
	public Rect frame;			// trimmed picture, unrotated width and height
	public bool rotated;		// stored turned 90 degrees clockwise in the texture
	public Vector2 offset;		// centre of the trimmed picture from the centre of the full one
	public Vector2 spriteSize;	// full (untrimmed) picture
	public Vector2 atlasSize;	// the whole texture

	public Vector2 GetTextureSize() {
		return new Vector2(frame.width, frame.height);
	}
}

// An atlas read from the Apple plist "<name>.plist" (TextAsset) in Resources: frames by picture name.
public class TextureMapPlist {
	string plistFileName;
	Dictionary<string, TextureMapItem> items;

	public void init(string atlasName) {
		plistFileName = atlasName;
		items = null;
		TextAsset asset = Resources.Load(atlasName + ".plist") as TextAsset;
		if (asset == null) {
			Debug.LogWarning("TextureMapPlist: no atlas " + atlasName);
			return;
		}
		items = new Dictionary<string, TextureMapItem>();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		XmlDocument doc = new XmlDocument();
		doc.Load(XmlReader.Create(new StringReader(asset.text), settings));
		Dictionary<string, XmlNode> root = getDict(doc.SelectSingleNode("/plist/dict"));
		Vector2 atlasSize = Vector2.zero;
		XmlNode meta;
		if (root.TryGetValue("metadata", out meta)) {
			float[] s = getNums(getValue(getDict(meta), "size", null));
			if (s.Length >= 2) atlasSize = new Vector2(s[0], s[1]);
		}
		XmlNode frames;
		if (!root.TryGetValue("frames", out frames)) return;
		foreach (KeyValuePair<string, XmlNode> pair in getDict(frames)) {
			Dictionary<string, XmlNode> f = getDict(pair.Value);
			TextureMapItem item = new TextureMapItem();
			item.name = pair.Key;
			item.atlasSize = atlasSize;
			float[] r = getNums(getValue(f, "frame", "textureRect"));
			if (r.Length >= 4) item.frame = new Rect(r[0], r[1], r[2], r[3]);
			item.rotated = getValue(f, "rotated", "textureRotated") == "true";
			float[] o = getNums(getValue(f, "offset", "spriteOffset"));
			if (o.Length >= 2) item.offset = new Vector2(o[0], o[1]);
			float[] ss = getNums(getValue(f, "sourceSize", "spriteSourceSize"));
			item.spriteSize = ss.Length >= 2 ? new Vector2(ss[0], ss[1]) : item.GetTextureSize();
			items[pair.Key] = item;
		}
	}

	public string getPlistFileName() {
		return plistFileName;
	}

	// An absent atlas gives a blank item; a loaded atlas gives null for a name it lacks.
	public TextureMapItem getItem(string picName) {
		if (items == null) {
			TextureMapItem blank = new TextureMapItem();
			blank.name = picName;
			return blank;
		}
		TextureMapItem item;
		items.TryGetValue(picName, out item);
		return item;
	}

	// Key/value pairs of a plist <dict>.
	static Dictionary<string, XmlNode> getDict(XmlNode dict) {
		Dictionary<string, XmlNode> d = new Dictionary<string, XmlNode>();
		string key = null;
		if (dict == null) return d;
		foreach (XmlNode n in dict.ChildNodes) {
			if (n.NodeType != XmlNodeType.Element) continue;
			if (n.Name == "key") key = n.InnerText;
			else if (key != null) { d[key] = n; key = null; }
		}
		return d;
	}

	// <true/>/<false/> give "true"/"false", strings their text.
	static string getValue(Dictionary<string, XmlNode> d, string key, string altKey) {
		XmlNode n;
		if (!d.TryGetValue(key, out n) && (altKey == null || !d.TryGetValue(altKey, out n))) return null;
		if (n.Name == "true" || n.Name == "false") return n.Name;
		return n.InnerText;
	}

	// "{{x,y},{w,h}}" gives x, y, w, h.
	static float[] getNums(string s) {
		if (s == null) return new float[0];
		string[] parts = s.Replace("{", "").Replace("}", "").Split(',');
		List<float> nums = new List<float>();
		foreach (string p in parts) {
			float v;
			if (float.TryParse(p.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) nums.Add(v);
		}
		return nums.ToArray();
	}
}
