/*
 * Fixed table that pairs each listed ToolType with its skin name; the table is built once and
 * searched by type.
 */
using System.Collections.Generic;

public class RecordTool
{
	public ToolType type;
	public string skin;

	/// <summary>
	/// Filled by the static constructor, which runs before the class is first used, so the table is
	/// present before GetTool first runs.
	/// </summary>
	public static List<RecordTool> tools;

    static RecordTool()
    {
		List<RecordTool> list = new List<RecordTool>();

		// Fifteen entries; a ToolType missing here has no skin, and GetTool returns null for it.
		list.Add(new RecordTool() { type = ToolType.UNLOCKER, skin = "tool-unlocker"});
		list.Add(new RecordTool() { type = ToolType.MOUNTING, skin = "tool-mounting"});
		list.Add(new RecordTool() { type = ToolType.KEY_GATES, skin = "tool-key-gates"});
		list.Add(new RecordTool() { type = ToolType.PAPER_MAP, skin = "tool-paper-map"});
		list.Add(new RecordTool() { type = ToolType.TOY_RABBIT, skin = "tool-toy-rabbit"});
		list.Add(new RecordTool() { type = ToolType.BATTERY, skin = "tool-battery"});
		list.Add(new RecordTool() { type = ToolType.KEY_GENERATOR, skin = "tool-key-generator"});
		list.Add(new RecordTool() { type = ToolType.KEYTOOL, skin = "tool-keytool"});
		list.Add(new RecordTool() { type = ToolType.POWERBLOCK, skin = "tool-powerblock"});
		list.Add(new RecordTool() { type = ToolType.CROSS_CLYRIC, skin = "tool-cross-clyric"});
		list.Add(new RecordTool() { type = ToolType.CANDLE, skin = "tool-candle"});
		list.Add(new RecordTool() { type = ToolType.PAPER_NOTE1, skin = "tool-paper-note1"});
		list.Add(new RecordTool() { type = ToolType.PAPER_NOTE2, skin = "tool-paper-note2"});
		list.Add(new RecordTool() { type = ToolType.CUP_WATER, skin = "tool-cup"});
		list.Add(new RecordTool() { type = ToolType.CARD_ACCESS, skin = "tool-card"});

		tools = list;
	}

	public static RecordTool GetTool(ToolType type)
    {
		// Linear search that returns the first entry of the given type.
		foreach (RecordTool tool in tools)
        {
			if (tool.type == type)
				return tool;
        }

		return null;
    }
}
