// Story tools of the locations; the names build text keys and are saved with the account.
public enum ToolType
{
	NONE = 0,
	UNLOCKER,
	MOUNTING,
	KEYTOOL,
	BATTERY,
	CANDLE,
	CARD_ACCESS,
	CROSS_CLYRIC,
	CUP_WATER,
	KEY_GATES,
	KEY_GENERATOR,
	PAPER_MAP,
	PAPER_NOTE1,
	PAPER_NOTE2,
	POWERBLOCK,
	TOY_RABBIT
}
