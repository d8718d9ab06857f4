using UnityEngine;

// Bitmap text: redraw() replaces the letters child ("text-data") that FONT.getText builds from the
// text in the current language. The object's transform places and scales it; size is the font size.
public class ObjectText : MonoBehaviour {
	public StringLocalized text;
	public int size = FONT.SIZE_BASE;
	public FONT.FontType fontType = FONT.FontType.BASE;
	public FONT.Align align = FONT.Align.CENTER;
	public FONT.VAlign valign = FONT.VAlign.MIDDLE;

	const string LETTERS = "text-data";

	public FONT.FontType FontType {
		get { return fontType; }
	}

	// Text set in the scene shows without a call.
	void Start() {
		if (text != null) redraw();
	}

	public void setText(StringLocalized str) {
		text = str;
	}

	// The same text in every language.
	public void setTextAll(string str) {
		text = new StringLocalized() { ru = str, en = str, sw = str, br = str };
	}

	public void setFontType(FONT.FontType type) {
		fontType = type;
	}

	public void redraw() {
		// Old letters leave at once, though Destroy ends them only at the frame's end.
		for (int i = transform.childCount - 1; i >= 0; i--) {
			Transform old = transform.GetChild(i);
			if (old.name != LETTERS) continue;
			old.parent = null;
			Destroy(old.gameObject);
		}
		string str = text != null ? text.getString() : null;
		if (str == null) return;
		GameObject letters = FONT.getText(size, fontType, align, valign, str);
		letters.transform.parent = transform;
		letters.transform.localPosition = Vector3.zero;
		letters.transform.localRotation = Quaternion.identity;
		letters.transform.localScale = Vector3.one * (float)size / FONT.SIZE_BASE;
	}
}
