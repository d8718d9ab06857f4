/*
 * Renders one collection entry: its title, status texts, lock notice, countdown, reward cells and
 * required cells, all read from the RecordCollection given to Set and the account state from
 * ACCOUNT.GetCollectionState. Set must run first, because it stores the collection and builds both
 * cell lists; Redraw, which runs on enable and when the countdown ends, only refreshes the texts
 * and the existing cells. OnTake marks the collection complete and received, grants the rewards
 * unless it is lost, and saves the account. It then flies reward icons to a bank object, and
 * CollectionsManager.Check and Redraw run when the last icon lands, or at once if nothing flies.
 * Sibling order is also adjusted so that unavailable or received entries sink to the bottom and
 * running timed ones rise to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MenuBagCollectionItem : MonoBehaviour {

    public Text title;
    public Text text_locked;
    public TimerDisplay timerDisplay;
    public ToolCell requiredCellProto;
    public ToolCell rewardCellProto;
    public GridLayoutGroup rewardContainer;
    public GameObject buttonTake;
    public Text textCollection;
    public Text textReward;
    public Color titleColor = Color.white;
    public Color titleColorComplete = Color.black;

    public GameObject bmarkTools;
    public GameObject bmarkItems;

    private RecordCollection collection;
    private List<ToolCell> cellsRewards;
    private List<ToolCell> cellsRequired;
    private System.Action onTakeComplete;
    /// <summary>
    /// Grid cell size captured on the first SetRewards call, so later calls divide this saved size
    /// rather than one already shrunk.
    /// </summary>
    private Vector2 rewardCellSize;

    /// <summary>
    /// The collection is stored before the helpers run because each of them reads it; this path
    /// rebuilds cells, while Redraw reuses them.
    /// </summary>
    public void Set(RecordCollection collection) {
        this.collection = collection;
        title.text = RecordLocalization.getStringLoc(collection.title_key).getString();

        SetTexts();
        SetButton();
        SetLocked();
        SetTimer();
        SetRewards();
        SetRequired();
        SetSibling();
    }

    public RecordCollection GetCollection() {
        return collection;
    }

    /// <summary>
    /// Before Set the collection is still null (the list enables the clone before calling Set), so
    /// the refresh is skipped then.
    /// </summary>
    void OnEnable() {
        if (collection != null) {
            Redraw();
        }
    }

    /// <summary>
    /// Also handed to the timer as its completion callback, so the entry refreshes itself when the
    /// countdown reaches zero.
    /// </summary>
    public void Redraw() {
        SetTexts();
        SetButton();
        SetLocked();
        SetTimer();
        UpdateRewards();
        UpdateRequired();
        SetSibling();
    }

    /// <summary>
    /// Unavailable or already received entries move to the end; timed entries still running (not
    /// complete, not lost) move to the front; all others keep their place.
    /// </summary>
    private void SetSibling() {

        RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);

        if (!collection.IsAvailable() || (state != null && state.received))
        {
            GetComponent<RectTransform>().SetAsLastSibling();
        }
        else
        if (collection.duration > 0 && !collection.IsComplete() && !collection.IsLost())
        {
            GetComponent<RectTransform>().SetAsFirstSibling();
        }
        // else nothing
    }

    private void SetButton() {
        if (buttonTake != null) {
            RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);
            // A missing state counts as not received, so a complete, not lost collection with no
            // state yet still shows the button.
            bool active = (collection.IsComplete() && !collection.IsLost()) && (state == null || (state != null && !state.received));
            buttonTake.SetActive(active);

            // The key string itself is written to the label here, with no localization lookup; it
            // is "TXT_TAKE" only when a state exists and is not lost.
            string txt = (state != null && !state.lost) ? "TXT_TAKE" : "TXT_OK";
            buttonTake.GetComponentInChildren<Text>(true).text = txt;
        }
    }

    private void SetTexts() {
        RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);

        // With no state yet, complete, received and lost are all treated as false.
        bool complete = state != null && state.complete;
        bool received = state != null && state.received;
        bool lost = state != null && state.lost;

        if (textCollection != null) {

            string str_key = complete ? "txt_set_complete" : "txt_set_items";
            textCollection.text = RecordLocalization.getStringLoc(str_key).getString();
        }

        if (textReward != null) {

            // Lost takes priority over received, so a lost collection never shows the received
            // text.
            string str_key = lost ? "txt_set_lost" : (received? "txt_set_received" : "txt_set_rewards");
            textReward.text = RecordLocalization.getStringLoc(str_key).getString();
        }

        if (title != null) {
            Color color = (state != null && state.received) ? titleColorComplete : titleColor;
            title.color = color;
        }
    }

    private void SetLocked() {
        if (text_locked != null) {

            // Both lock checks can apply; when a level and a location are both required, the
            // location text overwrites the level text.
            if (!collection.IsAvailable()) {
                // lock by level

                if (collection.RequiredLevel > 0) {

                    string lock_loc = RecordLocalization.getStringLoc("txt_set_lock_level").getString();
                    // The "#" placeholder gets RequiredLevel + 1, so a RequiredLevel of 4 is shown
                    // as 5.
                    lock_loc = lock_loc.Replace("#", (collection.RequiredLevel+1).ToString());
                    text_locked.text = lock_loc;
                }

                // lock by location

                if (collection.required_location_id != null) {
                    RecordLocation loc = LOCATIONS.GetRecordLocation(collection.required_location_id);

                    string lock_loc = RecordLocalization.getStringLoc("txt_set_lock_loc").getString();
                    lock_loc = lock_loc.Replace("#", loc.text_title.getString());
                    text_locked.text = lock_loc;
                }

                text_locked.gameObject.SetActive(true);
            }
            else {
                text_locked.gameObject.SetActive(false);
            }
        }

        // display alpha

        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (cg != null) {
            // Unavailable entries are drawn at half opacity.
            cg.alpha = collection.IsAvailable() ? 1.0f : 0.5f;
        }
    }

    private void SetTimer() {
        if (timerDisplay != null) {
            RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);
            if (state != null && state.complete) {
                timerDisplay.gameObject.SetActive(false);
            }
            else {
                if (collection.IsAvailable() && collection.duration > 0) {
                    // start_date is a UTC file time; with no state the start is taken as now, so
                    // the full duration is shown. Example: duration 7200 s, started 3000 s ago,
                    // gives 4200 s left.
                    DateTime start = (state != null) ? DateTime.FromFileTimeUtc(state.start_date) : DateTime.UtcNow;
                    DateTime end = start.AddSeconds(collection.duration);
                    float secsRemain = (float)(end - DateTime.UtcNow).TotalSeconds;
                    // Anything at or below one second hides the timer instead of starting it.
                    if (secsRemain > 1) {
                        timerDisplay.gameObject.SetActive(true);
                        timerDisplay.secsAlarm = 3600;
                        // Redraw runs when the countdown finishes, which re-enters SetTimer and
                        // hides the expired timer.
                        timerDisplay.StartTimer(secsRemain, Redraw);
                    }
                    else {
                        timerDisplay.gameObject.SetActive(false);
                    }
                }
                else {
                    timerDisplay.gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetRewardCell(ToolCell cell, RecordCollection collection) {

        RecordCollectionState state = ACCOUNT.GetCollectionState(collection.id);

        // The count label matters only when the collection gives more than one of this cell's item
        // type.
        bool multiCell = collection.GetRewardCount(cell.GetItemType()) > 1;
        bool lost = collection.IsLost() || (state != null && state.lost);
        // Received is forced false when lost, so the check mark and the cross never show together.
        bool received = !lost && (state != null && state.received);

        // sign

        if (cell.signGalka !=  null)
        {
            cell.signGalka.SetActive(received);
        }

        if (cell.signCross != null) {
            cell.signCross.SetActive(lost);
        }

        // text count

        if (cell.textCount != null)
        {
            // The count is hidden again once the rewards have been received.
            cell.textCount.gameObject.SetActive(multiCell && (state == null || !state.received));
        }

    }

    private void SetRewards() {
        // Cells from an earlier Set are destroyed so that repeated calls do not pile up
        // duplicates.
        if (cellsRewards != null) {
            foreach (ToolCell cell in cellsRewards) {
                Destroy(cell.gameObject);
            }
            cellsRewards.Clear();
        }

        cellsRewards = new List<ToolCell>();

        // The prototype stays hidden and serves only as a template; each clone is activated on its
        // own.
        rewardCellProto.gameObject.SetActive(false);

        // evaluate max cell size

        int count_cells = 0; // count cells
        if (collection.reward_items != null) {
            count_cells += collection.reward_items.Count;
        }
        if (collection.reward_tools != null) {
            count_cells += collection.reward_tools.Count;
        }

        // Cells are scaled to fit a square grid: 5 rewards gives sqrt 2.24, ceiling 3, so each
        // side is a third of the saved size; 0 rewards clamps to 1, so no division by zero.
        float count_root = Mathf.Max(1, Mathf.Ceil(Mathf.Sqrt(count_cells))); // at square proportion 
        if (rewardCellSize == Vector2.zero) {
            rewardCellSize = rewardContainer.cellSize;
        }
        rewardContainer.cellSize = rewardCellSize / count_root;

        if (collection.reward_items != null) {

            // items
            foreach (Match3Item.Type type in collection.reward_items.Keys) {
                ToolCell cell = Instantiate<ToolCell>(rewardCellProto);
                // Clones share the prototype's parent so the grid lays them out; the scale is
                // reset because SetParent keeps world scale by default.
                cell.transform.SetParent(rewardCellProto.transform.parent);
                cell.transform.localScale = Vector3.one;

                cell.gameObject.SetActive(true);

                // Item rewards carry their count from reward_items.
                cell.Set(type, null as Action<Match3Item.Type>, collection.reward_items[type]);

                SetRewardCell(cell, collection);

                cellsRewards.Add(cell);
            }
        }

        if (collection.reward_tools != null) {

            // tools
            foreach (ToolType toolType in collection.reward_tools) {
                ToolCell cell = Instantiate<ToolCell>(rewardCellProto);
                cell.transform.SetParent(rewardCellProto.transform.parent);
                cell.transform.localScale = Vector3.one;

                cell.gameObject.SetActive(true);

                // Tool rewards pass true in the same flag that SetRequired fills from player
                // ownership.
                cell.Set(toolType, true, null as Action<ToolType>);

                SetRewardCell(cell, collection);

                cellsRewards.Add(cell);
            }
        }

    }

    /// <summary>
    /// Only the marks and count labels are refreshed; changes to the reward lists need Set to
    /// rebuild the cells.
    /// </summary>
    private void UpdateRewards() {

        if (cellsRewards != null) {
            foreach (ToolCell cell in cellsRewards) {
                SetRewardCell(cell, collection);
            }
        }
    }

    private void SetRequired() {

        if (cellsRequired != null) {
            foreach (ToolCell cell in cellsRequired) {
                Destroy(cell.gameObject);
            }
            cellsRequired.Clear();
        }

        // Without a prototype, no required cells are built; if Set never built them, cellsRequired
        // stays null and UpdateRequired does nothing.
        if (requiredCellProto == null) return;

        cellsRequired = new List<ToolCell>();

        List<ToolType> playerTools = ACCOUNT.GetTools();

        requiredCellProto.gameObject.SetActive(false);

        if (collection.required_tools != null) {

            // tools
            foreach (ToolType toolType in collection.required_tools) {
                ToolCell cell = Instantiate<ToolCell>(requiredCellProto);
                cell.transform.SetParent(requiredCellProto.transform.parent);
                cell.transform.localScale = Vector3.one;
                cell.gameObject.SetActive(true);

                // A null tool list from the account counts as owning nothing.
                bool has = playerTools != null && playerTools.Contains(toolType);

                cell.Set(toolType, has, null as Action<ToolType>);

                cellsRequired.Add(cell);
            }
        }

        if (collection.required_items != null) {

            // items
            foreach (Match3Item.Type type in collection.required_items.Keys) {
                ToolCell cell = Instantiate<ToolCell>(requiredCellProto);
                cell.transform.SetParent(requiredCellProto.transform.parent);
                cell.transform.localScale = Vector3.one;
                cell.gameObject.SetActive(true);

                int required_count = collection.required_items[type];
                // Item cells get -1 and the required count; UpdateRequired passes the same values
                // when it refreshes them.
                cell.Set(type, null as Action<Match3Item.Type>, -1, required_count);

                cellsRequired.Add(cell);
            }
        }
    }

    /// <summary>
    /// A tool match is tried only for a tool other than NONE, and an item match only for a type
    /// other than NONE; the first matching cell wins, and null is returned when none matches.
    /// </summary>
    private ToolCell GetCell(List<ToolCell> cells, ToolType toolType, Match3Item.Type type) {

        if (cells != null && cells.Count > 0) {
            foreach (ToolCell cell in cells) {

                if (toolType != ToolType.NONE && cell.GetTool() == toolType) {
                    return cell;
                }
                if (type != Match3Item.Type.NONE && cell.GetItemType() == type) {
                    return cell;
                }

            }
        }

        return null;
    }

    private void UpdateRequired() {

        // Nothing to refresh if SetRequired never built the list.
        if (cellsRequired == null) return;

        List<ToolType> playerTools = ACCOUNT.GetTools();

        if (collection.required_tools != null) {

            // tools
            foreach (ToolType toolType in collection.required_tools) {

                ToolCell cell = GetCell(cellsRequired, toolType, Match3Item.Type.NONE);

                // Ownership is read again on every redraw, so a tool gained since Set updates its
                // cell.
                bool has = playerTools != null && playerTools.Contains(toolType);

                cell.Set(toolType, has, null as Action<ToolType>);
            }
        }

        if (collection.required_items != null) {

            // items
            foreach (Match3Item.Type type in collection.required_items.Keys) {

                ToolCell cell = GetCell(cellsRequired, ToolType.NONE, type);
                if (cell != null) {

                    int required_count = collection.required_items[type];

                    cell.Set(type, null as Action<Match3Item.Type>, -1, required_count);
                }

            }
        }
    }

    public void OnTake() {
        OnTake(null);
    }

    /// <summary>
    /// The caller's callback is stored and also invoked directly near the end, right after the
    /// animations are started.
    /// </summary>
    public void OnTake(System.Action onTakeComplete) {

        this.onTakeComplete = onTakeComplete;

        if (buttonTake != null) {
            buttonTake.SetActive(false);
        }

        // StartCollection returns the state that is filled in below.
        RecordCollectionState state = ACCOUNT.StartCollection(collection);

        // Lost must be worked out before complete is overwritten on the next line; a collection
        // that was already complete is never marked lost.
        state.lost = !state.complete && collection.IsLost(); // lost

        state.complete = true;
        state.received = true;

        // remove from global list
        CollectionsManager.RemoveFromList(collection);

        // Item rewards add their full count through AddWeapon; each tool is added once.
        if (!state.lost) {
            // rewards
            if (collection.reward_items != null) {
                foreach (Match3Item.Type type in collection.reward_items.Keys) {
                    ACCOUNT.AddWeapon(type, collection.reward_items[type]);
                }
            }

            if (collection.reward_tools != null) {
                foreach (ToolType toolType in collection.reward_tools) {
                    ACCOUNT.AddTool(toolType);
                }
            }
            FLURRY.sendEvent("Collection_Complete", collection.id);
        }

        // The state is written back and saved before any animation starts.
        ACCOUNT.SetCollection(state);
        ACCOUNT.Save();

        // visual 
        Debug.Log("MenuBagCollectionItem.OnTake: " + ((cellsRewards != null) ? cellsRewards.Count.ToString() : "NULL"));

        // The animation branch checks collection.IsLost() rather than state.lost; the else branch
        // runs OnTakeComplete at once.
        if (cellsRewards != null && !collection.IsLost()) {
            foreach (ToolCell cell in cellsRewards) {

                Image icon = cell.icon;

                GameObject copy_icon = Instantiate(icon.gameObject);

                // At least one icon flies per cell; a count of 3 sends three with timing values
                // 1.0, 1.2 and 1.4, and only the last carries the OnTakeComplete callback.
                int nflyes = Mathf.Max(1, cell.GetHasCount());

                // Tool cells fly to bmarkTools and item cells to bmarkItems, falling back to the
                // interface bag button when that target is unset.
                GameObject bank = cell.GetTool() != ToolType.NONE ? bmarkTools : bmarkItems;
                if (bank == null && InterfaceUI.Instance != null) {
                    bank = InterfaceUI.Instance.buttonBag;
                }
                    
                for (int i = 0; i < nflyes; i++) {

                    System.Action<System.Object> go_action = null;
                    if (i >= nflyes-1) {
                        go_action = this.OnTakeComplete;
                    }

                    FlyToTarget.GoTo(icon.gameObject, bank, 1.0f + 0.2f*i, go_action, null);

                }

                SetRewardCell(cell, collection);
            }

            FLURRY.sendEvent("Collection_Rewarded", collection.id);
        }
        else {
            OnTakeComplete();
        }

        if (onTakeComplete != null) {
            onTakeComplete();
        }
        onTakeComplete = null;
    }

    /// <summary>
    /// Its object parameter lets it be passed as the fly callback; it re-runs the manager check and
    /// then redraws this entry.
    /// </summary>
    void OnTakeComplete(System.Object param = null) {
        CollectionsManager.Check();
        Redraw();
    }
}
