using System.Collections.Generic;

/// <summary>
/// Fixed table mapping each tool type to its sprite skin, filled once by the static constructor.
/// </summary>
public class RecordTool
{
	public ToolType type;
	public string skin;

	public static List<RecordTool> tools;

    static RecordTool()
    {
		List<RecordTool> fs = new List<RecordTool>();

		fs.Add(new RecordTool() { type = ToolType.UNLOCKER, skin = "tool-unlocker"});
		fs.Add(new RecordTool() { type = ToolType.MOUNTING, skin = "tool-mounting"});
		fs.Add(new RecordTool() { type = ToolType.KEY_GATES, skin = "tool-key-gates"});
		fs.Add(new RecordTool() { type = ToolType.PAPER_MAP, skin = "tool-paper-map"});
		fs.Add(new RecordTool() { type = ToolType.TOY_RABBIT, skin = "tool-toy-rabbit"});
		fs.Add(new RecordTool() { type = ToolType.BATTERY, skin = "tool-battery"});
		fs.Add(new RecordTool() { type = ToolType.KEY_GENERATOR, skin = "tool-key-generator"});
		fs.Add(new RecordTool() { type = ToolType.KEYTOOL, skin = "tool-keytool"});
		fs.Add(new RecordTool() { type = ToolType.POWERBLOCK, skin = "tool-powerblock"});
		fs.Add(new RecordTool() { type = ToolType.CROSS_CLYRIC, skin = "tool-cross-clyric"});
		fs.Add(new RecordTool() { type = ToolType.CANDLE, skin = "tool-candle"});
		fs.Add(new RecordTool() { type = ToolType.PAPER_NOTE1, skin = "tool-paper-note1"});
		fs.Add(new RecordTool() { type = ToolType.PAPER_NOTE2, skin = "tool-paper-note2"});
		fs.Add(new RecordTool() { type = ToolType.CUP_WATER, skin = "tool-cup"});
		fs.Add(new RecordTool() { type = ToolType.CARD_ACCESS, skin = "tool-card"});

		tools = fs;
	}

	/// <summary>
	/// Linear search; a type missing from the table returns null, so every new ToolType needs an
	/// entry here.
	/// </summary>
	public static RecordTool GetTool(ToolType type)
    {
		foreach (RecordTool tool in tools)
        {
			if (tool.type == type)
				return tool;
        }

		return null;
    }
}
