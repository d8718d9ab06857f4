/*
 * Looks up a tool's record, loads its picture and localized name and description by type, then
 * switches the menu on, even when no record exists.
 */
using UnityEngine;

public class MenuToolAboutUI : MenuUI {
	public UnityEngine.UI.Image pic;
	public UnityEngine.UI.Text title;
	public UnityEngine.UI.Text about;

	public void Show(ToolType toolType) {
		RecordTool rt = RecordTool.GetTool(toolType);
		if(rt != null) {
			pic.sprite = Resources.Load < Sprite>("tools/pic-" + rt.skin);
			title.text = RecordLocalization.getStringLoc(rt.type.ToString() + "-name").getString();
			about.text = RecordLocalization.getStringLoc(rt.type.ToString() + "-about").getString();
		}

		SwitchOn();
	}
}
