/*
 * UI chest description that shows the chest type's about text on Set and plays that type's about
 * audio once switching on completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChestAboutUI : MenuUI {

    public Text textInfo;
    private RecordChest.Type chestType;

    public void Set(RecordChest.Type chestType) {
        this.chestType = chestType;
        textInfo.text = RecordChest.GetAbout(chestType).getString();
    }

    protected override void OnSwitchOnComplete() {
        playAudio(RecordChest.GetAboutAudio(chestType));
    }

}
