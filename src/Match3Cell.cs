/*
 * Models one board slot as a scene object (cell), an optional top item and an optional underground
 * item, plus the owning matrix. The add, link and eject methods keep the item's cell field and its
 * object's parent in step with the slot. Burn applies a hit: neighbour reactions, the own item's
 * OnBurn, then BurnCell, which swaps in the cell object's next prefab and releases the old object
 * as a bonus item. Queries answer NONE, 0, false or null for an empty slot. Input events are
 * forwarded to optional delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ячейка матрицы match3; содержит один элемент
public class Match3Cell {

    // ID ячейки
    public int id;

    // префаб ячейки
    public GameObject cell;

    /// <summary>
    /// Background child, found lazily by Bg under the name "bg"; GetSize reads its sprite.
    /// </summary>
    public GameObject bg;

    public AudioClip audioLanding;

    public Match3Matrix matrix;

    /// <summary>
    /// Input delegates; each is optional, and the on* methods skip a null one.
    /// </summary>
    public System.Action<Index> onTouch;

    public System.Action<int, Vector2> onSlide;

    public System.Action<Match3Result> onRelease;

    /// <summary>
    /// Top item and underground item, either of which may be null; most queries read only the top
    /// item.
    /// </summary>
    Match3Item itemM3;
    Match3Item_Underground itemUndeground;

    // запоминем цвет выделения, который изначально в префабе
    Color selectorColor;

    // выделение
    GameObject selector;

    // размер клетки
    Vector2 size = Vector2.zero;

    // шаг match3
    public Match3Result TicStep() {
        if(itemM3 != null) {
            return itemM3.TicStep();
        }

        return null;
    }

    // x, y, z - относительное положение предмета при помещении в ячейку
    public static Vector3 ITEM_PLACE = new Vector3(0, 0, -1);
    public static Vector3 UNDEGROUND_PLACE = new Vector3(0, 0, 0.5f);
    /// <summary>
    /// Each AddUndeground overload that receives a scene object creates the Match3Item from its
    /// ObjectMatch3Item type once and caches it in itemMatch3, so repeated calls reuse that
    /// instance.
    /// </summary>
    public void AddUndeground(ObjectMatch3Item item) {
        if(item.itemMatch3 == null) {
            item.itemMatch3 = Match3Item.Create(item.type, item.gameObject);
        }

        AddUndeground(item.itemMatch3);
    }
    public void AddUndeground(GameObject obj) {
        var item = obj.GetComponent<ObjectMatch3Item>();
        if(item.itemMatch3 == null) {
            item.itemMatch3 = Match3Item.Create(item.type, obj);
        }

        AddUndeground(item.itemMatch3);
    }
    public void AddUndeground(Match3Item itemM3) {
        // The cast throws if the item is not a Match3Item_Underground; a null argument clears the
        // slot without attaching anything.
        this.itemUndeground = (Match3Item_Underground)itemM3;
        if(this.itemUndeground != null) {
            itemUndeground.Attach(this);
        }
    }
    public Match3Item EjectUndeground() {
        // Requires an underground item; the slot is cleared only when Eject returns one, which is
        // then unlinked and unparented.
        Match3Item item = itemUndeground.Eject(this);
        if(item != null) {
            itemUndeground = null;
            item.cell = null;
            if(item.item != null) {
                item.item.transform.parent = null;
            }
        }

        return item;
    }

    // meth converts data of ObjectMatch3Item into Match3Item, creates reference & type, then Attach
    public void AddItem(ObjectMatch3Item item) {
        if(item.itemMatch3 == null) {
            item.itemMatch3 = Match3Item.Create(item.type, item.gameObject);
        }

        AddItem(item.itemMatch3);
    }
    public void AddItem(GameObject obj) {
        var item = obj.GetComponent<ObjectMatch3Item>();
        if(item.itemMatch3 == null) {
            item.itemMatch3 = Match3Item.Create(item.type, obj);
        }

        AddItem(item.itemMatch3);
    }
    public void AddItem(Match3Item itemM3) {
        // Links first, then places the object at ITEM_PLACE with unit scale; passing null simply
        // empties the top slot.
        LinkItem(itemM3);
        if(itemM3 != null && itemM3.item != null) {
            itemM3.item.transform.localPosition = ITEM_PLACE;
            itemM3.item.transform.localScale = Vector3.one;
        }
    }
    // REFACTORING: REP only item link, w/o positioning ( for traveling and others)
    public void LinkItem(Match3Item itemM3) {
        // The previous top item is overwritten rather than ejected, so its cell field and parent
        // are left as they were.
        this.itemM3 = itemM3;
        if(itemM3 != null) {

            if(itemM3.item != null) {
                itemM3.item.transform.parent = this.cell.transform;
            }

            itemM3.cell = this;
        }
    }
    public Match3Item EjectItem() {
        // Breaks both sides of the link and unparents the object, returning the former item or
        // null.
        Match3Item item = itemM3;
        if(itemM3 != null) {
            itemM3.cell = null;
            if(itemM3.item != null) {
                itemM3.item.transform.parent = null;
            }
            itemM3 = null;
        }

        return item;
    }

    public void DryItem() {
        if(itemM3 != null) {
            itemM3.Dry();
        }
    }

    private ObjectMatch3Item GetObjectM3Cell() {
        if(cell != null) {
            return cell.GetComponent<ObjectMatch3Item>();
        }

        return null;
    }

    // бомба: бахнуть контейнер
    // вернуть match3 результат - выброшенные бонусы
    private Match3Result BurnCell() {
        // Acts only when the cell object's ObjectMatch3Item has a next prefab. The top item is
        // detached, next is instantiated with the same position, rotation, parent and scale, and
        // it becomes the cell object. The old object is wrapped as a new Match3Item of its
        // component's type and returned as the result's first item. Otherwise null.
        ObjectMatch3Item o_m3Item = GetObjectM3Cell();
        if(o_m3Item != null && o_m3Item.next != null) {
            Match3Item eq_item = EjectItem();
            // The underground content is ejected too; this result is kept in case the new object
            // carries no ObjectMatch3Item.
            Match3Item eq_underground = (this.itemUndeground != null ? this.itemUndeground.Eject(this) : null);

            GameObject cellPol = GameObject.Instantiate(o_m3Item.next, this.cell.transform.position, this.cell.transform.rotation) as GameObject;
            cellPol.transform.SetParent(this.cell.transform.parent);
            cellPol.transform.localScale = this.cell.transform.localScale;

            // Replaces any cached itemMatch3 on the old object's component with a plain item of
            // the same type.
            o_m3Item.itemMatch3 = new Match3Item() {
                type = o_m3Item.type
            };

            Match3Item item = o_m3Item.itemMatch3;
            item.item = cell;

            // The new object is installed before AddItem, so the detached top item is re-parented
            // under it.
            cell = cellPol;

            AddItem(eq_item);

            Match3Result result = new Match3Result() {
                items = new List<Match3Item>() { item },
            };

            // If the new object still has an ObjectMatch3Item, the same underground item is
            // re-attached; otherwise the ejected underground item joins the result and the slot is
            // cleared.
            if(this.itemUndeground != null) {
                if(GetObjectM3Cell() != null) {
                    this.itemUndeground.Attach(this);
                }
                else if(eq_underground != null) {
                    result.items.Add(eq_underground);
                    this.itemUndeground = null;
                }
            }

            return result;
        }

        return null;
    }

    // выполнить burn ячейки; если не произошло поражения, burn не работает
    // возвращает null или бонусы, выпавшие during the process
    public Match3Result Burn(bool doNearBurn) {
        // Neighbours react only when the top item is both movable and burnable and doNearBurn is
        // set: around (3,3), cells (2,3), (4,3), (3,2) and (3,4) get OnNearBurn, and positions the
        // matrix returns as null are skipped.
        var isBurnable = (IsItemMovable() && IsItemBurnable());
        var result = new Match3Result();
        if(isBurnable) {
            var index = GetIndex();
            if(index != null) {
                var indexes = new List<Index>() {
                    new Index(index.i - 1, index.j),
                    new Index(index.i + 1, index.j),
                    new Index(index.i, index.j - 1),
                    new Index(index.i, index.j + 1),
                };

                if(doNearBurn) {
                    foreach(var _index in indexes) {
                        var cell = this.matrix.GetCell(_index);
                        if(cell != null) {
                            result.Add(cell.OnNearBurn());
                        }
                    }
                }
            }
        }

        // если данная ячейка не проверенна, проверяем её тоже
        if(this.itemM3 != null) {
            // The own item's OnBurn runs whether or not the cell counted as burnable.
            result.Add(this.itemM3.OnBurn());
        }

        // BurnCell runs last, so its released items follow those from the neighbours and the own
        // item.
        var res = BurnCell();
        if(res != null) {
            result.Add(res);
        }

        // An empty result becomes null, so null means nothing reacted.
        if(result.Count > 0) {
            return result;
        }

        return null;
    }

    // обработка горизонтального и вертикального взрыва
    public Match3Result OnNearBurn() {
        if(itemM3 != null) {
            return itemM3.OnNearBurn();
        }

        return null;
    }

    public Match3Item GetItemMatch3() {
        return itemM3;
    }

    public GameObject GetDry() {
        if(itemM3 != null) {
            return itemM3.GetDry();
        }

        return null;
    }

    // get type of item
    public Match3Item.Type GetItemType() {
        // Empty slots report Type.NONE here, while GetItemTypeInt and ToString use 0 and "N".
        Match3Item item = GetItemMatch3();
        if(item != null) {
            return item.type;
        }

        return Match3Item.Type.NONE;
    }

    public int GetItemTypeInt() {
        if(itemM3 != null) {
            return itemM3.GetItemTypeInt();
        }

        return 0;
    }

    public bool IsItemBurnable() {
        // These capability checks are false for an empty slot, so an empty cell is never burnable,
        // movable, touchable or combinable.
        if(itemM3 != null) {
            return itemM3.IsBurnable();
        }

        return false;
    }

    public bool IsItemMovable() {
        if(itemM3 != null) {
            return itemM3.IsMovable();
        }

        return false;
    }

    public bool IsItemTouchable() {
        if(itemM3 != null) {
            return itemM3.IsTouchable();
        }

        return false;
    }

    public bool IsItemCombinable() {
        if(itemM3 != null) {
            return itemM3.IsCombinable();
        }

        return false;
    }

    // управление коллайдером
    public void Enabled(bool enabled) {
        // Only the collider on the top item's object is toggled; objects without a Collider are
        // left alone.
        if(itemM3 != null && itemM3.item != null) {
            var collider = itemM3.item.GetComponent<Collider>();
            if(collider != null) {
                collider.enabled = enabled;
            }
        }
    }

    public void ItemGoBack() {
        if(itemM3 != null && itemM3.item != null) {
            itemM3.GoBack();
        }
    }

    private GameObject Bg() {
        // Found once by name and cached; if the search finds nothing, it is repeated on the next
        // call.
        if(bg == null) {
            bg = ObjBase.findWithNameDeep(cell, "bg");
        }

        return bg;
    }

    public Vector2 GetSize() {
        // Computed once from the bg sprite's pixel rect and cached, with Vector2.zero meaning not
        // yet computed, so a zero-sized sprite is re-read on every call.
        if(size == Vector2.zero) {
            var bg = Bg();
            var sprite = bg.GetComponent<SpriteRenderer>().sprite;
            size = new Vector2() {
                x = sprite.rect.width,
                y = sprite.rect.height,
            };
        }

        return size;
    }

    public Match3Action.BurnType GetBurnType() {
        if(itemM3 != null) {
            return itemM3.GetBurnType();
        }

        return Match3Action.BurnType.NONE;
    }

    public void onItemTouch() {
        if(onTouch != null) {
            // Passes this cell's matrix index, which is null when the cell has no matrix.
            onTouch(GetIndex());
        }
    }

    public void onItemRelease(Match3Result result) {
        if(onRelease != null) {
            onRelease(result);
        }
    }

    public void onItemSlide(int id, Vector2 dv) {
        if(onSlide != null) {
            onSlide(id, dv);
        }
    }

    // pulse animation of item
    public void StartPulseItem() {
        if(itemM3 != null && itemM3.item != null) {
            // The GetComponent result is used directly, so the item's object must carry an
            // ObjectMatch3Item.
            itemM3.item.GetComponent<ObjectMatch3Item>().StartPulse();
        }
    }

    public void StopPulseItem() {
        if(itemM3 != null && itemM3.item != null) {
            itemM3.item.GetComponent<ObjectMatch3Item>().StopPulse();
        }
    }

    // REP обращения в матрице
    public Index GetIndex() {
        // The cell keeps no position; it is looked up in the matrix each time.
        if(matrix != null) {
            return matrix.GetCellIndex(this);
        }

        return null;
    }

    // выделение ячейки; получение объекта/материала выделения
    GameObject getSelector() {
        if(selector == null) {
            // The prefab's selector colour is captured on first lookup; its alpha is the fully
            // visible target used by Select.
            selector = ObjBase.findWithNameDeep(cell, "selected");
            selectorColor = selector.GetComponent<Renderer>().material.color;
        }

        return selector;
    }

    public void Select(bool enabled) {
        Select(enabled, 0);
    }

    public void Select(bool enabled, float dt) {
        var select = getSelector();

        // Fade-in runs from 0 to the prefab alpha, and fade-out the reverse: with prefab alpha
        // 0.6, Select(true, 0.3) fades 0 to 0.6 over 0.3 seconds.
        var a0 = enabled ? 0 : selectorColor.a;
        var a1 = enabled ? selectorColor.a : 0;

        // Any running tween on the selector and its children is stopped first, so a new fade
        // starts from the alpha set here.
        iTween.Stop(select, true);

        if(dt > 0) {
            // The object is activated before fading in; a fade-out leaves it active at alpha 0.
            if(enabled) {
                select.SetActive(enabled);
            }
            ObjBase.SetAlpha(select, a0);

            iTween.FadeTo(select, iTween.Hash(
                "alpha", a1,
                "time", dt,
                "easetype", "linear"
            ));
        }
        else {
            // A dt of zero or less applies the change at once, including deactivation.
            select.SetActive(enabled);
            ObjBase.SetAlpha(select, a1);
        }
    }

    /// <summary>
    /// Not marked override, so this runs only through a Match3Cell-typed reference; through object
    /// the default ToString applies.
    /// </summary>
    public string ToString() {
        if(itemM3 != null) {
            return itemM3.GetItemTypeInt().ToString();
        }

        return "N";
    }
}
