/*
 * Drives a loading screen that loads the scene named "main" in the background and shows its
 * progress as a percentage. Start finds the two text objects and hides the percentage, then Update
 * keeps calling CheckOrientation until correctRotation reports that the screen matches the target
 * shape. At that point the "star" object is deleted, the loading text appears and a timestamp is
 * taken. More than half a second later Update makes the single load request, then refreshes the
 * percentage from it every frame.
 */
using UnityEngine;

public class START : ObjBase
{
    private bool toLoad = false;
    private AsyncOperation async;


    private ObjectText txt;
    private ObjectText txtPercent;

    /// <summary>
    /// Stays -1 until CheckOrientation succeeds; after that it holds the Time.time from which
    /// Update measures the 0.5 second wait.
    /// </summary>
    private float startTime = -1;

	// Use this for initialization
	void Start () {
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        txtPercent = findWithNameDeep("txt-percent").GetComponent<ObjectText>();
        txtPercent.gameObject.SetActive(false);

        CheckOrientation();
    }

    private bool isLandscape()
    {
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            return true;
        }
        return false;
    }

    private bool isPortrait()
    {
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true on any platform other than Android. On Android it is true only for a
    /// wider-than-tall target in a landscape orientation, or a taller-than-wide target in a
    /// portrait one, so an Android target with equal width and height never passes.
    /// </summary>
    private bool correctRotation()
    {
        bool retBool = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            retBool = true;
        }

        if (Camera2D.targetWidth > Camera2D.targetHeight && isLandscape())
        {
            retBool = true;
        }
        if (Camera2D.targetWidth < Camera2D.targetHeight && isPortrait())
        {
            retBool = true;
        }

        return retBool;
    }

    private void CheckOrientation()
    {
        if (correctRotation())
        {
            ObjBase.Delete(findWithNameDeep("star"));
            txtPercent.gameObject.SetActive(true);
            txt.setText(RecordLocalization.getStringLoc("TXT_LOADING"));
            txt.redraw();

            startTime = Time.time;
            // Once this is set, Update stops polling the orientation.
            toLoad = true;
        }
    }

    void setProgress(float progress)
    {
        // A progress of 0.456 rounds to 46 and is shown as "46%".
        int value = Mathf.RoundToInt(progress * 100);
        txtPercent.setTextAll(value.ToString() + "%");
        txtPercent.redraw();
    }

    void Update()
    {
        if (toLoad)
        {
            if (Time.time - startTime > 0.5f)
            {
                // The delay branch runs on every frame, so this null check makes sure the load is
                // requested only once.
                if (async == null)
                {
                    async = Application.LoadLevelAsync("main");
                }
            }
        }
        else
        {
            CheckOrientation();
        }

        if (async != null)
        {
            if (async.isDone)
            {
                // Progress is forced to 1 when loading is done, so the label ends at 100%.
                setProgress(1);
            }
            else
            {
                setProgress(async.progress);
            }

        }
    }
}
