/*
 * Shows one collection: the glow appears and the button reads take only when the account holds the
 * collection and it is not lost. The bag action opens the bag's collections view and passes on
 * this menu's close action.
 */
using UnityEngine;

public class MenuCollection : MenuUI
{
	public MenuBagCollectionItem item;

	public GameObject glow;
	public GameObject buttonTake;

	public void Show(RecordCollection collection, System.Action onComplete)
	{
		RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);

		Set(OnBag, onComplete);

		item.Set(collection);

		if (glow != null)
		{
			glow.SetActive(state != null && !state.lost);
		}

		if (buttonTake != null)
		{
			buttonTake.GetComponentInChildren<UnityEngine.UI.Text>(true).text = (state != null && !state.lost) ? "TXT_TAKE" : "TXT_OK";
		}

		SwitchOn();
	}

	void OnBag()
	{
		MenuBag menu = GetMenu("MENU-BAG", null).GetComponent<MenuBag>();
		menu.ShowCollections(onCloseAction);
	}

	public void OnTake()
	{
		item.OnTake(OnClose);
	}
}
