using UnityEngine;
using System.Collections;

/// <summary>
/// Per-frame touch state: Update clears and rebuilds the hit lists every frame, so the getters only
/// reflect the current frame.
/// </summary>
public class TouchObjectController : MonoBehaviour
{
	private const string TOUCH_MOUSE = "TOUCH_MOUSE";
	private const string TOUCH_FINGER = "TOUCH_FINGER";

	private ArrayList touchObjs = new ArrayList ();
	private ArrayList touchIDs = new ArrayList ();
	private IdDataList tapIDs = null;
	private IdData[] releaseIDs = null;

	private IdDataList lastTapIDs = new IdDataList ();
	private ArrayList slideIDs = new ArrayList ();

	private float slideTouch = 0.0f;
	private Vector2 slide = Vector2.zero;

	/// <summary>
	/// NULL_VECTOR2 marks "no previous position", so the first frame of a press yields no slide.
	/// </summary>
	private Vector2 lastMouseTouch = TouchObject.NULL_VECTOR2;

	private Vector2[] touchedPosList = null;

	private bool globalTouch;

	private float fps = 30.0f;

	/// <summary>
	/// Ten slots; a finger index of ten or more is still hit-tested but gets no slide tracking.
	/// </summary>
	private Vector2[] lastTouchPos = new Vector2[10];

	// ---------------------------------------------------------------------

	//ВОЗВРАЩАЕТ БЛИЖАЙШИЙ ОБЪЕКТ К КАМЕРЕ
	/// <summary>
	/// returns very close to camera object
	/// </summary>
	public static GameObject hitObject (Vector2 pointScreen)
	{
		GameObject hitObject = null;

		if (Camera.main != null) {
			Ray ray = Camera.main.ScreenPointToRay (pointScreen);
			RaycastHit hit;
			// The return value is ignored; on a miss hit.collider stays null, which the check
			// below relies on.
			Physics.Raycast (ray, out hit);

			if (hit.collider != null) {
				hitObject = hit.collider.gameObject;
			}
		}

		return hitObject;
	}

	//ВОЗВРАЩАЕТ БЛИЖАЙШИЙ ID К КАМЕРЕ
	/// <summary>
	/// returns very close to ..... id
	/// </summary>
	private int hitID (Vector2 pointScreen)
	{
		// Zero means nothing was hit; callers skip zero as "no object".
		int hitID = 0;

		if (Camera.main != null) {
			Ray ray = Camera.main.ScreenPointToRay (pointScreen);
			RaycastHit hit;
			Physics.Raycast (ray, out hit);

			if (hit.collider != null) {
				hitID = hit.collider.gameObject.GetInstanceID ();
			}
		}
        return hitID;
	}

	// ------------------------------------------------------------------------------

	private void clearArray (ArrayList array)
	{
		array.Clear ();
	}

	// ------------------------------------------------------------------------------

	//ОЧИСТИТЬ МАССИВ ПОСЛЕДНИХ ПОЗИЦИЙ НАЖАТИЯ
	/// <summary>
	/// clean last click position array
	/// </summary>
	private void clearLastTouchPos ()
	{
		for (int i = 0; i < lastTouchPos.Length; i++) {
			lastTouchPos [i] = TouchObject.NULL_VECTOR2;
		}
	}

	// ------------------------------------------------------------------------------

	//ОБНОВЛЕНИЕ ИНФОРМАЦИИ О ТАЧАХ (ШЛЕПКАХ)
	/// <summary>
	/// update information about taps (hits)
	/// </summary>
	private void updateTouch ()
	{
		slide = Vector2.zero;

		if (Input.touchCount > 0) {
			globalTouch = true;

			touchedPosList = new Vector2[Input.touchCount];
			
			// Runs over the larger of the slot count and the touch count, so slots above the
			// current touch count are reset and a finger that lifts gives no jump on its next
			// press.
			for (int i = 0; i < Mathf.Max(lastTouchPos.Length, Input.touchCount); i++) {
				
				if (i < Input.touchCount)
				{
				Touch touch = Input.touches [i];
				
				GameObject obj = hitObject (touch.position);
				if (obj != null) {
					addObjs (touchObjs, obj);
				}
				
				int id = hitID (touch.position);
				if (id != 0) {
					addIDs (touchIDs, id);
				}
				
				// Assumes Camera.main exists here, unlike hitObject and hitID, which check for it.
				touchedPosList [i] = Camera.main.ScreenToWorldPoint (touch.position);
				
				if (lastTapIDs != null && i == 0) {
					// Carries pending taps from earlier frames into this frame's list once, before
					// this frame's phase changes are applied.
					tapIDs.Add (lastTapIDs.GetList ());
				}
				
				if (touch.phase == TouchPhase.Began) {
					tapIDs.Add (id, Time.time);
				} else if (touch.phase == TouchPhase.Ended) {
					tapIDs.Remove (id);
				} else if (touch.phase == TouchPhase.Moved) {
					if (touch.deltaPosition.magnitude > 0) {
						addIDs (slideIDs, id);
					}
				}
				
				Vector2 localSlide = Vector2.zero;
				
				if (i < lastTouchPos.Length && lastTouchPos [i] != TouchObject.NULL_VECTOR2) {
					localSlide = touch.position - lastTouchPos [i];
				}
				
				if (i < lastTouchPos.Length)
					lastTouchPos [i] = touch.position;
				
				// Only the largest single-finger movement this frame counts as the frame's slide.
				if (localSlide.magnitude > slide.magnitude) {
					slide = localSlide;
				}
				}
				else
				{
					if (i < lastTouchPos.Length)
					{
						lastTouchPos [i] = TouchObject.NULL_VECTOR2;
					}
				}
			}


		} else {
			globalTouch = false;

			touchedPosList = null;
			clearLastTouchPos ();

		}

	}

	// ------------------------------------------------------------------------------

	//ОБНОВЛЕНИЕ И РАБОТА С МЫШЬЮ В РЕДАКТОРЕ
	/// <summary>
	/// update and working with mouse in the editor
	/// </summary>
	private void updateMouse ()
	{
		Camera c = Camera.main;
		Vector2 mouseTouch = Input.mousePosition;

		int hitId = 0;
		slide = Vector2.zero;


		if (c != null) {

			// Mouse-up is included so the release frame still records hits and the tap can
			// complete.
			if (Input.GetMouseButton(0) || Input.GetMouseButtonUp (0)) {

				GameObject obj = hitObject (Input.mousePosition);
				if (obj != null) {
					addObjs (touchObjs, obj);
				}

				hitId = hitID (Input.mousePosition);
				addIDs (touchIDs, hitId);

				if (lastMouseTouch != TouchObject.NULL_VECTOR2) {
					slide = mouseTouch - lastMouseTouch;
				}

				lastMouseTouch = mouseTouch;

				// Unlike the finger path, the mouse hit is added as a slide even when the pointer
				// has not moved, and even when hitId is zero.
				addIDs (slideIDs, hitId);

				if (lastTapIDs != null) {
					tapIDs.Add (lastTapIDs.GetList ());
				}

				if (Input.GetMouseButtonDown (0)) {
					tapIDs.Add (hitId,Time.time);
				} 
				if (Input.GetMouseButtonUp (0)) {
					// Releasing the button drops all pending taps at once.
					tapIDs.Clear ();
				}

				touchedPosList = new Vector2[] { c.ScreenToWorldPoint (Input.mousePosition) };

				globalTouch = true;
			}
		}
	}

	// ------------------------------------------------------------------------------

	//ДОБАВЛЕНИЕ ОБЪЕКТА
	/// <summary>
	/// add object
	/// </summary>
	private void addObjs (ArrayList array, GameObject obj)
	{
		// Assigning here only changes the local copy; a null list passed in is never stored back.
		if (array == null) {
			array = new ArrayList ();
		}

		// At most two entries per frame; further hits are dropped.
		if (array.Count < 2) {
			array.Add (obj);
		}
	}

	/// <summary>
	/// add id
	/// </summary>
	private void addIDs (ArrayList array, int id)
	{
		if (array == null) {
			array = new ArrayList ();
		}

		if (array.Count < 2) {
			array.Add (id);
		}
	}

	// ------------------------------------------------------------------------------

	private void Update ()
	{
		slide = Vector2.zero;

		// Per-frame lists are reset before polling, so nothing carries over except lastTapIDs and
		// slideTouch.
		clearArray (touchObjs);
		clearArray (touchIDs);
		tapIDs = new IdDataList ();
		clearArray (slideIDs);

		//UPDATE MOUSE TOUCH
		switch (getTouchState ()) {
		case TOUCH_FINGER:
			updateTouch ();
			break;
		case TOUCH_MOUSE:
			updateMouse ();
			break;
		default:
			// No input: forget the last mouse position so the next press starts with no slide.
			lastMouseTouch = TouchObject.NULL_VECTOR2;
			globalTouch = false;
			clearLastTouchPos ();
			break;
		}

		//ОПРЕДЕЛЯЕМ ТАП ИЛИ ШЛЕПОК ПАЛЬЦЕМ
		if (!globalTouch) {
			slideTouch = 0;
		} else {
			slideTouch += slide.magnitude;
		}
		
		// Path length in inches. Example: 80 px of travel at 320 dpi gives 0.25, above the 0.2
		// limit, so the press counts as a swipe and its pending taps are dropped.
		float slideInches = slideTouch / Screen.dpi;
		//пройденный путь пальцем больше 0.2
		if (slideInches > 0.2f) {
			lastTapIDs.Clear ();
		} else {
			lastTapIDs.Add (tapIDs.GetList ());
			// releaseIDs is set only on the tap branch; after a swipe it keeps its previous value.
			releaseIDs = tapIDs.Compare (lastTapIDs.GetList ());
		}
		
		lastTapIDs.Remove (releaseIDs);
		
		// Running average that halves the old value each frame. Example: 30 then a 60 fps frame
		// gives 45.
		fps = (fps + (1.0f / Time.deltaTime)) / 2.0f;
	}

	// ------------------------------------------------------------------------------

	//ВОЗВРАЩАЕТ ТЕКУЩИЙ РЕЖИМ СЕНСОРА
	/// <summary>
	/// returns the current sensor mode
	/// </summary>
	public static string getTouchState ()
	{
		string info = null;

		// Fingers take priority over the mouse; null means no input this frame.
		if (Input.touchCount > 0) {
			info = TOUCH_FINGER;
		} else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
			info = TOUCH_MOUSE;
		}

		return info;
	}

	/// <summary>
	/// Возвращает координаты точки нажатия на экран
	/// </summary>
	public Vector2 getTouchPointScreen ()
	{
		Vector2 result = TouchObject.NULL_VECTOR2;

		string state = getTouchState ();

		switch (state) {
		case TOUCH_FINGER:
			result = Input.GetTouch (0).position;
			break;
		case TOUCH_MOUSE:
			result = Input.mousePosition;
			break;
		}

		return result;
	}

	/// <summary>
	/// Позиция точки нажатия в мире в координатах камеры
	/// </summary>
	public Vector2 getTouchPoint ()
	{
		// Reads the screen point twice; both calls poll the same frame's input.
		if (getTouchPointScreen () != TouchObject.NULL_VECTOR2)
			return Camera.main.ScreenToWorldPoint (getTouchPointScreen ());

		return TouchObject.NULL_VECTOR2;
	}

	/// <summary>
	/// Возвращает массив всех точек нажатия пальцев
	/// </summary>
	public Vector2[] getTouchPointList ()
	{
		return touchedPosList;
	}

	/// <summary>
	/// Объекты в точке нажатия
	/// </summary>
	public GameObject[] getTouchedObjects ()
	{
		if (touchObjs != null && touchObjs.Count > 0) {
			GameObject[] objs = new GameObject[touchObjs.Count];
			for (int i = 0; i < objs.Length; i++) {
				objs [i] = (GameObject)touchObjs [i];
			}
			return objs;
		}
		return null;
	}

	/// <summary>
	/// Возвращает массив ID объектов
	/// </summary>
	public int[] getTouchedIds ()
	{
		if (touchIDs != null && touchIDs.Count > 0) {
			int[] ids = new int[touchIDs.Count];
			for (int i = 0; i < ids.Length; i++) {
				ids [i] = (int)touchIDs [i];
			}
			return ids;
		}
		return null;
	}

	/// <summary>
	/// нажат ли ID объект в массиве
	/// </summary>
	private bool containsID (ArrayList array, int id)
	{
		bool result = false;
		if (array != null)
			for (int i = 0; i < array.Count; i++) {
				if (id == (int)array [i]) {
					result = true;
				}
			}
		return result;
	}


	//НАЖАТ ЛИ ОБЪЕКТ
	/// <summary>
	/// is object clicked
	/// </summary>
	public bool isTouchID (int id)
	{
		return containsID (touchIDs, id);
	}

	/// <summary>
	/// Кликнули по ID из массива
	/// </summary>
	public bool isTapID (int id)
	{
		if (releaseIDs != null) {
			foreach (IdData idData in releaseIDs) {
				// A release counts as a tap only within 0.5 s of its press time.
				if (idData.id==id && Time.time-idData.time<0.5f)
				{
				return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Кликнул ли по любой кнопке?  //были ли тапы в массиве
	/// </summary>
	public bool isTapID ()
	{
		// True whenever a release array exists, even one that does not match any given id.
		if (releaseIDs!=null)
			return true;
		return false;
	}

	/// <summary>
	/// Свайпнули по объекту? //был ли свайп в массиве
	/// </summary>
	public bool isSlideID (int id)
	{
		return containsID (slideIDs, id);
	}

	/// <summary>
	/// вектор того свайпа
	/// </summary>
	public Vector2 slideSize ()
	{
		return slide;
	}

	/// <summary>
	/// был ли в этом фрейме тач
	/// </summary>
	public bool isGlobalTouch ()
	{	
		return globalTouch;
	}

	/// <summary>
	/// FPS счёт
	/// </summary>
	public float getFPS ()
	{
		return fps;
	}
}
