/*
 * Keeps the camera orthographic and resizes it every frame so the visible world width always
 * equals targetWidth units, whatever the screen aspect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
class Camera2D : MonoBehaviour {

    public static int targetWidth = 1024, targetHeight = 768;

    void Awake() {
        GetComponent<Camera>().orthographic = true;
        SetUniform();
    }

    void Update () {
        SetUniform();
    }

    float getTargetScreenWidth() {
        return targetWidth;
    }

    float getTargetScreenHeight() {
        return targetHeight;
    }

    void SetUniform() {
        float targetSize = getViewSize();
        if (targetSize != GetComponent<Camera>().orthographicSize) {
            GetComponent<Camera>().orthographicSize = targetSize;
        }
    }

    /// <summary>
    /// The visible width is 2·size·(width/height), so size = 0.5·targetWidth·height/width keeps
    /// that width at targetWidth. For example, 1024 wide on a 1920x1080 screen gives
    /// 0.5·1024·1080/1920 = 288.
    /// </summary>
    public float getViewSize() {
        return 0.5f * targetWidth * Screen.height / Screen.width;
    }
}
