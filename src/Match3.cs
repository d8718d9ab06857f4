/*
 * Models the items held in match-3 grid cells. A base Match3Item stores the item's type, its cell
 * and its scene GameObject, and answers the rule queries (burnable, combinable, touchable,
 * movable) from the type. Subclasses override those answers and the burn, near-burn, tick and
 * auto-step hooks for enemies, obstacles and bosses, and Create picks the subclass from the type.
 * Burn handlers that remove an item eject it from its cell and return it inside a Match3Result.
 * Visual work is handed to an ObjectMatch3Item component on the GameObject. Moving enemies swap
 * with a random neighbour through the cell's matrix and count stun turns down in TicStep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region Match3ItemType
/// <summary>
/// Base grid item; with no subclass it stands for plain pieces such as fruits, stones and weapons,
/// which only react to a direct burn.
/// </summary>
public class Match3Item {
	
	/// <summary>
	/// Create switches on these values, and GetItemTypeInt exposes them as ints, so renumbering
	/// changes what callers receive.
	/// </summary>
	public enum Type
	{
		NONE = 0,
		
		// FRUITS -----
		BLUEBERRY = 100,
		SQUASH = 101,
		PUMPKIN = 102,
		WATERMELON = 103,
		STRAWBERRY = 104,
		EGGPLANT = 105,
		LEAF = 106,
		
		STONE = 107,
		
		DRY = 108,
		CRAFT = 109,
		LOCKED1 = 110,
		LOCKED2 = 111,
		LOCKED3 = 112,
		BEATLE = 113,
		BEATLE_RED = 203,
		BEATLE_GREEN = 204,
		BEATLE_BLUE = 205,
		CHERRY = 114,
		TOMATO = 115,
		FLOWER = 116,
		CARROT_GROUND  = 117,
		KROT_GROUND  = 118,
		TRIGGER  = 119,
		CRYSTALL  = 120,
		
		// WEAPONS -----
		KROSH = 1,
		EZHIK = 2,
		NUSHA = 3,
		BARASH = 4,
		PIN = 5,
		KAR = 6,
		LOS = 7,
		SOVA = 8,
		BIBI = 10,
		
		// ENEMIES -----
		FROG = 201,
		CATERPILLAR = 202,
				
		BOSS = 50,
		BOSS_FROG = 51,
		BOSS_PLANT = 52,
		BOSS_CAT = 53,

		UNDERGROUND_DOOR = 240,

		CELL_GRASS_1 = 253,
		CELL_GRASS_2 = 254,
		
		XXX = 255
	}

	/// <summary>
	/// Drives every default rule query and GetBurnType; Match3Item_Beatle_Color rewrites it from
	/// its component.
	/// </summary>
	public Type type; 	
	
	/// <summary>
	/// Null while the item sits in no cell; OnBurn and the enemy moves check it before acting.
	/// </summary>
	public Match3Cell cell;

	public GameObject item;

	/// <summary>
	/// Filled lazily by GetItemOM3.
	/// </summary>
	private ObjectMatch3Item itemOM3;


	/// <summary>
	/// If the component supplies a separate fly-out object, that object takes the item's place in
	/// the hierarchy and is shown, while the item is parented under it and hidden, so both travel
	/// together. It returns the fly object, which can be null, or the item itself when there is no
	/// component.
	/// </summary>
	public GameObject WithdrawItemOutFly()
	{
		ObjectMatch3Item om3 = GetItemOM3();
		if(om3 != null)
		{
			GameObject flyItem = om3.GetItemOutFly ();
			// Skips reparenting when the component hands back the item itself, which would parent
			// the item under itself.
			if(flyItem != null && flyItem != item)
			{
				// Must run before the item is moved, because it reads the item's current parent.
				flyItem.transform.SetParent (item.transform.parent);
				flyItem.SetActive (true);
				item.transform.SetParent (flyItem.transform);
				item.SetActive (false);
			}
			return flyItem;
		}
		return item;
	}
	
	
	
	#region VIRTUAL PART
	
	/// <summary>
	/// Default rules: STONE fails all four queries, XXX fails every query except IsMovable, DRY is
	/// only non-combinable, and every other type passes all of them.
	/// </summary>
	public virtual bool IsBurnable()
	{
		if(type == Type.STONE || type == Type.XXX)
		{
			return false;
		}	
		else
		{
			return true;
		}
	}		
	
	public virtual bool IsCombinable()
	{
		if(type == Type.STONE || type == Type.DRY || type == Type.XXX)
		{
			return false;
		}	
		else
		{
			return true;
		}
	}
	
	public virtual bool IsTouchable()
	{
		if(type == Type.STONE || type == Type.XXX)
		{
			return false;
		}
		else
		{
			return true;
		}
	}			
	
	public virtual bool IsMovable()
	{
		if(type == Type.STONE)
		{
			return false;
		}
		else
		{
			return true;
		}
	}	
	
	/// <summary>
	/// Called once per turn; null means the item has nothing to report.
	/// </summary>
	public virtual Match3Result TicStep()
	{
		return null;
	}

	#endregion

	public int GetItemTypeInt()
	{
		return (int) type;
	}
	
	
	/// <summary>
	/// Each of the nine types in GetWeaponTypes has a pattern; any other type gets NONE.
	/// </summary>
	public Match3Action.BurnType GetBurnType()
	{
		switch(type)
		{
		case Type.BARASH:			return Match3Action.BurnType.LINE_FORWARD;
		case Type.PIN:				return Match3Action.BurnType.LINE_TOTAL;
		case Type.LOS:				return Match3Action.BurnType.LINE_FORWARD3;
		case Type.KAR:				return Match3Action.BurnType.CROSS1;
		case Type.SOVA:				return Match3Action.BurnType.LINE_T;
		case Type.BIBI:				return Match3Action.BurnType.RANGE3;
		case Type.KROSH:			return Match3Action.BurnType.CROSS3;
		case Type.NUSHA:			return Match3Action.BurnType.LINE_TOTAL3;
		case Type.EZHIK:			return Match3Action.BurnType.SAME;
		}
		return Match3Action.BurnType.NONE;
	}

	public static byte[,] GetBurnCombination(Match3Item.Type type)
	{
		return Match3Action.GetBornCombination(type);
	}

	/// <summary>
	/// When the item has no ObjectMatch3Item, GetComponent yields null, so the lookup repeats on
	/// every call until one is found.
	/// </summary>
	public ObjectMatch3Item GetItemOM3()
	{
		if(itemOM3 == null && item != null)
		{
			itemOM3 = item.GetComponent<ObjectMatch3Item>();
		}
		return itemOM3;
	}
	
	public GameObject GetDry()
	{
		if(GetItemOM3() != null)
		{
			return GetItemOM3().dry;
		}
		return null;
	}
	
	/// <summary>
	/// Base items never move on their own. Enemies also use this flag to refuse swapping with
	/// another item that is currently auto-stepping.
	/// </summary>
	public virtual bool HasAutoStep()
	{
		return false;
	}
	
	public virtual List<Match3Cell> DoAutoStep()
	{
		return null;
	}
	
	/// <summary>
	/// Looks the component up directly instead of using the cached itemOM3.
	/// </summary>
	public void Dry()
	{
		if(item != null)
		{
			ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item>();
			if(om3 != null)
			{
				om3.Dry();
			}			
		}
		
	}
	
	/// <summary>
	/// Removes the item only when it is in a cell and is both movable and burnable; a STONE
	/// therefore returns null and stays put.
	/// </summary>
	public virtual Match3Result OnBurn()
	{
		Match3Result result = null;
		if(cell != null && IsMovable() && IsBurnable())
		{
			result = new Match3Result();
			result.AddItem(cell.EjectItem());
		}
		return result;
	}
	
	/// <summary>
	/// Base items ignore burns in neighbouring cells.
	/// </summary>
	public virtual Match3Result OnNearBurn()
	{
	    return null;
	}
	
	public void GoBack()
	{
		if(item != null)
		{
			ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item>();
			if(om3 != null)
			{
				om3.GoBack();
			}
		}
	}
	/// <summary>
	/// Reduces the step to a unit direction; for example di = -3, dj = 0 gives (-1, 0). Zero is
	/// handled explicitly because Mathf.Sign(0) returns 1.
	/// </summary>
	public void Activate(int di, int dj, List<Match3Item> items, bool extra)
	{
		if(item != null)
		{
			ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item> ();
			if(om3 != null)
			{
				float dir_i = (di == 0) ? 0 : Mathf.Sign (di);
				float dir_j = (dj == 0) ? 0 : Mathf.Sign (dj);
				Vector2 dir = new Vector2 (dir_i, dir_j);
				om3.Activate(dir, items, extra);
			}

		}
	}
	
	#region FACTORY

	
	/// <summary>
	/// Builds a new list on each call, so the Remove calls in GetWeaponTypes(bool) do not affect
	/// other callers.
	/// </summary>
	public static List<Match3Item.Type> GetWeaponTypes()
	{
		List<Match3Item.Type> types = new List<Match3Item.Type>() {
			Match3Item.Type.BARASH,
			Match3Item.Type.BIBI,
			Match3Item.Type.EZHIK,
			Match3Item.Type.KAR,
			Match3Item.Type.KROSH,
			Match3Item.Type.LOS,
			Match3Item.Type.NUSHA,
			Match3Item.Type.PIN,
			Match3Item.Type.SOVA
		};
		return types;
	}

	public static List<Match3Item.Type> GetEnemyTypes()
	{
		List<Match3Item.Type> types = new List<Match3Item.Type>() {
			Match3Item.Type.FROG,
			Match3Item.Type.CATERPILLAR
		};
		return types;
	}

	/// <summary>
	/// true returns KROSH, NUSHA and EZHIK. false returns the other six: BARASH, BIBI, KAR, LOS,
	/// PIN and SOVA.
	/// </summary>
	public static List<Match3Item.Type> GetWeaponTypes(bool golden)
	{
		List<Match3Item.Type> goldenWeapons = new List<Match3Item.Type>() {
			Match3Item.Type.KROSH,
			Match3Item.Type.NUSHA,
			Match3Item.Type.EZHIK
		};
		if(golden)
		{
			return goldenWeapons;
		}
		else
		{
			List<Match3Item.Type> types =  GetWeaponTypes();
			foreach(Match3Item.Type type in goldenWeapons)
			{
				types.Remove(type);
			}
			return types;
		}
	}

	public static GameObject GetSkinIcon(Match3Item.Type type)
	{
		return ObjectMatch3Item.GetItemIcon (type);
	}

	public static GameObject GetSkinProto(Match3Item.Type type)
	{
		return ObjectMatch3Item.GetItemProto (type);
	}

	/// <summary>
	/// Chooses the subclass from the type. Unlisted types, fruits and stones included, become a
	/// plain Match3Item. CARROT_GROUND and CRYSTALL reuse the locked behaviour. cell is not set
	/// here.
	/// </summary>
	public static Match3Item Create(Match3Item.Type type, GameObject item)
	{
		switch(type)
		{
		case Type.FROG:							return new Match3Item_Frog()  			{ type = type, item = item };
		case Type.CATERPILLAR:					return new Match3Item_Caterpillar() 	{ type = type, item = item };
		case Type.DRY:							return new Match3Item_Dry()				{ type = type, item = item };
		case Type.LOCKED1:						return new Match3Item_Locked()			{ type = type, item = item };
		case Type.LOCKED2:						return new Match3Item_Locked()			{ type = type, item = item };
		case Type.LOCKED3:						return new Match3Item_Locked()			{ type = type, item = item };
		case Type.CRAFT:						return new Match3Item_Craft()			{ type = type, item = item };
		case Type.CARROT_GROUND:				return new Match3Item_Locked()			{ type = type, item = item }; // AS LOCKED
		case Type.KROT_GROUND:					return new Match3Item_Krot()			{ type = type, item = item };
		case Type.TRIGGER:						return new Match3Item_Trigger()			{ type = type, item = item };
		case Type.CRYSTALL:						return new Match3Item_Locked()			{ type = type, item = item };
		// This constructor ignores the passed type and takes the type from the object's component
		// instead.
		case Type.BEATLE_RED: 					return new Match3Item_Beatle_Color(item, type);
		case Type.BEATLE_GREEN: 				return new Match3Item_Beatle_Color(item, type);
		case Type.BEATLE_BLUE: 					return new Match3Item_Beatle_Color(item, type);

		case Type.BOSS:							return new Match3Item_Boss()			{ type = type, item = item };
		case Type.BOSS_FROG:					return new Match3Item_Boss()			{ type = type, item = item };
		case Type.BOSS_PLANT:					return new Match3Item_Boss()			{ type = type, item = item };
		case Type.BOSS_CAT:						return new Match3Item_Boss()			{ type = type, item = item };

		case Type.UNDERGROUND_DOOR:				return new Match3Item_Underground()		{ type = type, item = item };
		default:								return new Match3Item()					{ type = type, item = item };					
		}
	}

	#endregion
}
#endregion

#region ANIMAL ITEMS
/// <summary>
/// Coloured beetle: always movable and combinable, and it wanders by swapping with neighbours each
/// auto-step.
/// </summary>
public class Match3Item_Beatle_Color : Match3Item {

	private const int stunningStepMax = 2;
	private const int stunCountMax = 1;
	
	private bool isStunning;
	private int stunningStep = -1;
	private int stunCount = 0;


	public Match3Item_Beatle_Color(GameObject item, Match3Item.Type type)
	{
		this.item = item;
		// Reads the colour from ObjectMatch3Enemy_BeatleColor, so the GameObject must carry that
		// component.
		this.type = item.GetComponent<ObjectMatch3Enemy_BeatleColor>().matchType;
	}

	#region VIRTUAL
		
	public override bool IsCombinable()
	{			
		return true;
	}
	
	public override bool IsMovable()
	{
		return true;
	}	
	
	/// <summary>
	/// Refreshes type from the component before leaving, so the result carries the current colour.
	/// The result contains this item even when it has no cell.
	/// </summary>
	public override Match3Result OnBurn()
	{
		ObjectMatch3Item im = GetItemOM3 ();
		type = im.type;

		if(cell != null)
		{			
			cell.EjectItem();		
		}
		List<Match3Item> items = new List<Match3Item>();
		items.Add(this);			
		return new Match3Result()
		{
			items = items
		};
	}

	/// <summary>
	/// Countdown: stunningStep goes 2, 1, 0 over two ticks, then the item returns to IDLE and the
	/// counter parks at -1, which means no stun is running.
	/// </summary>
	public override Match3Result TicStep()
	{
		if(stunningStep > 0)
		{
			stunningStep--;
		}
		if(stunningStep == 0)
		{
			isStunning = false;
			item.GetComponent<ObjectMatch3Item>().SetState(ObjectMatch3Item.State.IDLE, true);
			stunningStep = -1;
		}
		return null;
	}
	
	public override bool HasAutoStep()
	{
		if(isStunning)
		{
			return false;
		}
		else
		{
			return true;
		}
	}	
	
	/// <summary>
	/// Draws four random picks with replacement from the four neighbours, so one neighbour may be
	/// tried twice and another never. The first pick that exists, holds a movable item, is not
	/// auto-stepping and is not CRAFT is swapped with. Returns both cells after the swap, or null
	/// when no move was made.
	/// </summary>
	public override List<Match3Cell> DoAutoStep()
	{
		if(cell != null && cell.matrix != null)
		{
			Index idx = cell.GetIndex();
			if(idx != null)
			{
				List<Index> idxs = new List<Index>();
				idxs.Add(new Index(idx.i - 1, idx.j));
				idxs.Add(new Index(idx.i + 1, idx.j));
				idxs.Add(new Index(idx.i, idx.j - 1));
				idxs.Add(new Index(idx.i, idx.j + 1));
				for(int n = 0; n < 4; n++)
				{
					int k = UnityEngine.Random.Range(0, idxs.Count);
					Index moveIdx = idxs[k];
					
					Match3Cell cellTo = cell.matrix.GetCell(moveIdx.i, moveIdx.j);
					if(cellTo != null && cellTo.IsItemMovable() && !cellTo.GetItemMatch3().HasAutoStep() && cellTo.GetItemType() != Type.CRAFT)
					{
						Match3Matrix matrix = cell.matrix;
						matrix.SwitchItems(idx, moveIdx, false);
						return new List<Match3Cell>() {
							matrix.GetCell(idx),
							matrix.GetCell(moveIdx)
						};
					}
				}
			}
		}
		return null;
	}
	#endregion
}

/// <summary>
/// Boss piece: it cannot be moved, touched or combined, and burns take life from a shared boss
/// instead of removing the piece directly.
/// </summary>
public class Match3Item_Boss : Match3Item {
	
	private ObjectMatch3Boss boss;


	public Match3Item_Boss()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}
		
	public override bool IsMovable()
	{
		return false;
	}	

	/// <summary>
	/// A piece whose mainBoss is set forwards to that object's ObjectMatch3Boss, so damage from any
	/// such piece lands on one life pool. The result is cached after the first lookup.
	/// </summary>
	private ObjectMatch3Boss GetBoss()
	{
		if(boss == null && item != null)
		{
			ObjectMatch3Boss _boss = item.GetComponent<ObjectMatch3Boss>();
			if(_boss.mainBoss != null)
			{
				boss = _boss.mainBoss.GetComponent<ObjectMatch3Boss>();
			}
			else
			{
				boss = _boss;
			}
		}
		return boss;
	}

	/// <summary>
	/// A direct burn costs 2 life and a near burn costs 1; a boss at 3 life reaches 0 after one of
	/// each and is ejected.
	/// </summary>
	public override Match3Result OnBurn()
	{
		return OnDamage (-2);
	}

	public override Match3Result OnNearBurn()
	{
		return OnDamage (-1);
	}

	private Match3Result OnDamage(int dlife)
	{
		if(GetBoss() != null)
		{

			GetBoss().AddLife(dlife);
			if(GetBoss().GetLife() <= 0)
			{
				// Ejects the main boss's own cell, which need not be the cell of the piece that
				// was hit.
				Match3Cell cell = GetBoss().itemMatch3.cell;
				if(cell != null)
				{
					Match3Item item = cell.EjectItem();
					if(item != null)
					{
						List<Match3Item> items = new List<Match3Item>();
						items.Add(item);			
						return new Match3Result()
						{
							items = items
						};
					}
				}
			}
		}
		return null;
	}
	#endregion
}
/// <summary>
/// Caterpillar: a near burn stuns it, and a second near burn during a stun removes it. When not
/// stunned it moves each auto-step and dries the item it displaces.
/// </summary>
public class Match3Item_Caterpillar : Match3Item {
	
	private const int stunningStepMax = 2;
	private const int stunCountMax = 1;
	
	private bool isStunning;
	private int stunningStep = -1;
	private int stunCount = 0;
	
	public Match3Item_Caterpillar()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return true;
	}
		
	public override bool IsMovable()
	{			
		return true;
	}	
	
	
	/// <summary>
	/// stunCount only ever grows. The first near burn stuns (count 1 is not above 1). A second one
	/// while still stunned ejects (2 &gt; 1). If the stun has already worn off, the next near burn
	/// stuns again instead.
	/// </summary>
	public override Match3Result OnNearBurn()
	{			
		if(item != null)
		{
			stunCount++;
			if(isStunning && stunCount > stunCountMax)
			{			
				Debug.Log(type + " OnNearBurn Ejected");
				if(cell != null)
				{
					cell.EjectItem();
				}			
				List<Match3Item> items = new List<Match3Item>();
				items.Add(this);			
				return new Match3Result()
				{
					items = items
				};
			}		
			else
			{
				// Stun lasts stunningStepMax ticks and is counted down in TicStep.
				item.GetComponent<ObjectMatch3Item>().PlayStunning();
				isStunning = true;
				stunningStep = stunningStepMax;
			}
		}
		return null;
	}
	
	public override Match3Result TicStep()
	{
		if(stunningStep > 0)
		{
			stunningStep--;
			Debug.Log(type + " TicStep: "+stunningStep);
		}
		if(stunningStep == 0)
		{
			isStunning = false;
			item.GetComponent<ObjectMatch3Item>().SetState(ObjectMatch3Item.State.IDLE, true);
			stunningStep = -1;
		}		
		Debug.Log(type + " isTouchable="+IsTouchable()+" isMovable="+IsMovable());
		return null;
	}
	
	/// <summary>
	/// Stunned enemies do not move. Because IsOk rejects cells whose item reports true, a stunned
	/// enemy can be swapped into by another enemy.
	/// </summary>
	public override bool HasAutoStep()
	{
		if(isStunning)
		{
			return false;
		}
		else
		{
			return true;
		}
	}	
	/// <summary>
	/// With hardDemand set, the target cell must also have a dry object and no burn pattern. Unlike
	/// the frog and beetle checks, CRAFT is not excluded.
	/// </summary>
	private bool IsOk(Match3Cell cellTo, bool hardDemand)
	{
		if(cellTo == null)
		{
			return false;
		}
		if(!cellTo.IsItemMovable())
		{
			return false;
		}
		if(cellTo.GetItemMatch3().HasAutoStep())
		{
			return false;
		}			
		if(!hardDemand)
		{
			return true;
		}
		if(cellTo.GetDry() == null)
		{
			return false;
		}
		if(cellTo.GetBurnType() != Match3Action.BurnType.NONE)
		{
			return false;
		}			
		return true;
	}
	/// <summary>
	/// Random picks with replacement, as in the other enemies. The swap happens first, so DryItem
	/// at idx affects the item that was just displaced into the caterpillar's old cell.
	/// </summary>
	private List<Match3Cell> FindCells(List<Index> idxs, bool hardDemand)
	{
		Index idx = cell.GetIndex();
		for(int n = 0; n < 4; n++)
		{
			int k = UnityEngine.Random.Range(0, idxs.Count);
			Index moveIdx = idxs[k];
			
			Match3Cell cellTo = cell.matrix.GetCell(moveIdx.i, moveIdx.j);
			if(IsOk(cellTo, hardDemand))
			{
				Match3Matrix matrix = cell.matrix;
				matrix.SwitchItems(idx, moveIdx, false);
				matrix.GetCell(idx).DryItem();
				return new List<Match3Cell>() {
					matrix.GetCell(idx),
					matrix.GetCell(moveIdx)
				};
			}
		}
		return null;
	}
	
	/// <summary>
	/// Tries the strict targets first and falls back to any acceptable neighbour; returns null if
	/// both passes fail.
	/// </summary>
	public override List<Match3Cell> DoAutoStep()
	{
		if(cell != null && cell.matrix != null)
		{
			Index idx = cell.GetIndex();
			if(idx != null)
			{
				List<Index> idxs = new List<Index>();
				idxs.Add(new Index(idx.i - 1, idx.j));
				idxs.Add(new Index(idx.i + 1, idx.j));
				idxs.Add(new Index(idx.i, idx.j - 1));
				idxs.Add(new Index(idx.i, idx.j + 1));
				List<Match3Cell> cellsToMove = FindCells(idxs, true);
				if(cellsToMove == null)
				{
					cellsToMove = FindCells(idxs, false);
				}
				return cellsToMove;
			}
		}
		return null;
	}
	#endregion
}

#endregion

#region ENEMIES
/// <summary>
/// Dry obstacle: inherited IsBurnable stays true, so a direct burn ejects it through the base
/// OnBurn, and any near burn ejects it too.
/// </summary>
public class Match3Item_Dry : Match3Item {
	
	public Match3Item_Dry()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}
	
	public override bool IsMovable()
	{
		return true;
	}	
	
	public override Match3Result OnNearBurn()
	{
        Debug.Log("--->> " + type + " OnNearBurn");
		if(cell != null)
		{
			cell.EjectItem();
		}		
		List<Match3Item> items = new List<Match3Item>();
		items.Add(this);			
		return new Match3Result()
		{
			items = items
		};
		
	}
	#endregion
}

/// <summary>
/// Frog: stun and removal rules match the caterpillar, but it moves without drying anything and
/// will not swap with CRAFT.
/// </summary>
public class Match3Item_Frog : Match3Item {
	
	private const int stunningStepMax = 2;
	private const int stunCountMax = 1;
	
	private bool isStunning;
	private int stunningStep = -1;
	private int stunCount = 0;
	
	public Match3Item_Frog()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override Match3Result OnNearBurn()
	{			
		if(item != null)
		{
			stunCount++;
			if(isStunning && stunCount > stunCountMax)
			{			
				if(cell != null)
				{
					cell.EjectItem();
				}
				List<Match3Item> items = new List<Match3Item>();
				items.Add(this);			
				return new Match3Result()
				{
					items = items
				};
			}		
			else
			{
				item.GetComponent<ObjectMatch3Item>().PlayStunning();
				isStunning = true;
				stunningStep = stunningStepMax;
			}
		}
		return null;
	}
	
	public override Match3Result TicStep()
	{
		if(stunningStep > 0)
		{
			stunningStep--;
			Debug.Log(type + " TicStep: "+stunningStep);
		}
		if(stunningStep == 0)
		{
			isStunning = false;
			item.GetComponent<ObjectMatch3Item>().SetState(ObjectMatch3Item.State.IDLE, true);
			stunningStep = -1;
		}		
		return null;
	}
	
	public override bool HasAutoStep()
	{
		if(isStunning)
		{
			return false;
		}
		else
		{
			return true;
		}
	}	
	
	public override List<Match3Cell> DoAutoStep()
	{
		if(cell != null && cell.matrix != null)
		{
			Index idx = cell.GetIndex();
			if(idx != null)
			{
				List<Index> idxs = new List<Index>();
				idxs.Add(new Index(idx.i - 1, idx.j));
				idxs.Add(new Index(idx.i + 1, idx.j));
				idxs.Add(new Index(idx.i, idx.j - 1));
				idxs.Add(new Index(idx.i, idx.j + 1));
				for(int n = 0; n < 4; n++)
				{
					int k = UnityEngine.Random.Range(0, idxs.Count);
					Index moveIdx = idxs[k];
					
					Match3Cell cellTo = cell.matrix.GetCell(moveIdx.i, moveIdx.j);
					if(cellTo != null && cellTo.IsItemMovable() && !cellTo.GetItemMatch3().HasAutoStep() && cellTo.GetItemType() != Type.CRAFT)
					{
						Match3Matrix matrix = cell.matrix;
						matrix.SwitchItems(idx, moveIdx, false);
						return new List<Match3Cell>() {
							matrix.GetCell(idx),
							matrix.GetCell(moveIdx)
						};
					}
				}
			}
		}
		return null;
	}
	#endregion
}

/// <summary>
/// Not burnable, so the base OnBurn returns null and direct burns leave it in place.
/// </summary>
public class Match3Item_Craft : Match3Item {
	
	public Match3Item_Craft()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsBurnable()
	{			
		return false;
	}
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}	
	
	public override Match3Result OnNearBurn()
	{		
		return null;
	}
	
	/// <summary>
	/// Ejected once its j index reaches the last index of the matrix's second dimension. For
	/// example, with GetLength(1) = 9, rows is 8, so removal happens at j = 8. With no cell, it
	/// reports itself on every tick.
	/// </summary>
	public override Match3Result TicStep()
	{
		if(cell != null)
		{
			Index idx = cell.GetIndex();
			if(idx != null)
			{
				int rows = cell.matrix.GetLength(1) - 1;
				if(idx.j >= rows)
				{
					Match3Result result = new Match3Result();
					result.AddItem(cell.EjectItem());
					return result;
				}
			}
		}
		else
		{
			return new Match3Result()
			{
				items = new List<Match3Item>() {this}
			};
		}		
		return null;
	}
	#endregion
}

/// <summary>
/// Its sprite index serves as health. Every armed tick it advances its animation state, and after
/// the last state it jumps to another cell, leaving its next form behind.
/// </summary>
public class Match3Item_Krot : Match3Item {
	
	/// <summary>
	/// Armed by any tick that does not move it and disarmed by a near burn, so a hit delays the
	/// next advance by one tick.
	/// </summary>
	private bool doTicStep = false;
	/// <summary>
	/// Starts at -1, so the first armed tick passes once Time.time exceeds 0. After that, advances
	/// are at least one second apart.
	/// </summary>
	private float lastTicTime = -1;
	
	public Match3Item_Krot()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}
	
	public override bool IsMovable()
	{
		return true;
	}	
	
	/// <summary>
	/// Setting sprite 0 first makes the following OnNearBurn eject, so a direct burn always removes
	/// it.
	/// </summary>
	public override Match3Result OnBurn()
	{
		ObjectMatch3Item im = GetItemOM3 ();
		if(im != null)
		{
			im.SetSprite(0);
		}
		return OnNearBurn ();
	}
	
	private ObjectMatch3Item GetNext()
	{
		if(item != null)
		{
			ObjectMatch3Item im = GetItemOM3 ();
			if(im != null && im.next != null)
			{
				return im.next.GetComponent<ObjectMatch3Item>();
			}
		}
		return null;
	}


	/// <summary>
	/// Each near burn lowers the sprite index by one: from index 2 it drops to 1, then 0, and the
	/// third near burn ejects it.
	/// </summary>
	public override Match3Result OnNearBurn()
	{		
		doTicStep = false;
		ObjectMatch3Item im = GetItemOM3 ();
		if(im != null && im.GetSpriteIndex() > 0)
		{
			GetItemOM3().SetSprite(im.GetSpriteIndex() - 1);
		}
		else
		{
			if(cell != null)
			{
				cell.EjectItem();
			}			
			List<Match3Item> items = new List<Match3Item>();
			items.Add(this);			
			return new Match3Result()
			{
				items = items
			};
		}
		return null;
	}

	public override Match3Result TicStep()
	{
		if(doTicStep && Time.time - lastTicTime > 1f)
		{
			lastTicTime = Time.time;
			// When SetNextState reports false, the item relocates instead of advancing.
			bool next = GetItemOM3().SetNextState();
			if(!next)
			{
				Index idx = cell.GetIndex();
				List<Match3Item.Type> types = new List<Type>();
				types.Add(this.type);
				types.Add(Type.CRAFT);
				types.Add(Type.LOCKED3);
				types.Add(Type.LOCKED2);
				types.Add(Type.LOCKED1);
				types.AddRange(Match3Item.GetWeaponTypes());
				// Target cells exclude its own type, CRAFT, locked types and weapons.
				List<Match3Cell> nextCells = cell.matrix.GetCellsWithout(types);
                ObjectMatch3Item om3 = GetItemOM3();
				if(nextCells != null && nextCells.Count > 0)
				{
					List<Match3Cell> emptyCells = new List<Match3Cell>();
					foreach(Match3Cell candidate in nextCells)
					{
						if(candidate.GetItemMatch3() == null)
						{
							emptyCells.Add(candidate);
						}
					}
					// Prefers a random empty cell and otherwise takes any allowed cell, displacing
					// its item.
					Match3Cell nextCell = emptyCells.Count > 0 ? emptyCells[UnityEngine.Random.Range(0, emptyCells.Count)] : nextCells[UnityEngine.Random.Range(0, nextCells.Count)];
					// Keeps the original cell so it can receive the next form after the item has
					// been placed elsewhere.
					Match3Cell goodCell = cell;
					cell.EjectItem();
					Match3Item item2 = nextCell.EjectItem();
					nextCell.AddItem(this);
                    om3.ResetSprite();
					if(om3.next != null)
					{
						GameObject g2 = UnityEngine.Object.Instantiate(om3.next.gameObject, item.transform.position, item.transform.rotation) as GameObject;
						goodCell.AddItem(g2);
						g2.transform.localScale = Vector3.one;
					}
					// Reports the displaced item from the target cell, whatever EjectItem returned
					// there.
					return new Match3Result()
					{
						items = new List<Match3Item>() {item2}
					};
				}
			}
		}
		doTicStep = true;
		return null;
	}
	#endregion
}

/// <summary>
/// Staged obstacle: any burn swaps in a fresh copy of the next stage, and the last stage, which has
/// no next, is removed.
/// </summary>
public class Match3Item_Locked : Match3Item {
	
	private float lastNearBurnTime = 0;
	
	public Match3Item_Locked()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}
	
	public override bool IsMovable()
	{
		return false;
	}	
	
	private int MaxCount()
	{
		if(type == Type.LOCKED3)
		{
			return 2;
		}
		else
		if(type == Type.LOCKED2)
		{
			return 2;
		}	
		return 1;
	}
	
	private ObjectMatch3Item GetNext()
	{
		if(item != null)
		{
			ObjectMatch3Item im = item.GetComponent<ObjectMatch3Item>();
			if(im != null && im.next != null)
			{
				return im.next.GetComponent<ObjectMatch3Item>();
			}
		}
		return null;
	}

	public override Match3Result OnBurn()
	{
		return OnNearBurn ();
	}

	/// <summary>
	/// Both branches report this item in the result. A removal returns this object, and a stage
	/// change also returns it because the old object has left the cell.
	/// </summary>
	public override Match3Result OnNearBurn()
	{
		ObjectMatch3Item im = GetNext();
		
		lastNearBurnTime = Time.time;
		if(im == null)
		{
			if(cell != null)
			{
				cell.EjectItem();
			}		
			List<Match3Item> items = new List<Match3Item>();
			items.Add(this);			
			return new Match3Result()
			{
				items = items
			};
		}
		else
		{
			Match3Cell cell2 = cell;
			// Ejects first so the cell is free, then puts the new stage's GameObject into the same
			// cell. This path expects cell to be set.
			cell2.EjectItem();
			GameObject g2 = UnityEngine.Object.Instantiate(im.gameObject) as GameObject;
			cell2.AddItem(g2);		
			// Forces unit scale whatever scale the copied object had.
			g2.transform.localScale = Vector3.one;				

			AudioClip clip = GetItemOM3().dropOutAudio;
			cell2.matrix.playAudio(clip);

			Match3Result result = new Match3Result();
			result.items = new List<Match3Item>();
			result.items.Add(this);	
			return result;
		}
	}
	#endregion
}

/// <summary>
/// Cycling trigger: each tick advances its state, wrapping to the start via ResetSprite. A burn
/// only removes it while it is in its last state and otherwise pushes it one state forward.
/// </summary>
public class Match3Item_Trigger : Match3Item {
	
	private float lastTicTime = -1;
	
	public Match3Item_Trigger()
	{
	}
	
	#region VIRTUAL
	
	public override bool IsCombinable()
	{			
		return false;
	}
	
	public override bool IsTouchable()
	{			
		return false;
	}
	
	public override bool IsMovable()
	{
		return false;
	}	
	
	public override Match3Result OnBurn()
	{
		return OnNearBurn ();
	}
	
	private ObjectMatch3Item GetNext()
	{
		if(item != null)
		{
			ObjectMatch3Item im = GetItemOM3 ();
			if(im != null && im.next != null)
			{
				return im.next.GetComponent<ObjectMatch3Item>();
			}
		}
		return null;
	}
	
	public override Match3Result OnNearBurn()
	{
		ObjectMatch3Item im = GetItemOM3 ();
		Debug.Log("Trigger: OnNearBurn ready="  + (im != null && im.IsLastState ()));
		
		if(im != null && im.IsLastState())
		{
			if(cell != null)
			{
				cell.EjectItem();
			}
			List<Match3Item> items = new List<Match3Item>();
			items.Add(this);			
			return new Match3Result()
			{
				items = items
			};
		}
		else
		{
			if(im != null)
			{
				im.SetNextState();
			}
		}
		return null;
	}
	
	
	public override Match3Result TicStep()
	{
		lastTicTime = Time.time;
		bool next = GetItemOM3().SetNextState();
		if(!next)
		{
			GetItemOM3().ResetSprite();
		}
		return null;
	}
	#endregion
}

#endregion
