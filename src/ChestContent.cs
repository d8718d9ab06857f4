/*
 * Fills a chest reward view from a RecordChest. INGAME and SPECIAL children are shown and labelled
 * only for positive amounts, and a set person type replaces the placeholder under WEAPON with a
 * copy of that item's prototype. Children are only switched on here, so their starting state in
 * the hierarchy decides what shows for zero amounts.
 */
using UnityEngine;

public class ChestContent : ObjBase
{
    public void Init(RecordChest recordChest)
    {
        if (recordChest.money != null)
        {
            if (recordChest.money.ingame > 0)
            {
                GameObject ingame = this.findWithNameDeep("INGAME");
                ingame.SetActive(true);
                ObjectText ingameText = findWithNameDeep(ingame, "txt").GetComponent<ObjectText>();
                ingameText.setTextAll(recordChest.money.ingame.ToString());
                ingameText.redraw();
            }
            if (recordChest.money.special > 0)
            {
                GameObject special = this.findWithNameDeep("SPECIAL");
                special.SetActive(true);
                ObjectText specialText = findWithNameDeep(special, "txt").GetComponent<ObjectText>();
                specialText.setTextAll(recordChest.money.special.ToString());
                specialText.redraw();
            }
        }

        if (recordChest.personType != Match3Item.Type.NONE)
        {
            GameObject weapon = findWithNameDeep(gameObject, "WEAPON");
            weapon.SetActive(true);
            // The first child of WEAPON fixes the pose, parent and scale of the new person and is
            // then deleted.
            GameObject placeholder = weapon.transform.GetChild(0).gameObject;
            GameObject proto = ObjectMatch3Item.GetItemProto(recordChest.personType);
            GameObject person = Instantiate(proto, placeholder.transform.position, placeholder.transform.rotation) as GameObject;
            person.transform.parent = placeholder.transform.parent;
            person.SetActive(true);
            Vector3 scale = placeholder.transform.localScale;
            // Keeps the placeholder's X and Y scale but flattens Z to 0.1.
            scale.z = 0.1f;
            person.transform.localScale = scale;
            Collider personCollider = person.GetComponent<Collider>();
            if (personCollider != null)
                personCollider.enabled = false;
            Delete(placeholder);
        }
    }
}
