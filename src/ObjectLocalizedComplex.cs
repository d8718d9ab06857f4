/*
 * Activates only those direct children whose names contain "-ru" for Russian, or "-en" for any
 * other language. PUBLIC.language is checked every frame, and the children are switched when it
 * changes. Children matching neither suffix stay inactive, and grandchildren are not touched.
 */
using UnityEngine;

public class ObjectLocalizedComplex : ObjBase {
	Language language;

	void Start () {
		language = PUBLIC.language;
		updateObject ();
	}
	void Update () {
		if (language != PUBLIC.language) {
			language = PUBLIC.language;
			updateObject();
		}
	}

	string getSuffix(Language lang){
		if (lang == Language.Russian) {
			return "-ru";
		}
		return "-en";
	}

	void updateObject(){
		string suffix = getSuffix (language);
		for (int i = 0; i < transform.childCount; i++) {
			GameObject go = transform.GetChild(i).gameObject;
			if (!go.name.Contains(suffix)){
				go.SetActive(false);
			} else {
				go.SetActive(true);
			}
		}
	}
}
