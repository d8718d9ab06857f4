/*
 * Runs a tutorial pointer that guides the player to pick a person weapon, place it, then activate
 * it. Awake calls delete unless the account still needs the tutorial and holds at least one weapon
 * of personType; otherwise it hides the hint texts, saves the current alpha and sets alpha to
 * zero. Update drives two flags: the weapon step retries until the cell is found and subscribes to
 * its tap, the tap leads to placement, placement raises focusOnUse, and the use step waits for the
 * board piece and calls delete on its activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorPersonUse : ObjBase
{
    public Match3Item.Type personType = Match3Item.Type.BARASH;

    public GameObject haze;
    public GameObject textSelect;
    public GameObject textPlace;
    public GameObject textUse;

    ControlWeaponUI controlWeapon;
    ControlWeaponUI_Cell item;

    /// <summary>
    /// Holds the alpha read in Awake so FocusOnWeapon can restore it when the pointer first
    /// appears.
    /// </summary>
    private float alpha = 1f;

    private bool focusOnWeapon = true;
    private bool focusOnUse = false;

    public GameObject targetCell;
    void Awake()
    {
        if (!(ACCOUNT.PersonTutorRequired() && ACCOUNT.GetWeapon(personType) >= 1))
        {
            delete();
        }
        else
        {
            if (textSelect != null) textSelect.SetActive(false);
            if (textPlace != null) textPlace.SetActive(false);
            if (textUse != null) textUse.SetActive(false);
            alpha = GetAlpha();
            SetAlpha(0f);
        }
    }

    private ControlWeaponUI GetControlWeapon()
    {
        if (controlWeapon == null)
        {
            // The lookup stays cached once found; while it is null, each call searches the root's
            // children again.
            controlWeapon = transform.root.GetComponentInChildren<ControlWeaponUI >();
        }
        return controlWeapon;
    }

    private ControlWeaponUI_Cell GetControlWeaponItem()
    {
        if (GetControlWeapon() != null)
        {
            // The cell is re-read on every call; without a ControlWeaponUI, the last cached cell
            // is returned, which is null at first.
            item = controlWeapon.GetCell(personType);
        }
        return item;
    }

    private void FocusOnWeapon()
    {
        ControlWeaponUI_Cell cell = GetControlWeaponItem();
        if (cell != null)
        {   
            cell.OnItemTap += onPersonTap;
            SetAlpha(alpha);
            // The cell's transform position is treated as a screen point and converted to world
            // space.
            Vector3 place = Camera.main.ScreenToWorldPoint((Vector2)cell.transform.position);
            FocusOn(place);
            if (textSelect != null) textSelect.SetActive(true);
            // Cleared only after a cell is found, so Update retries every frame until the weapon
            // UI exists.
            focusOnWeapon = false;
        }
    }

    private void FocusOnCell()
    {
        if (targetCell != null)
        {
            FocusOn(targetCell.transform.position);
            if (textSelect != null) textSelect.SetActive(false);
            if (textPlace != null) textPlace.SetActive(true);
            
        }
    }

    private void FocusOn(Vector2 place)
    {
        // Only x and y are taken from the target, so the pointer keeps its own depth.
        Vector3 pos = transform.position;
        pos = new Vector3(place.x, place.y, pos.z);
        transform.position = pos;
    }

    void onPersonTap(Match3Item.Type type)
    {
        ACCOUNT.PersonTutorUsed();
        ControlWeaponUI_Cell cell = GetControlWeaponItem();
        if (cell != null)
        {
            // Unsubscribing makes the tap step run once, and the placement handler takes over.
            cell.OnItemTap -= onPersonTap;
            cell.OnItemPlaced += onPersonPlaced;
        }
        FocusOnCell();
        focusOnWeapon = false;
        
    }

    

    void onPersonPlaced(Match3Item.Type type)
    {
        ControlWeaponUI_Cell cell = GetControlWeaponItem();
        if (cell != null)
        {
            cell.OnItemPlaced -= onPersonPlaced;
            if (textPlace != null) textPlace.SetActive(false); 
            focusOnUse = true;
        }
        else
        {
            // If the cell is gone when placement fires, the tutorial ends.
            delete();
        }
    }

    private void FocusOnUse()
    {   
        ObjectMatch3Item person = GetPerson(personType);
        if (person != null)
        {
            // Cleared only once the piece is on the board; until then Update keeps searching.
            focusOnUse = false;
            if (textUse != null) textUse.SetActive(true);
            person.OnItemActivated += onPersonUsed;
            FocusOn(person.transform.position);
        }
    }

    void onPersonUsed(ObjectMatch3Item person)
    {
        person.OnItemActivated -= onPersonUsed;
        delete();
    }

    private ObjectMatch3Item GetPerson(Match3Item.Type type)
    {
        if (Game.GetCurrGame() != null)
        {
            GameMatch3 gameMatch = Game.GetCurrGame().GetComponent<GameMatch3>();
            if (gameMatch != null)
            {
                List<Match3Item> list = gameMatch.GetPersons();
                if (list != null)
                {
                    foreach (Match3Item match3Item in list)
                    {
                        if (match3Item != null && match3Item.item != null)
                        {
                            ObjectMatch3Item person = match3Item.item.GetComponent<ObjectMatch3Item>();
                            if (person.type == type)
                            {
                                // Returns the first piece of the given type.
                                return person;
                            }
                        }

                    }
                }
            }
            else
            {
                Debug.Log("No GameMatch3 found!");
            }
        }
        else
        {
            Debug.Log("No CurrGame found!");
        }
        return null;
    }
	// Update is called once per frame
	void Update ()
	{
        if (focusOnWeapon) FocusOnWeapon();
        if (focusOnUse) FocusOnUse();
	}
}
