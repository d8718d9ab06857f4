/*
 * A cloud form whose position-only Show shrinks the frame for no button and no tools.
 */
using UnityEngine;

public class FormNoEnergy : FormCloud
{
  void Awake()
  {
  }
  
  public override void Show(Vector3 posInWorld)
  {
    ResizeFrame(false, false);
    SwitchOn(posInWorld);
  }
}
