/*
 * Plain public fields grouping a menu name, Menu, parent Transform and dv.
 */
using UnityEngine;

public class MenuRequest
{
    public string menu_name;
    public Menu menu;
    public Transform parent;
    public Vector3 dv;

	public MenuRequest ()
	{

	}

}
