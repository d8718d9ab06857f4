/*
 * Store menu that binds each item slot to a fixed product id by its index. Slots past the third
 * get no id and are hidden.
 */
using UnityEngine;

public class MenuIAPUI : MenuUI
{
	public MenuIAPUI_Item[] items;

	protected override void Init()
	{
		for (int a = 0; a < items.Length; a++)
		{
			if (items[a] != null)
			{
				string product_id = null;

				// The slot index picks the product; any index past 2 leaves product_id null.
				switch (a)
				{
				case 0:
					product_id = "ru.daldaza.rooms2.1";
					break;

				case 1:
					product_id = "ru.daldaza.rooms2.3";
					break;

				case 2:
					product_id = "ru.daldaza.rooms2.5";
					break;
				}

				if (product_id != null)
				{
					items[a].Set(product_id, OnIAPComplete);
				}

				items[a].gameObject.SetActive(product_id != null);
			}
		}
	}

	void OnIAPComplete(bool success)
	{
		Debug.Log("OnIAPComplete: success = " + success);

		// Only a successful purchase closes the store.
		if (success)
		{
			SwitchOff();
		}
	}
}
