/*
 * Moves the selector to a new local position in three chained iTween stages: fade the cell out,
 * move, fade the cell back in, then invoke the stored callback. Each stage takes dt/3, so dt 0.9
 * gives three 0.3-second stages, and every stage's oncomplete starts the next one.
 */
using UnityEngine;
using System;

public class CellSelector : ObjBase
{
    public GameObject cell = null;
    public GameObject pointer = null;
    private bool isMoving = false;
    private Vector3 posTo;
    private float moveTime = -1;
    private Action onComplete;

    public void MoveTo(Vector3 pos, float dt, Action onComplete)
    {
        this.onComplete = onComplete;
        isMoving = true;
        posTo = pos;
        moveTime = dt;
        iTween.FadeTo(cell, iTween.Hash("alpha", 0, "time", moveTime / 3, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "OnFadeDownComplete"));
    }

    void OnFadeDownComplete()
    {
        // The move is local, so posTo is relative to the selector's parent.
        iTween.MoveTo(gameObject, iTween.Hash("position", posTo, "time", moveTime / 3, "islocal", true, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "OnMoveComplete"));
    }

    void OnMoveComplete()
    {
        iTween.FadeTo(cell, iTween.Hash("alpha", 1, "time", moveTime / 3, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "OnFadeUpComplete"));
    }

    void OnFadeUpComplete()
    {
        if (onComplete != null)
            onComplete();
    }
}
