// работает только если на игровом объекте есть TouchObject

using UnityEngine;

/// <summary>
/// Эмулирует нажатие кнопки телефона на объекте(НЕ МЫШЬЮ)
/// </summary> 
[RequireComponent (typeof(TouchObject))]
public class TouchObjectSimulator : MonoBehaviour
{
    /// <summary>
    /// название клавиши. элемент типа KeyCode
    /// </summary>
	public KeyCode keyCode;

    /// <summary>
    /// тип клика - тап/касание
    /// </summary>
	public TouchType touchType;

    /// <summary>
    /// тип клика - тап/касание
    /// </summary>
	public enum TouchType
	{
		/// <summary>
		/// TOUCH fires OnTouchEvent; any other value fires OnTapEvent.
		/// </summary>
		TAP,TOUCH
	}

    /// <summary>
    /// проверка для каждой кнопки на телефоне
    /// </summary>
    private void checkAndroidButtons()
    {
        // Fires once per key press, not while the key is held; RequireComponent guarantees
        // GetComponent finds a TouchObject.
        if (Input.GetKeyDown(keyCode))
        {
            TouchObject touchObject = GetComponent<TouchObject>();

            if (touchType == TouchType.TOUCH)
            {
                touchObject.OnTouchEvent.Invoke();
            }
            else
            {
                touchObject.OnTapEvent.Invoke();
            }
        }
    }

	// ------------------------------------------------------------------------------

	private void Update ()
	{
        checkAndroidButtons();
		
	}
}
