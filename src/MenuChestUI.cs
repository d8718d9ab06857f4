/*
 * Holds references to the three chest item views; Start is empty, so each item sets itself up.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChestUI : MenuUI {

    public MenuChestUI_Item chestCooper;
    public MenuChestUI_Item chestSilver;
    public MenuChestUI_Item chestGolden;

	private void Start () {
	
	}
	
    
}
