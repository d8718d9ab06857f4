/*
 * Stretches and moves decorative children once at Start, so that art laid out for a 4:3
 * height-to-width screen fits the current screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Border : ObjBase {
    private void Start() {
        Resize();
    }

    private void Resize() {
        foreach (GameObject tracery in findWithNameDeepSet("tracery-3")) {
            fitSize(tracery);
        }
        fitSize(findWithNameDeep("page-bg"));
        shift(findWithNameDeep("tracery-1"));
        shift(findWithNameDeep("tracery-2"));
    }

    /// <summary>
    /// The y scale is multiplied by (height/width)/(4/3). On a 1080-wide, 1920-tall screen the
    /// ratio is 1.7778/1.3333 = 1.3333, so the height grows by a third. On a 768-wide, 1024-tall
    /// screen the ratio is 1 and nothing changes.
    /// </summary>
    private void fitSize(GameObject obj) {
        Vector3 sc = obj.transform.localScale;
        float ratio = (float)Screen.height / Screen.width / 1.3333333333333333333333333333333f;
        obj.transform.localScale = new Vector3(sc.x, sc.y * ratio, sc.z);
    }

    /// <summary>
    /// The object moves by the gap between the screen-middle y and that y divided by the ratio. For
    /// example, realY 4 with ratio 1.3333 gives targetY 3 and offset 1. Objects below the origin
    /// move down and the rest move up.
    /// </summary>
    private void shift(GameObject obj) {
        float ratio = (float)Screen.height / Screen.width / 1.3333333333333333333333333333333f;
        float realY = TouchObject.screenToWorldY(Screen.height / 2f);
        float targetY = realY / ratio;
        float offset = realY - targetY;
        Debug.Log(Camera2D.targetHeight + " real=" + Screen.height + " targetY=" + targetY + " realY=" + realY);
        Vector3 delta = offset * Vector3.up;
        if (obj.transform.localPosition.y < 0) {
            delta = offset * Vector3.down;
        }
        obj.transform.localPosition += delta;
    }
}
