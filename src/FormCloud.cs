/*
 * A popup message cloud with an optional action button, a cost label and a row of tool cells,
 * placed next to a world position. Set fills the text, cost and tools, and shows the button only
 * when there is an action. It also shrinks the frame by fixed bands when the button or tool list
 * is missing. Show then positions and opens the cloud. OnButton runs the action; OnClose runs the
 * cancel action and one-shot close listeners. Both then switch the form off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FormCloud : MenuUI
{
  /// <summary>
  /// Holds the last instance awoken with register set.
  /// </summary>
  public static FormCloud Instance;

  public Text textMessage;
  public GameObject button;
  public ButtonCost buttonCost;
  public AudioClip soundButton;
  public GameObject content;
  public GameObject toolsContainer;
  public Text toolsTitle;
  public GameObject core;
  public Vector2 pivot;
  public GameObject frame;
  public bool register;

  public UnityEvent OnCloseEvent;

  Action onButton;
  Action onCancel;
  
  ToolCell[] toolsCells;
  float frameHeight;
  float frameFullHeight = -1f;
  public float buttonDY = 60f;
  public float toolsDY = 130f;

  void Awake()
  {
    if (register)
    {
      Instance = this;
    }
    
    // Measures the frame before any resize shrinks it, and the first measured height is kept from
    // then on.
    FrameFullHeight();
  }

  public void Set(string message, string strButton, string strTools, Dictionary<ToolType, bool> tools, Money cost, Action onButton, Action onCancel)
  {
    this.onButton = onButton;
    this.onCancel = onCancel;

    if (button != null)
    {
      button.SetActive(onButton != null);
    }

    // The tools band is kept whenever tools is not null, even if the dictionary has no entries.
    ResizeFrame(onButton != null, tools != null);

    textMessage.text = message;
    buttonCost.Set(strButton, cost);
    toolsTitle.text = strTools;
    SetTools(tools);
  }

  public void Show(Vector3 posInWorld, string message, string strButton, string strTools, Dictionary<ToolType, bool> tools, Money cost, Action onButton, Action onCancel)
  {
    Set(message, strButton, strTools, tools, cost, onButton, onCancel);

    SwitchOn(posInWorld);
  }

  public virtual void Show(Vector3 posInWorld)
  {
    ResizeFrame(true, true);
    SwitchOn(posInWorld);
  }

  private void SetTools(Dictionary<ToolType, bool> tools)
  {
    if (toolsContainer != null)
    {
      int i = 0;
      bool hasTools = tools != null && tools.Keys.Count > 0;
      toolsContainer.SetActive(hasTools);

      if (toolsCells == null)
      {
        // Cells are found once, inactive ones included, and reused by every later call.
        toolsCells = toolsContainer.GetComponentsInChildren<ToolCell>(true);
      }

      if (hasTools)
      {
        // Keys fill cells in dictionary order, so the dictionary must not hold more keys than
        // there are cells.
        foreach (var tool in tools.Keys)
        {
          ToolCell cell = toolsCells[i];
          cell.Set(tool, tools[tool], null);
          cell.gameObject.SetActive(true);
          i++;
        }
      }
      
      // Leftover cells are reset to NONE and hidden so stale tools do not show.
      for (int j = i; j < toolsCells.Length; j++)
      {
        toolsCells[j].Set(ToolType.NONE, true, null);
        toolsCells[j].gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Returns null until SetTools has run with a toolsContainer.
  /// </summary>
  public ToolCell[] GetTools()
  {
    return toolsCells;
  }

  /// <summary>
  /// onCancel is not called on this path.
  /// </summary>
  public void OnButton()
  {
    if (onButton != null)
    {
      onButton();
    }
    playAudio(soundButton);
    SwitchOff();
  }

  public static Vector2 PosInCanvas(Vector3 posInWorld, RectTransform rectTrans)
  {
    Camera cam = Camera.main;
    Vector3 viewportPoint = cam.WorldToViewportPoint(posInWorld);
    Vector2 p2 = new Vector2(
      (viewportPoint.x * rectTrans.sizeDelta.x) - rectTrans.sizeDelta.x * 0.5f,
      (viewportPoint.y * rectTrans.sizeDelta.y) - rectTrans.sizeDelta.y * 0.5f);
    return p2;
  }

  private Vector2 PosInCanvas(Vector3 posInWorld)
  {
    RectTransform rectCanvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    return PosInCanvas(posInWorld, rectCanvas);
  }

  private void FlipFrame(float x)
  {
    if (frame != null)
    {
      Vector3 v3 = frame.transform.localScale;
      v3.x = x;
      frame.transform.localScale = v3;
    }
  }

  float FrameFullHeight()
  {
    RectTransform rect = frame.GetComponent<RectTransform>();
    if (frameFullHeight < 0)
    {
      frameFullHeight = rect.offsetMax.y - rect.offsetMin.y;
    }
    return frameFullHeight;
  }
  
  protected void ResizeFrame(bool hasButton, bool hasTools)
  {
    RectTransform rect = frame.GetComponent<RectTransform>();
    
    // With a full height of 400 and the default bands, this gives 340 with no button, 270 with no
    // tools and 210 with neither.
    frameHeight = FrameFullHeight() - (!hasButton ? buttonDY: 0) - (!hasTools ? toolsDY: 0);
    Vector2 v = new Vector2(
      rect.offsetMax.x,
      frameHeight
    );
    
    // Only the top offset changes; the right offset is kept.
    rect.offsetMax = v;
    
    Debug.Log("frameHeight=" + frameHeight + " frameFullHeight=" + FrameFullHeight());
  }

  public void SwitchOn(Vector3 posInWorld)
  {
    if (content != null)
    {
      Vector2 p2 = PosInCanvas(posInWorld);
      // Without core, the serialized pivot field is used.
      Vector2 pivot = (core != null) ? core.GetComponent<RectTransform>().anchoredPosition : this.pivot; // bottom-left corner of the menu frame

      if (p2.x > 0)
      {
        pivot.x *= -1;
        FlipFrame(-1);
      }
      else
      {
        FlipFrame(1);
      }
      
      Vector2 posV = p2 - pivot;

      // 1.66 fix
      RectTransform rtRoot = GetComponentInParent<Canvas>().GetComponent<RectTransform>(); // world canvas
      RectTransform rtF = frame.GetComponent<RectTransform>();

      Debug.Log("frame sizeDelta=" + rtF.rect.height);
      // Caps y at half the canvas height minus the frame height minus 20. For example, a canvas
      // height of 1080 and a frame height of 300 allow y up to 220.
      posV.y = Mathf.Min(posV.y, rtRoot.sizeDelta.y / 2 - rtF.rect.height - 20);
      // end 1.66 fix

      content.GetComponent<RectTransform>().anchoredPosition = posV;
    }
    
    SwitchOn();
  }

  public override void OnClose()
  {
    Debug.Log(name + " OnClose");
    if (onCancel != null)
    {
      onCancel();
    }
    OnCloseEvent.Invoke();
    // Listeners are cleared after firing, so each one lasts for a single close.
    OnCloseEvent.RemoveAllListeners();
    SwitchOff();
  }
}
