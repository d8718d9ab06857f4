/*
 * Builds text as a tree of per-character sprites from font atlases. getText walks the string and
 * looks up each glyph in the base atlas by a file name derived from its character code. It places
 * sprites left to right, and on a line break it aligns the finished row horizontally and moves
 * down one line. After the last row, every sprite is shifted for vertical alignment, and the root
 * is scaled by size over the base size. The base atlas is cached in static fields between calls.
 */
using UnityEngine;
using System.Collections;

public class FONT : MonoBehaviour {

	public static string GLOW_BLACK = "font-glow-black";
	public static string GLOW_WHITE = "font-glow-white";
	public static string BASE = "font-base";
	public static string BOLD = "font-bold";
	public static string BOLD_BROWN = "font-bold-brown";
	public static string BROWN = "font-base-brown";
	public static string ORANGE = "font-base-orange";
	public static string BLACK = "font-base-black";
	public static string YELLOW = "font-base-yellow";
	
	public enum FontType {
			GLOW_BLACK,
			GLOW_WHITE,
			BASE,
			BOLD,
			BROWN,
			ORANGE,
			BLACK,
			BOLD_BROWN,
			YELLOW
	}
	
	public static string getMatName(FontType fontType) {
		// Any type without a case, BASE included, keeps the base material.
		string m = BASE;
		switch(fontType) {
		case FontType.BOLD:
			m = BOLD;
			break;
		case FontType.BOLD_BROWN:
			m = BOLD_BROWN;
			break;
		case FontType.BROWN:
			m = BROWN;
			break;
		case FontType.ORANGE:
			m = ORANGE;
			break;
		case FontType.BLACK:
			m = BLACK;
			break;
		case FontType.YELLOW:
			m = YELLOW;
			break;
		case FontType.GLOW_BLACK:
			m = GLOW_BLACK;
			break;
		case FontType.GLOW_WHITE:
			m = GLOW_WHITE;
			break;
		}
		return m;
	}
	
	public static string getPicName(char fontChar) {
		int code = (int)fontChar;
		string str = code.ToString();
		// The second check overrides the first below 100. So 65 gives font-0065.png and 999 gives
		// font-0999.png, but 5 gives only font-005.png.
		if (code < 1000) str = "0" + code.ToString();
		if (code < 100) str = "00" + code.ToString();
		str = "font-" + str + ".png";
		return str;
	}

	public const int SIZE_BASE = 90;
	public static Vector2 getSpaceSize(int size) { return getSpaceSize(size, BASE, SIZE_BASE); }
	public static Vector2 getSpaceSize(int size, string baseName, int sizeBase) {
		TextureMapPlist map = ResourceManager.getAtlas(baseName);
		// The height and width of 'I' in the atlas define the space size, scaled by size over
		// sizeBase; for example, size 45 with base 90 halves it.
		Vector2 baseSpaceSize = map.getItem(getPicName('I')).spriteSize;
		float scale = (float)size / sizeBase;
		return baseSpaceSize * scale;
	}
	
	private static char spaceX = System.Convert.ToChar(160);
	private static bool isSpace(char c) {
		// Code 160 is the non-breaking space.
		if (c == ' ' || c == spaceX)return true;
		return false;
	}
	private static bool isEnter(char c) {
		// A backslash counts as a line break, just as a newline does.
		if (c == '\n' || c == '\\')return true;
		return false;
	}
	
	public enum Align {
		CENTER,
		LEFT,
		RIGHT
	}
	public enum VAlign {
		MIDDLE,
		TOP,
		BOTTOM
	}
	
	public static GameObject getText(int size, FontType fontType, Align align, VAlign valign, string text) 
	{
		string fontMatName = getMatName(fontType);
		return getText(size, fontMatName, BASE, align, valign, SIZE_BASE, text);
	}
	private static TextureMapPlist baseMapList = null;
	private static string baseName = null;
	
	
	public static GameObject getText(int size, string fontMatName, string baseMatName, Align align, VAlign valign, int sizeBase, string text) 
	{
		string matName = fontMatName;
		GameObject root = new GameObject("text-data");
		System.Collections.ArrayList block = new System.Collections.ArrayList();
		int x = 0, y = 0; 
		int lineH = 0;
		
		//declare base map
		if (baseMapList == null || baseName != baseMatName) {
			baseMapList = ResourceManager.getAtlas(baseMatName);
			baseName = baseMatName;
		}
		
		for (int i = 0; i < text.Length; i++) {
			if (!isEnter(text[i])) {
				char fontChar = text[i];
				// Spaces are measured with the 'i' glyph, but no sprite is created for them.
				if (isSpace(text[i])) fontChar = 'i';
				string picName = getPicName(fontChar);
				if (picName == null) {
					Debug.LogWarning("FONT.getText error! char=" + fontChar + " from text=" + text + " don't exist!");
					picName = getPicName('?');
				}
				TextureMapItem item = baseMapList.getItem(picName);
				if (item == null) {
					Debug.LogWarning("FONT.getText error! picName=" + picName + " don't exist in fontMatName=" + fontMatName + "!");
					item = baseMapList.getItem(getPicName('?'));
				}
				// The advance is the glyph width plus a gap of sizeBase / 15, which is 6 units at
				// the base size of 90.
				int dX = (int)(Mathf.Round(item.GetTextureSize().x + sizeBase / 15.0f));
				
				if (lineH == 0) {
					// The line height is 1.2 times the height of 'I', and each new line starts
					// 1.15 line heights lower, so y becomes more negative downward.
					lineH = (int)(Mathf.Round(baseMapList.getItem(getPicName('I')).spriteSize.y * 1.2f));
				}

					
				if (!isSpace(text[i])) {
					GameObject go = ResourceManager.createSprite(matName, picName);
					// Sprites are centred within their advance, so x marks the left edge of each
					// glyph.
					go.transform.position = new Vector3(x + dX/2f, y, 0);
					go.transform.parent = root.transform;
					block.Add(go);
				}
				x += dX;
			} else {
				// The row's total width, x, sets how far the row shifts for alignment.
				shiftRow(block, align, x);
				block.Clear();
				y = (int) (Mathf.Round(y - lineH * 1.15f));
				x = 0;
				lineH = 0;
			}
		}
		shiftRow(block, align, x);
		block.Clear();

		float dY = 0;
		switch(valign) {
		case VAlign.TOP: dY = 0; break;
		// y is zero or negative after all rows, so MIDDLE raises everything by half the total drop
		// and BOTTOM raises it by the whole drop.
		case VAlign.MIDDLE: dY = Mathf.Abs ((float)y / 2); break;
		case VAlign.BOTTOM: dY = Mathf.Abs (y); break;
		}
		for (int i = 0; i < root.transform.childCount; i ++) {
			Transform t = root.transform.GetChild(i);
			t.position += Vector3.up * dY;
		}
		// Layout is in base-size units, so scaling the root by, for example, 45/90 renders the
		// text at half size.
		root.transform.localScale = Vector3.one * (float)size / sizeBase;
		
		
		return root;
		
	}
	
	private static void shiftRow(System.Collections.ArrayList row, Align align, int dW) {
		float dX = 0;
		switch(align) {
		case Align.LEFT: dX = 0; break;
		// Centre shifts the row left by half its width and right-align by its full width, so x = 0
		// becomes the row's centre or its right edge.
		case Align.CENTER: dX = (float)dW / 2; break;
		case Align.RIGHT: dX = (float)dW; break;
		}
		for (int i = 0; i < row.Count; i++) {
			GameObject go = (GameObject) row[i];
			go.transform.position += new Vector3(-dX, 0, 0);
		}
	}
	
	public static void outText(float x0, float y0, float z0, Transform parentTrans, int size, FontType fontType, Align align, VAlign valign, string text) {
		GameObject textGO = getText(size, fontType, align, valign, text);
		// The position is set before parenting, so it is a world position.
		textGO.transform.position = new Vector3(x0, y0, z0);
		textGO.transform.parent = parentTrans;
	}
}
