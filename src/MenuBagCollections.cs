/*
 * Builds the list of collection entries: Awake clones itemProto once for each record in
 * COLLECTIONS.GetList and calls Set on each clone. UpdateRange then sets the grid's height to fit
 * that count. While enabled, the list listens to CollectionsManager.OnCheck and sizes itself again
 * after each check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuBagCollections : MonoBehaviour {

    public MenuBagCollectionItem itemProto;

    private List<MenuBagCollectionItem> items;
    /// <summary>
    /// Stays -1 until Awake counts the created entries.
    /// </summary>
    private int itemsCount = -1;

    // Use this for initialization
    void Awake() {

        Debug.Log(ACCOUNT.GetGlobalScore());

        if (items == null) {
            items = new List<MenuBagCollectionItem>();
        }

        itemProto.gameObject.SetActive(false);

        List<RecordCollection> collectionsList = COLLECTIONS.GetList();
        itemsCount = 0;
        for (int i=0; i<collectionsList.Count; i++) {

            MenuBagCollectionItem item = Instantiate(itemProto);
            item.gameObject.SetActive(true);
            item.transform.SetParent(itemProto.transform.parent);
            item.transform.localScale = Vector3.one;

            item.Set(collectionsList[i]);

            items.Add(item);

            itemsCount++;
        }

        UpdateRange();
        
    }

    void UpdateRange() {
        if (items != null) {

            GridLayoutGroup grid = GetComponentInChildren<GridLayoutGroup>();

            // Height is itemsCount times (cell height + vertical spacing); 10 entries with 100 +
            // 10 gives 1100.
            float offset = grid.cellSize.y + grid.spacing.y;
            RectTransform trans = grid.GetComponent<RectTransform>();
            trans.sizeDelta = new Vector2(trans.sizeDelta.x, itemsCount * offset);
        }
    }

    void OnEnable() {
        Check();
        // Paired with the unsubscribe in OnDisable, so a disabled list receives no checks.
        CollectionsManager.OnCheck += Check;
    }

    void OnDisable() {
        CollectionsManager.OnCheck -= Check;
    }

    private void Check() {

        UpdateRange();
    }

}
