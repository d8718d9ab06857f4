/*
 * Base for labels that show a string computed by getStringValue, which subclasses override along
 * with init. Update_This compares each new string with the cached one and redraws only on a
 * change. SetText writes to the assigned Unity Text if there is one, and otherwise to every
 * ObjectText found under the given name.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ControlText : TouchObject {

    public Text text;

    String stringValue;

	void Start ()
    {
        init();
        Redraw();
	}

    protected virtual void init()
    {
               
    }

    protected override void Update_This()
    {
        string strNew = getStringValue();
        if (stringValue != strNew)
        {
            stringValue = strNew;
            Redraw();
        }
    }

    void Redraw()
    {
        SetText("txt", stringValue);
    }

    protected void SetText(string txtName, string str)
    {
        if (text != null)
        {
            text.text = str;
        }
        else
        {
            GameObject[] objs = findWithNameDeepSet(txtName);
            // Null or empty strings leave existing ObjectText content untouched.
            if (str != null && str.Length > 0)
            {
                for (int i = 0; i < objs.Length; i++)
                {
                    ObjectText txt = objs[i].GetComponent<ObjectText>();
                    txt.setTextAll(str);
                    txt.redraw();
                }
            }
        }
    }

    protected virtual String getStringValue()
    {
        return null;
    }

}
