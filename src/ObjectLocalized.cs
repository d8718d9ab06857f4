/*
 * Swaps the picture on a SpriteTextureMap2D to a language-specific version when PUBLIC.language
 * changes. The new name is the original picture name up to its first dot, plus
 * PUBLIC.getLocalSuffix(), plus ".png". Changes apply only while the renderer is enabled, so a
 * hidden object catches up once it is shown again.
 */
using UnityEngine;

public class ObjectLocalized : ObjBase {
	Language language;
	string basePicName;

	void Start () {
		language = PUBLIC.language;
		basePicName = GetComponent<SpriteTextureMap2D> ().getPictureName();
		updateSprite ();
	}
	void Update () {
		if (language != PUBLIC.language && GetComponent<Renderer>() != null && GetComponent<Renderer>().enabled) {
			language = PUBLIC.language;
			updateSprite();
		}
	}
	void updateSprite(){
			SpriteTextureMap2D stm = gameObject.GetComponent<SpriteTextureMap2D> ();
			if (stm != null) {
				// For example, "sign.png" becomes "sign" plus the current suffix plus ".png".
				// Anything after the first dot is dropped.
				string[] s = basePicName.Split ('.');
				string picName = s[0] + PUBLIC.getLocalSuffix () + ".png";
			Debug.Log("ObjectLocolized.updateSprite, picName=" + picName + " lang=" + language);
				stm.setPictureName (picName);
			}
	}
}
