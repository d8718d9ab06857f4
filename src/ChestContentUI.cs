/*
 * Shows a chest's money and person icon in the UI, hiding whichever part the chest lacks, and
 * plays one clip when filled and another when tapped. Set stores the callback that OnTap later
 * invokes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ChestContentUI : MonoBehaviour {
    public Image persImage;
    public MoneyDisplayUI money;
    public AudioClip onEnableAudio;
    public AudioClip onTapAudio;

    private Action onTap;
    
    public void Set(RecordChest chest, Action onTap)
    {
        money.gameObject.SetActive(chest.money != null);
        if (chest.money != null)
            money.Set(chest.money);

        persImage.gameObject.SetActive(chest.personType != Match3Item.Type.NONE);
        if (chest.personType != Match3Item.Type.NONE)
        {
            Sprite newSprite = SpriteManager.GetItemIcon(chest.personType);
            // When SpriteManager returns null, the image keeps its previous sprite.
            if (newSprite != null)
                persImage.sprite = newSprite;
        }

        this.onTap = onTap;
        // Both clips play on the parent object, not on this one.
        ObjBase.playAudio(transform.parent.gameObject, onEnableAudio);
    }

    public void OnTap()
    {
        ObjBase.playAudio(transform.parent.gameObject, onTapAudio);
        if (onTap != null)
            onTap();
    }
}
