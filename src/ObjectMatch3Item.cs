/*
 * Drives one touchable match-3 piece on the board: Update_This follows the finger, onItemSlide
 * previews either a swap with the neighbour or a special burn, and onItemRelease commits the move
 * through the board matrix or tweens the piece back to its cell. Animation is two-step: SetState
 * only records the state, and UpdateAnimation starts that state's clip once nothing is playing.
 * Burn effects spawn copies of the piece and tween them away, then BurnCompleteSet deletes the
 * whole group. DropOut and Dry remove the piece by fading, exploding or flying it off before
 * Delete, and SetSprite steps through the sprites list for pieces with several states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hooks into TouchObject through onTouchAction, which starts a drag, and Update_This, which runs
/// every frame; subclasses extend it through Init, doItemSlide, doPassiveSlide and UpdateAnimation.
/// </summary>
public class ObjectMatch3Item : TouchObject
{
	/// <summary>
	/// GetClip has clips only for IDLE, PULSE, PREPARE, LANDING and STUNNING, so APPEAR and ATTACK
	/// play nothing from UpdateAnimation.
	/// </summary>
	public enum State
	{
		IDLE,
		PULSE,
		PREPARE,
		LANDING,
		STUNNING,
		APPEAR,
		ATTACK
	}
	
	/// <summary>
	/// Base duration of every Activate_* tween; the line and cross variants scale it by the share
	/// of the distance to the target still to travel.
	/// </summary>
	public const float ACTION_TIME = 0.5f;
	/// <summary>
	/// Duration of the linear return to Match3Cell.ITEM_PLACE in GoBack.
	/// </summary>
	public const float ITEM_MOVE_TIME = 0.2f;
	/// <summary>
	/// Duration of each DropOut variant before DropOutComplete deletes the piece.
	/// </summary>
	public const float DROP_OUT_TIME = 0.5f;
	
	public Sprite icon;
	/// <summary>
	/// Returned by GetItemOutFly; the piece's own GameObject is used when it is unset.
	/// </summary>
	public GameObject itemOutFly;
	/// <summary>
	/// Looked up by name through ResourceManager first and instantiated directly only when no
	/// prefab of that name is found.
	/// </summary>
	public SFX actionEffectProto;
	/// <summary>
	/// Scene objects thrown by Explode; a non-empty array makes DropOut explode instead of flying
	/// the piece upward.
	/// </summary>
	public GameObject[] pieces;
	public Vector3 outFlyScaleTo = Vector3.one;
	/// <summary>
	/// Pieces get a speed between half this value and the full value, and their torque is scaled by
	/// it.
	/// </summary>
	public float pieceSpeed = 600f;
	/// <summary>
	/// Each piece lives this long, varied randomly by up to 10 percent either way.
	/// </summary>
	public float pieceLifeTime = 2f;
	/// <summary>
	/// When false, vertical drags of a burn piece only scrub the prepare clip, without turning the
	/// piece by 90 degrees.
	/// </summary>
	public bool rotateOnPrepare = true;
	
	//audio
	public AudioClip harvestAudio;
	public AudioClip dropOutAudio;
	public AudioClip audioAppear;
	public AudioClip audioAttack;
	
	//animation
	public AnimationClip clipBase;
	public AnimationClip clipPulse;
	public AnimationClip clipLanding;
	public AnimationClip clipPrepare;
	/// <summary>
	/// UpdateAnimation picks one of these at random for IDLE about half the time; clipBase is used
	/// the rest of the time.
	/// </summary>
	public AnimationClip[] clipsIdle;
	public AnimationClip clipStunning;
	public AudioClip audioStunning;
	
	/// <summary>
	/// Prefab instance that Dry puts into the cell in place of this piece.
	/// </summary>
	public GameObject dry;
	public GameObject next;
	
	public Match3Item.Type type = Match3Item.Type.NONE;
	/// <summary>
	/// Ordered visual states; sprite_curr_index points into it.
	/// </summary>
	public List<Sprite> sprites = null;
	public SpriteRenderer spriteRenderer = null;
	/// <summary>
	/// Board-logic counterpart; when null the piece is never movable and getCell returns null.
	/// </summary>
	public Match3Item itemMatch3 = null;
	
	/// <summary>
	/// Raised only when a piece with a burn type is released far enough to burn.
	/// </summary>
	public event Action<ObjectMatch3Item> OnItemActivated;
	
	/// <summary>
	/// Cell the piece was ejected from in onItemRelease, so ShowTraceCells can still find the grid
	/// after getCell stops returning it.
	/// </summary>
	private Match3Cell cellEjected = null;
	
	/// <summary>
	/// Holds the NULL_VECTOR2 sentinel until the first valid touch point of a drag, which then
	/// becomes the origin for all slide deltas.
	/// </summary>
	private Vector2 startTouchPos = NULL_VECTOR2;
	/// <summary>
	/// Axis locked on the first slide past the dead zone and kept until release, so a drag can't
	/// switch from horizontal to vertical.
	/// </summary>
	private Vector2 dir = Vector2.zero;
	
	private bool isTouched = false;
	/// <summary>
	/// True while the GoBack tween runs; onTouchAction refuses new drags during it.
	/// </summary>
	private bool isMoving = false;
	
	private float lastStateTime = -1f;
	/// <summary>
	/// A value of -1 disables it; a positive time makes Update_This call PlayLanding once that time
	/// is reached.
	/// </summary>
	private float checkLandingTime = -1f;
	
	private State animState = State.IDLE;
	/// <summary>
	/// The new modifier hides the inherited Component.collider member; the value is read once in
	/// Awake.
	/// </summary>
	private new Collider collider;
	private int sprite_curr_index = 0;
	/// <summary>
	/// One-shot guard, so Activate can run at most once per piece.
	/// </summary>
	private bool isActivated = false;
	
	protected Animation anime = null;
	
	/// <summary>
	/// Non-null while cells are highlighted, which also stops onItemSlide from computing a new
	/// trace during the same drag.
	/// </summary>
	private List<Match3Cell> cellsTrace = null;
	/// <summary>
	/// Last slide beyond the dead zone in parent-local units. It keeps that value if the finger
	/// comes back inside the dead zone, and it is read by IsItemMoved and for the burn direction.
	/// </summary>
	private Vector2 slideDV = Vector2.zero;
	
	/// <summary>
	/// Neighbour chosen on the first qualifying slide and cached until release.
	/// </summary>
	private ObjectMatch3Item itemPassive = null;
	
	private bool flipped = false;
	/// <summary>
	/// Set by GoBack; decides whether GoBackComplete schedules a landing animation.
	/// </summary>
	private bool doCheckLandingTime = true;
	
	/// <summary>
	/// Parent for exploded pieces; Awake sets it to the piece's own parent and DropOut(Transform)
	/// can replace it.
	/// </summary>
	private Transform pieceParent;
	
	/// <summary>
	/// Maps an item type to its resource name; any type without a case, NONE included, gets null.
	/// </summary>
	public static string GetSkin( Match3Item.Type type )
	{
		switch (type) {
		case Match3Item.Type.EGGPLANT:		return "item-eggplant";
			
		case Match3Item.Type.BARASH:		return "pers-barash";
		case Match3Item.Type.BIBI:			return "pers-bibi";
		case Match3Item.Type.CATERPILLAR:	return "enemy-caterpillar";
		case Match3Item.Type.EZHIK:			return "pers-ezhik";
		case Match3Item.Type.FROG:			return "enemy-frog";
		case Match3Item.Type.KAR:			return "pers-kar";
		case Match3Item.Type.KROSH:			return "pers-krosh";
		case Match3Item.Type.LEAF:			return "item-leaf";
		case Match3Item.Type.LOS:			return "pers-los";
		case Match3Item.Type.NUSHA:			return "pers-nusha";
		case Match3Item.Type.PIN:			return "pers-pin";
		case Match3Item.Type.PUMPKIN:		return "item-pumpkin";
		case Match3Item.Type.SOVA:			return "pers-sova";
		case Match3Item.Type.SQUASH:		return "item-squash";
		case Match3Item.Type.STONE:			return "item-stone";
		case Match3Item.Type.STRAWBERRY:	return "item-strawberry";
		case Match3Item.Type.BLUEBERRY:		return "item-blueberry";
		case Match3Item.Type.WATERMELON:	return "item-watermelon";
			
		case Match3Item.Type.LOCKED1:		return "item-locked1";
		case Match3Item.Type.LOCKED2:		return "item-locked2";
		case Match3Item.Type.LOCKED3:		return "item-locked3";
		case Match3Item.Type.BOSS_FROG:		return "boss-frog";
		case Match3Item.Type.BOSS_PLANT:	return "boss-plant";
		case Match3Item.Type.BOSS_CAT:		return "boss-caterpillar";
			
		case Match3Item.Type.BEATLE:		return "item-beatle";
		case Match3Item.Type.CHERRY:		return "item-cherry";
		case Match3Item.Type.TOMATO:		return "item-tomato";
		case Match3Item.Type.FLOWER:		return "item-flower";
		case Match3Item.Type.CARROT_GROUND:	return "item-carrot-ground";
		case Match3Item.Type.KROT_GROUND:	return "item-krot-ground";
		case Match3Item.Type.TRIGGER:		return "item-trigger";
		case Match3Item.Type.CRYSTALL:		return "item-crystall";
		case Match3Item.Type.BEATLE_RED:	return "enemy-beatle-red";
		case Match3Item.Type.BEATLE_GREEN:	return "enemy-beatle-green";
		case Match3Item.Type.UNDERGROUND_DOOR: return "item-underground-door";
			
		case Match3Item.Type.CELL_GRASS_1: return "cell-grass-1";
		case Match3Item.Type.CELL_GRASS_2: return "cell-grass-2";
		}
		
		return null;	
	}
	
	public static GameObject GetItemIcon(Match3Item.Type type)
	{
		var itemSkin = GetSkin(type);
		
		// Tries the icons folder first and falls back to the full item prefab from GetItemProto
		// when no icon exists.
		GameObject iconProto = Resources.Load("match3-icons/" + itemSkin) as GameObject;
		
		if(iconProto == null)
		{
			iconProto = GetItemProto(type);
		}
		
		return iconProto;
	}
	
	public static GameObject GetItemProto(Match3Item.Type type)
	{
		var itemSkin = GetSkin(type);

		var proto = Resources.Load("match3-items/" + itemSkin) as GameObject;

		return proto;
	}
	
	/// <summary>
	/// SetState with no Animation yet creates one through GetAnimation, so anime is set from here
	/// on. SetSprite(0) shows the first sprite when the list has any.
	/// </summary>
	void Awake()
	{
		Init();
		
		collider = GetComponent<Collider>();
		
		SetState( State.IDLE, true );
		SetSprite( 0 );
		pieceParent = transform.parent;
	}
	
	protected virtual void Init()
	{
		
	}
	
	public bool HasCollider()
	{
		if ( collider != null ) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Finds or adds an Animation component, so callers that index anime by clip name always get a
	/// component.
	/// </summary>
	protected Animation GetAnimation()
	{
		if ( anime == null ) {
			anime = GetComponent<Animation>();
			if ( anime == null ) {
				anime = gameObject.AddComponent<Animation>();
			}
		}
		return anime;
	}
		
	public GameObject GetItemOutFly()
	{
		if ( itemOutFly != null ) {
			return itemOutFly;
		}
		return gameObject;
	}
	
	/// <summary>
	/// Only records the state and its start time; the clip itself is started later by
	/// UpdateAnimation. With now true, a playing clip is stopped and its time moved to the end so
	/// the next clip starts at once. With now false, the current clip runs out first.
	/// </summary>
	public void SetState( State animState, bool now )
	{
		this.animState = animState;
		lastStateTime = Time.time;
		
		if ( now || anime == null ) {
			
			if ( anime == null ) {
				anime = GetAnimation();

			} else if ( anime.isPlaying ) {
				anime.Stop();
				
				AnimationState animationState = anime[anime.clip.name];
				animationState.time = animationState.length;
			}
		}
	}
	
	/// <summary>
	/// For IDLE, the integer Random.Range(-1, 1) returns -1 or 0, so the &gt;= 0 test sends about
	/// half of the calls to clipBase and the rest to a random entry of clipsIdle.
	/// </summary>
	private AnimationClip GetClip(State state)
	{
		switch (state) {
		case State.STUNNING: 	return clipStunning;
		case State.LANDING: 	return clipLanding;
		case State.PREPARE: 	return clipPrepare;
		case State.PULSE: 		return clipPulse;
		case State.IDLE: {
			if ( clipsIdle == null || clipsIdle.Length < 1 || UnityEngine.Random.Range(-1, 1) >= 0 ) {
				return clipBase;
			}
			int r = UnityEngine.Random.Range( 0, clipsIdle.Length );
			return clipsIdle[r];
		}
		}
		return null;
	}
	
	public bool IsMovable()
	{
		if ( itemMatch3 != null ) {
			return itemMatch3.IsMovable();
		}
		return false;
	}
	
	private Match3Cell getCell()
	{
		if ( itemMatch3 != null ) {
			return itemMatch3.cell;
		}
		return null;
	}
	
	/// <summary>
	/// A drag starts only if no drag is running, the piece is movable and it isn't returning to its
	/// cell. Its cell is notified and the prepare clip is queued right away.
	/// </summary>
	protected override void onTouchAction()
	{
		if ( !isTouched && IsMovable() && !isMoving ) {
			
			isTouched = true;

			if ( getCell() != null ) {
				getCell().onItemTouch();
			}
			
			SetState( State.PREPARE, true );
		}
	}
	
	/// <summary>
	/// dv is the raw touch offset from the drag start. Nothing moves until it is longer than 20
	/// units, and the vector is then converted into the parent's local space.
	/// </summary>
	private void onItemSlide( Vector2 dv )
	{
		if ( getCell() != null ) {
			
			const float MIN_SLIDE = 20f;

			if ( dv.magnitude > MIN_SLIDE ) {
				
				dv = (Vector2)( transform.parent.InverseTransformVector( dv ) );
				slideDV = dv;
				
				if ( dir == Vector2.zero ) {
					// On a tie between the axes the drag locks vertical.
					dir = Mathf.Abs( dv.x ) > Mathf.Abs( dv.y ) ? Vector2.right : Vector2.up;
				}
				
				// Projects the drag onto the locked axis and clamps it to one cell. Example: with
				// dir right, a cell 64 wide and dv (100, 10), dv2 becomes (64, 0).
				Vector2 dv2 = dv.x * dir.x * Vector2.right + dv.y * dir.y * Vector2.up;
				dv2.x = Mathf.Sign( dv2.x ) * Mathf.Min( Mathf.Abs( dv2.x ), getCell().GetSize().x );
				dv2.y = Mathf.Sign( dv2.y ) * Mathf.Min( Mathf.Abs( dv2.y ), getCell().GetSize().y );

				doItemSlide( dv2 );
				doPassiveSlide( dv2 );
				
				if ( cellsTrace == null ) {
					ShowTraceCells( dv2 );
				}
				
			} else if ( cellsTrace != null ) {
				// Dragging back inside the dead zone removes the highlight, and the next
				// qualifying slide builds a new one.
				HideTraceCells( 0.5f );
			}
		}
	}
	
	/// <summary>
	/// Highlights the cells the burn would reach. Grid rows run against world y, so an upward drag
	/// (dv.y &gt; 0) gives dj = -1. A tie between the axes counts as vertical.
	/// </summary>
	public void ShowTraceCells( Vector2 dv )
	{
		if ( cellsTrace == null ) {
			
			Match3Cell cell = getCell();
			// After ejection the item no longer reports this cell, so the cell remembered in
			// cellEjected is used instead.
			if ( cell == null ) {
				cell = cellEjected;
			}
			
			if ( cell != null ) {
				
				Index ind = cell.GetIndex();
				
				int di = 0;
				int dj = 0;
				
				if ( Mathf.Abs( dv.x ) > Mathf.Abs( dv.y ) ) {
					di = (int)Mathf.Sign( dv.x );
				} else {
					dj = -(int)Mathf.Sign( dv.y );
				}
				
				cellsTrace = cell.matrix.GetCells( ind.i, ind.j, di, dj, cell.GetBurnType(), false );
				
				if ( cellsTrace != null ) {
					foreach( Match3Cell c in cellsTrace ) {
						c.Select( true, 0 );
					}
				}
			}
		}
	}
	
	public void HideTraceCells( float dt )
	{
		if ( cellsTrace != null ) {
			foreach( Match3Cell c in cellsTrace ) {
				c.Select( false, dt );
			}
		}
		cellsTrace = null;
	}
	
	/// <summary>
	/// Turns the sign of each axis into a neighbouring index, with positive y meaning the row above
	/// (j - 1). The dv2 from onItemSlide has one zero axis, so only the four direct neighbours come
	/// out of it. Negative indices give null, and it needs getCell to be non-null.
	/// </summary>
	private ObjectMatch3Item getItemPassive( Vector2 dv )
	{
		Index ind = getCell().GetIndex();
		
		int i = -1;
		int j = -1;
		
		if ( dv.x > 0 ) {
			i = ind.i + 1;
		}
		if ( dv.x < 0 ) {
			i = ind.i - 1;
		}
		if ( dv.x == 0 ) {
			i = ind.i;
		}
		
		if ( dv.y > 0 ) {
			j = ind.j - 1;
		}
		if ( dv.y < 0 ) {
			j = ind.j + 1;
		}
		if ( dv.y == 0 ) {
			j = ind.j;
		}
		
		if ( i >= 0 && j >= 0 ) {
			Match3Cell cell = getCell().matrix.GetCell(i, j);
			if ( cell != null && cell.GetItemMatch3() != null && cell.GetItemMatch3().item != null ) {
				return cell.GetItemMatch3().item.GetComponent<ObjectMatch3Item>();
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Only plain pieces without a burn type swap: the neighbour is shifted by the opposite offset
	/// so the two pieces preview trading places.
	/// </summary>
	protected virtual void doPassiveSlide( Vector2 dv )
	{
		if ( itemMatch3.GetBurnType() == Match3Action.BurnType.NONE ) {
			
			if ( itemPassive == null ) {
				itemPassive = getItemPassive( dv );
			}
			
			if ( itemPassive != null && itemPassive.IsMovable() ) {
				Vector3 lp = new Vector3( -dv.x, -dv.y, itemPassive.transform.localPosition.z );
				itemPassive.transform.localPosition = lp;
			}
		}
	}
	
	private void FlipX()
	{
		Vector3 tempScale = transform.localScale;
		tempScale.x *= -1;
		transform.localScale = tempScale;
	}
	
	/// <summary>
	/// Burn pieces with a prepare clip scrub it instead of moving. Burn pieces without one lean
	/// back to 30 percent of the drag, opposite to it. Plain pieces follow the drag exactly. Both
	/// moving cases add -2 on z.
	/// </summary>
	protected virtual void doItemSlide( Vector2 dv2 )
	{
		if ( itemMatch3.GetBurnType() != Match3Action.BurnType.NONE ) {
			if ( clipPrepare != null ) {
				if ( animState != State.PREPARE ) {
					SetState(State.PREPARE, true);
				} else {
					// Scrubbing starts only once UpdateAnimation has made the prepare clip the
					// current one. Until then the PREPARE state is only recorded.
					if ( anime.clip == clipPrepare ) {
						if ( dv2.x < 0 && !flipped ) {
							FlipX();
							flipped = true;
						} 
						if ( dv2.x >= 0 && flipped ) {
							FlipX();
							flipped = false;
						}
						
						if ( dv2.y != 0 && rotateOnPrepare ) {
							float angle = dv2.y > 0 ? 90f : -90f;
							
							transform.rotation = Quaternion.AngleAxis( angle, Vector3.forward );
						} else {
							transform.rotation = Quaternion.AngleAxis( 0f, Vector3.forward );
						}
						
						// The clip time tracks drag length over the cell diagonal. Example: with a
						// 64x64 cell (diagonal about 90.5) and dv2 (32, 0), a is about 0.35. Speed
						// 0 freezes the clip at that frame.
						float a = Mathf.Min( 1f, dv2.magnitude/getCell().GetSize().magnitude );
						AnimationState animationState = anime[anime.clip.name];
						animationState.time = (anime.clip.length) * (a);
						animationState.speed = 0;
					}
				}
			} else {
				transform.localPosition = -(Vector3)( dv2 ) * 0.3f + Vector3.back * 2f;
			}
		} else {
			transform.localPosition = (Vector3)( dv2 ) + Vector3.back * 2f;
		}
	}
	
	private void onItemRelease()
	{
		// Returns to idle right away and restores speed 1, which undoes the speed of 0 set while
		// scrubbing.
		SetState( State.IDLE, true );
		ObjBase.SetAnimationSpeed( anime, 1f );
		
		Match3Result match3result = null;
		
		System.Action<Match3Result> burnComplete = null;
		
		if ( getCell() != null ) {
			
			// Taken before any ejection below, so the original cell's handler receives the burn
			// result at the end.
			burnComplete = getCell().onItemRelease;
		}
		
		HideTraceCells( 0.5f );
		
		if ( IsItemMoved() ) {
			
			Match3Action.BurnType burnType = itemMatch3.GetBurnType();
			
			if ( burnType != Match3Action.BurnType.NONE ) {
				
				// Direction in grid terms. Example: an upward drag with slideDV.y = 50 gives dj =
				// -1. Activate then flips y back for ShowTraceCells, and Activate_Line sends the
				// piece up to y = 800.
				Index ind = getCell().GetIndex();
				
				int di = 0;
				int dj = 0;
				
				if ( Mathf.Abs( slideDV.x ) > Mathf.Abs( slideDV.y ) ) {
					di = (int)Mathf.Sign( slideDV.x );
					dj = 0;
				} else {
					di = 0;
					dj = -(int)Mathf.Sign( slideDV.y );
				}
				
				Match3Cell cell = getCell();
				
				// The piece leaves its cell before the matrix burns, and Activate then animates it
				// with the items that burned.
				itemMatch3 = cell.EjectItem();
				cellEjected = cell;
				match3result = cell.matrix.Burn( ind.i, ind.j, di, dj, burnType, false );
				
				List<Match3Item> items = match3result != null ? match3result.items : null;
				Activate( new Vector2( di, dj ), items, false );
				
				if ( OnItemActivated != null ) {
					OnItemActivated( this );
				}
				
			} else if ( itemPassive != null ) {
				
				Match3Cell c2 = getCell();
				Match3Cell c1 = itemPassive.getCell();
				
				if ( c1.IsItemMovable() ) {
					// Cross-links both pieces into each other's cells before the matrix checks for
					// matches on the two cells.
					c2.AddItem( itemPassive.itemMatch3 );
					c1.AddItem( itemMatch3 );
					
					match3result = getCell().matrix.Burn( new Match3Cell[]{ c2, c1 } );
					
					// No match undoes the swap by relinking the original pieces, and both tween
					// home without a landing animation.
					if ( match3result == null || match3result.items == null || match3result.items.Count < 1 ) {
						c2.LinkItem( itemMatch3 );
						c1.LinkItem( itemPassive.itemMatch3 );
						
						GoBack( false );
						itemPassive.GoBack( false );
						
						Debug.Log("--- nothing to burn");
					}
				} else {
					itemPassive.GoBack( false );
					GoBack( false );	
				}
				
			} else {
				// A plain piece with no neighbour to swap with returns with the landing check on.
				GoBack();
			}
		} else {
			
			if ( itemPassive != null ) {
				itemPassive.GoBack( false );
			}
			
			GoBack( false );
		}
		
		// Clears drag state after every branch so the next touch starts fresh; the cell callback
		// then gets the result, which can be null.
		dir = Vector2.zero;
		slideDV = Vector2.zero;
		itemPassive = null;

		if ( burnComplete != null )
			burnComplete(match3result);
	}
	
	/// <summary>
	/// Counts as moved once either axis reaches half a cell. Example: with a 64x64 cell, slideDV
	/// (32, 5) qualifies and (31, 31) doesn't.
	/// </summary>
	private bool IsItemMoved()
	{
		Match3Cell cell = getCell();
		if ( cell != null ) {
			Vector3 slideDV3 = (Vector3)slideDV;
			if ( Mathf.Abs(slideDV3.x) >= cell.GetSize().x/2f || Mathf.Abs(slideDV3.y) >= cell.GetSize().y/2f ) {
				return true;
			}
		}
		return false;
	}
	
	public void GoBack()
	{
		GoBack( true );
	}
	
	/// <summary>
	/// Any pending landing is cancelled so it can't fire while the piece is still in flight.
	/// isMoving blocks new touches until GoBackComplete runs.
	/// </summary>
	public void GoBack( bool checkTime )
	{
		doCheckLandingTime = checkTime;
		
		isMoving = true;
		
		checkLandingTime = -1;
		
		iTween.MoveTo( gameObject, iTween.Hash(
			"position", Match3Cell.ITEM_PLACE,
			"time", ITEM_MOVE_TIME,
			"easetype", "linear",
			"islocal", true,
			"oncomplete", "GoBackComplete" 
			));
	}
	
	/// <summary>
	/// iTween calls this by name. It snaps to the exact slot, and when requested it schedules
	/// PlayLanding for roughly one frame later through Update_This.
	/// </summary>
	private void GoBackComplete()
	{
		transform.localPosition = Match3Cell.ITEM_PLACE;
		isMoving = false;
		
		if ( doCheckLandingTime ) {
			checkLandingTime = Time.time + Time.deltaTime * 1f;
		}
	}
	
	/// <summary>
	/// Receives the object array passed as oncompleteparams by the Activate_* variants and deletes
	/// every copy together with this piece.
	/// </summary>
	private void BurnCompleteSet( GameObject[] items )
	{
		foreach( GameObject item in items ) {
			BurnComplete( item );
		}
		
		HideTraceCells( 1f );
	}
	
	private void BurnComplete(GameObject item)
	{
		if ( item != null ) {
			// Stops the object's own tweens before it is deleted.
			iTween.Stop( item );
			ObjBase.Delete(item);
		}
	}

	void ShowActionEffect( Vector2 dv )
	{
		if ( actionEffectProto != null ) {

			// Vector2.Angle is unsigned (0 to 180), so a downward dv takes a negative angle to
			// cover the full circle.
			float angle = Vector2.Angle( Vector2.right, dv );
			
			if ( dv.y < 0 ) {
				angle *= -1f;
			}
			
			SFX sfx = null;
			GameObject proto = ResourceManager.GetPrefab(actionEffectProto.name);
			if (proto != null) {
				GameObject go = GameObject.Instantiate(proto) as GameObject;	
				sfx = go.GetComponent<SFX>();
			} else {
				sfx = GameObject.Instantiate( actionEffectProto );
			}

			sfx.transform.SetParent( transform.parent );
			sfx.transform.position = transform.position + Vector3.back * 5f;
			sfx.transform.rotation = Quaternion.AngleAxis( angle, Vector3.back );
			sfx.Play();
		}
	}
	
	/// <summary>
	/// Runs once per piece. dv is first reduced to a unit axis vector, with ties going vertical,
	/// and extra picks a wider effect for each burn type. Burn types without a case, or a null
	/// itemMatch3, start no tween, so BurnCompleteSet never deletes the piece.
	/// </summary>
	public void Activate(Vector2 dv, List<Match3Item> items, bool extra)
	{
		if ( !isActivated ) {
			
			// The y flip turns grid direction back into drag direction, which ShowTraceCells
			// expects.
			ShowTraceCells( new Vector2( dv.x, -dv.y ) );
			ShowActionEffect( dv );
			
			SoundManagerSingle.PlaySound(audioAttack);
			
			// iTween looks up this method by name on the oncompletetarget object.
			const string onComplete = "BurnCompleteSet";
			
			isActivated = true;
			// Stops any running tween, such as the GoBack return, so its completion can't snap the
			// piece back into its slot during the effect.
			iTween.Stop(gameObject);
			
			iTween itw = gameObject.GetComponent<iTween>();
			if ( itw != null ) {
				DestroyImmediate( itw );
				Debug.LogWarning( name + " HAS ITWEEN!" );
			}
			
			if ( Mathf.Abs( dv.x ) > Mathf.Abs( dv.y ) ) {
				dv.x = Mathf.Sign( dv.x );
				dv.y = 0;
			} else {
				dv.x = 0;
				dv.y = Mathf.Sign( dv.y );
			}
			
			if ( itemMatch3 != null ) {
				
				Match3Action.BurnType burnType = itemMatch3.GetBurnType();
				
				switch ( burnType ) {
				case Match3Action.BurnType.LINE_FORWARD:
					if ( !extra ) {
						Activate_Line( dv, onComplete );
					} else {
						Activate_LineTotal( dv, onComplete );
					}
					break;
				case Match3Action.BurnType.LINE_FORWARD3:
					if ( !extra ) {
						Activate_Line( dv, onComplete );
					} else {
						Activate_LineTotal( dv, onComplete );
					}
					break;
				case Match3Action.BurnType.CROSS1:
					Activate_Cross( dv, onComplete );
					break;
				case Match3Action.BurnType.CROSS3:
					Activate_Cross( dv, onComplete );
					break;
				case Match3Action.BurnType.LINE_TOTAL:
					if ( !extra ) {
						Activate_LineTotal( dv, onComplete );
					} else {
						Activate_Cross( dv, onComplete );
					}						
					break;
				case Match3Action.BurnType.LINE_TOTAL3:
					if ( !extra ) {
						Activate_LineTotal( dv, onComplete );
					} else {
						Activate_Cross( dv, onComplete );
					}						
					break;
				case Match3Action.BurnType.SAME:	Activate_Same( items, onComplete );
					break;
				case Match3Action.BurnType.RANGE3:	Activate_Rect3( items, onComplete );
					break;
				case Match3Action.BurnType.RECT3:	Activate_Rect3( items, onComplete );
					break;
				case Match3Action.BurnType.LINE_T:
					if ( !extra ) {
						Activate_Line( dv, onComplete );
					} else {
						Activate_LineTotal( dv, onComplete );
					}		
					break;
				}
			}
			
		} else {
			Debug.LogWarning( name + " ALREADY ACTIVATED!" );
		}
	}
	
	/// <summary>
	/// A copy flies to one end of the drag axis and the original to the other end, both fading out.
	/// Example: at x = 200, the targets 800 and -800 take 0.5 × 600/800 = 0.375 and 0.5 × 1000/800
	/// = 0.625 seconds.
	/// </summary>
	private void Activate_LineTotal( Vector2 dv, string onCompleteAction )
	{
		float time = ACTION_TIME;
		
		Vector3 toPlace1 = transform.position;
		Vector3 toPlace2 = transform.position;
		
		if ( dv.x != 0 ) {
			toPlace1.x = 800;
			toPlace2.x = -800;
		} 
		if ( dv.y != 0 ) {
			toPlace1.y = -800;
			toPlace2.y = 800;
		} 
		
		GameObject copy = GameObject.Instantiate( gameObject, transform.position, transform.rotation ) as GameObject;
		copy.transform.parent = gameObject.transform.parent;
		
		float time1 = time * ( ( (Vector2)( transform.position - toPlace1 ) ).magnitude / ( (Vector2)toPlace1 ).magnitude );
		float time2 = time * ( ( (Vector2)( transform.position - toPlace2 ) ).magnitude / ( (Vector2)toPlace2 ).magnitude );
		
		// The original always takes the longer trip, because its completion deletes both objects
		// and must not cut the copy's flight short.
		if ( time2 < time1 ) {
			
			float tmpTime = time2;
			
			Vector3 tmpPlace = toPlace2;
			
			time2 = time1;
			toPlace2 = toPlace1;
			time1 = tmpTime;
			toPlace1 = tmpPlace;
		}
		
		iTween.MoveTo( copy, iTween.Hash(
			"position", toPlace1,
			"time", time1,
			"easetype", "linear"
			));
		
		iTween.FadeTo( copy, iTween.Hash(
			"alpha", 0,
			"time", time1,
			"easetype", "linear"
			));
		
		iTween.MoveTo( gameObject, iTween.Hash(
			"position", toPlace2,
			"time", time2,
			"easetype", "linear",
			"oncompletetarget", gameObject, 
			"oncomplete", onCompleteAction, 
			"oncompleteparams", new GameObject[]{ gameObject, copy }
			));
		
		iTween.FadeTo( gameObject, iTween.Hash(
			"alpha", 0,
			"time", time2,
			"easetype", "linear"
			));
	}
	
	/// <summary>
	/// Flies the piece off to the edge in the drag direction while it fades. The time is scaled by
	/// the remaining distance over the magnitude of the target position.
	/// </summary>
	private void Activate_Line( Vector2 dv, string onCompleteAction )
	{
		float time = ACTION_TIME;
		
		Vector3 toPlace = transform.position;
		
		if ( dv.x != 0 ) {
			toPlace.x = 800 * Mathf.Sign( dv.x );
		} 
		if ( dv.y != 0 ) {
			toPlace.y = -800 * Mathf.Sign( dv.y );
		} 
		
		float time1 = time * ( ( transform.position - toPlace ).magnitude / toPlace.magnitude );
		
		iTween.MoveTo( gameObject, iTween.Hash(
			"position", toPlace,
			"time", time1,
			"easetype", "linear",
			"oncompletetarget", gameObject, 
			"oncomplete", onCompleteAction, 
			"oncompleteparams", new GameObject[]{ gameObject }
			));
		
		iTween.FadeTo( gameObject, iTween.Hash(
			"alpha", 0,
			"time", time1,
			"easetype", "linear"
			));
	}
	
	/// <summary>
	/// dv isn't used here; the effect always goes in all four directions. Steps 0 to 3 give (1,0),
	/// (0,1), (-1,0) and (0,-1) from cos and sin, with y negated. Three copies fly first, and the
	/// original goes last and carries the completion that deletes all four.
	/// </summary>
	private void Activate_Cross( Vector2 dv, string onCompleteAction  )
	{
		float time = ACTION_TIME;
		List<GameObject> list = new List<GameObject>();
		
		for ( int i = 0; i <= 3; i ++ ) {
			
			Vector3 toPlace = transform.position;
			
			float dxSgn = Mathf.Cos(Mathf.PI/2f * i);
			float dySgn = Mathf.Sin(Mathf.PI/2f * i);
			
			toPlace.x = toPlace.x * ( 1 - Mathf.Abs(dxSgn) ) + dxSgn * 800;
			toPlace.y = toPlace.y * ( 1 - Mathf.Abs(dySgn) ) - dySgn * 800;
			
			float time1 = time * ( ( transform.position - toPlace ).magnitude / toPlace.magnitude );
			
			GameObject copy = gameObject;
			
			if ( i == 3 ) {
				list.Add( gameObject );
				iTween.MoveTo( copy, iTween.Hash(
					"position", toPlace,
					"time", time1,
					"easetype", "linear",
					"oncompletetarget", gameObject, 
					"oncomplete", onCompleteAction, 
					"oncompleteparams", list.ToArray()
					));
			} else {
				copy = GameObject.Instantiate( gameObject, transform.position, transform.rotation ) as GameObject;
				list.Add( copy );
				
				iTween.MoveTo( copy, iTween.Hash(
					"position", toPlace,
					"time", time1,
					"easetype", "linear"
					));
			}
			
			iTween.FadeTo( copy, iTween.Hash(
				"alpha", 0,
				"time", time1,
				"easetype", "linear"
				));
		}
	}
	
	/// <summary>
	/// One copy of the piece flies to each burned item over ACTION_TIME. The original takes the
	/// last entry and holds the completion for the whole group. With a null list the piece just
	/// fades out in place.
	/// </summary>
	private void Activate_Same( List<Match3Item> items, string onCompleteAction  )
	{
		float time = ACTION_TIME;
		List<GameObject> list = new List<GameObject>();
		
		if ( items != null ) {
			for ( int i = 0; i < items.Count; i ++ ) {
				if ( items[i] != null && items[i].item != null ) {
					Vector3 toPlace = items[i].item.transform.position;
					
					float time1 = time;
			
					GameObject copy = gameObject;
			
					if ( i == items.Count - 1 ) {
						list.Add( gameObject );
						iTween.MoveTo( copy, iTween.Hash(
							"position", toPlace,
							"time", time1,
							"easetype", "linear",
							"oncompletetarget", gameObject, 
							"oncomplete", onCompleteAction, 
							"oncompleteparams", list.ToArray()
							));
					} else {
						copy = GameObject.Instantiate( gameObject, transform.position, transform.rotation ) as GameObject;
						list.Add( copy );
				
						iTween.MoveTo( copy, iTween.Hash(
							"position", toPlace,
							"time", time1,
							"easetype", "linear"
							));
					}
			
					iTween.FadeTo( copy, iTween.Hash(
						"alpha", 0,
						"time", time1,
						"easetype", "linear"
						));
				}
			}
		} else {
			iTween.FadeTo( gameObject, iTween.Hash(
				"alpha", 0,
				"time", time,
				"easetype", "linear",
				"oncompletetarget", gameObject, 
				"oncomplete", onCompleteAction, 
				"oncompleteparams", new GameObject[]{ gameObject }
				));
		}
	}
	
	/// <summary>
	/// Copies the prototype at its current pose, runs ObjBase.ClearObject on the copy and tweens it
	/// linearly to posTo.
	/// </summary>
	private GameObject launchTo(GameObject proto, Vector3 posTo, float dt)
	{
		GameObject copy = GameObject.Instantiate( proto, proto.transform.position, proto.transform.rotation ) as GameObject;
		ObjBase.ClearObject( copy );
		iTween.MoveTo( copy, iTween.Hash(
			"position", posTo,
			"time", dt,
			"easetype", "linear"
			));
		return copy;
	}
	
	/// <summary>
	/// Copies fly to the eight border points of the box around this piece and the burned items
	/// while the original fades in place. Example: self at (0,0) with items at (64,0) and (0,-64)
	/// gives corners from (0,-64) to (64,0) and a centre of (32,-32).
	/// </summary>
	private void Activate_Rect3( List<Match3Item> items, string onCompleteAction  )
	{
		float time = ACTION_TIME;
		List<GameObject> list = new List<GameObject>();
		list.Add( gameObject );
		
		if ( items != null ) {
			Vector3 p0 = transform.position;
			float xmin = p0.x;
			float xmax = p0.x;
			float ymin = p0.y;
			float ymax = p0.y;
			
			foreach( Match3Item i in items ) {
				if ( i != null && i.item != null ) {
					Vector3 toPlace = i.item.transform.position;
					xmin = Mathf.Min( xmin, toPlace.x );
					xmax = Mathf.Max( xmax, toPlace.x );
					ymin = Mathf.Min( ymin, toPlace.y );
					ymax = Mathf.Max( ymax, toPlace.y );
				}
			}
			
			float xmid = (xmin + xmax) / 2f;
			float ymid = (ymin + ymax) / 2f;
			
			list.Add( launchTo( gameObject, new Vector3(xmin, ymin, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmid, ymin, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmax, ymin, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmin, ymid, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmax, ymid, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmin, ymax, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmid, ymax, p0.z), time ) );
			list.Add( launchTo( gameObject, new Vector3(xmax, ymax, p0.z), time ) );
		}
		
		iTween.FadeTo( gameObject, iTween.Hash(
			"alpha", 0,
			"time", time,
			"easetype", "linear",
			"oncompletetarget", gameObject, 
			"oncomplete", onCompleteAction, 
			"oncompleteparams", list.ToArray()
			));
	}
	
	/// <summary>
	/// The stun clip and sound start only when entering the state, so repeated calls don't restart
	/// them.
	/// </summary>
	public void PlayStunning()
	{
		if ( animState != State.STUNNING ) {
			
			SetState( State.STUNNING, true );

			if ( getCell() != null && audioStunning != null ) {
				
				getCell().matrix.playAudio( audioStunning );
			}
		}
	}
	
	/// <summary>
	/// Landing never interrupts a stun and never restarts itself.
	/// </summary>
	public void PlayLanding()
	{
		if ( animState != State.LANDING && animState != State.STUNNING ) {
			
			SetState( State.LANDING, true );
			
			if ( getCell() != null ) {
				
				getCell().matrix.playAudio( getCell().audioLanding );
			}
		}
	}
	
	/// <summary>
	/// Without a pulse clip, an ObjectScale component loops the scale toward 1.2 over one second
	/// instead.
	/// </summary>
	public void StartPulse()
	{
		SetState( State.PULSE, true );
		
		if ( clipPulse == null ) {
			
			ObjectScale os = gameObject.GetComponent<ObjectScale>();
			if ( os == null ) {
				os = gameObject.AddComponent<ObjectScale>();
			}
			os.scaleTime = 1;
			os.loop = true;
			os.scaleTo = 1.2f;
			os.Play();
		}
	}
	
	public void StopPulse()
	{
		if ( animState == State.PULSE ) {
			
			if ( clipPulse == null ) {
				
				ObjectScale os = gameObject.GetComponent<ObjectScale>();
				if ( os != null ) {
					os.Stop();
				}
			}
			
			// With now false, the current clip finishes before idle takes over.
			SetState( State.IDLE, false );
		}
	}
	
	/// <summary>
	/// Needs both a dry prefab and a cell. The replacement takes the cell at once and fades in over
	/// 0.5 s while this piece fades out and is deleted.
	/// </summary>
	public void Dry()
	{
		if ( dry != null && getCell() != null ) {
			GameObject dryNEW = GameObject.Instantiate( dry, transform.position, transform.rotation ) as GameObject;
			
			Match3Cell cell = getCell();
			
			cell.EjectItem();
			
			cell.AddItem( dryNEW );
			
			ObjBase.SetAlpha( dryNEW, 0 );
			
			iTween.FadeTo( dryNEW, iTween.Hash(
				"alpha", 1,
				"time", 0.5f,
				"easetype", "linear"
				));
			
			DropOut_Fade();
		}
	}
	
	public void DropOut( Transform pieceParent )
	{
		this.pieceParent = pieceParent;
		
		DropOut();
	}
	
	public void DropOut()
	{
		DropOut( "DropOutComplete", false, DROP_OUT_TIME );
	}
	
	public void DropOut_Fade()
	{
		DropOut( "DropOutComplete", true, DROP_OUT_TIME );
	}
	
	/// <summary>
	/// Three exits, all ending in DropOutComplete and Delete: a plain fade; an explosion with a
	/// scale to 1.5 and a fade when pieces exist; otherwise a move up to world y = 400.
	/// </summary>
	private void DropOut( string onCompleteStr, bool fadeOut, float dt )
	{
		Vector3 size = Vector3.one * 1.5f;
		
		if ( fadeOut ) {
			
			iTween.FadeTo( gameObject, iTween.Hash(
				"alpha", 0,
				"time", dt,
				"oncompletetarget", gameObject,
				"easetype", "linear",
				"oncomplete", onCompleteStr
				));
			
		} else if ( pieces != null && pieces.Length > 0 ) {
			
			Explode();
			
			iTween.ScaleTo( gameObject, iTween.Hash(
				"scale", size,
				"time", dt,
				"easetype", "linear"
				));
			
			iTween.FadeTo( gameObject, iTween.Hash(
				"alpha", 0,
				"time", dt,
				"oncompletetarget", gameObject,
				"easetype", "linear",
				"oncomplete", onCompleteStr
				));
			
		} else {
			Vector3 toPlace = transform.position;
			toPlace.y = 400f;
			iTween.MoveTo( gameObject, iTween.Hash(
				"position", toPlace,
				"time", dt,
				"oncompletetarget", gameObject,
				"easetype", "linear",
				"oncomplete", onCompleteStr
				));
		}
	}
	
	private void DropOutComplete()
	{
		Delete();
	}
	
	public void ResetSprite()
	{
		SetSprite(0);
	}
	
	/// <summary>
	/// Both return false and leave the sprite unchanged at either end of the list.
	/// </summary>
	public bool SetPrevState()
	{
		return SetSprite( sprite_curr_index - 1 );
	}
	
	public bool SetNextState()
	{
		return SetSprite( sprite_curr_index + 1 );
	}
	
	/// <summary>
	/// Only accepts indices inside the list. Example: with three sprites, index 3 or -1 returns
	/// false and keeps the current sprite.
	/// </summary>
	public bool SetSprite( int index )
	{
		if ( sprites != null && sprites.Count > 0 ) {
			if ( index >= 0 && index <= sprites.Count-1 ) {
				sprite_curr_index = index;
				if ( spriteRenderer == null ) {
					spriteRenderer = GetComponent<SpriteRenderer>();
				}
				spriteRenderer.sprite = sprites[ sprite_curr_index ];

				return true;
			}
		}
		return false;
	}
	
	public bool IsLastState()
	{
		// With an empty list, Count - 1 is -1, so this is false.
		return sprites != null && sprite_curr_index == sprites.Count - 1;
	}
	
	public int GetSpriteIndex()
	{
		return sprite_curr_index;
	}
	
	private void Explode()
	{
		foreach( GameObject go in pieces ) {
			
			go.SetActive( true );
			
			ObjectFallSimple oef = go.GetComponent<ObjectFallSimple>();
			if ( oef == null ) {
				oef = go.AddComponent<ObjectFallSimple>();
			}
			
			// The random base lies either in [-1, -0.5] or in [1, 1.5], depending on the rounded
			// coin toss. Example: with pieceSpeed 600 the factor is 12, so torque is in [-12, -6]
			// or [12, 18].
			float torque = 0.02f * pieceSpeed * ( UnityEngine.Random.Range( -1f, -0.5f ) + 2f * Mathf.Round( UnityEngine.Random.Range( 0f, 1f ) ) );
			
			oef.addTorque( torque );
			
			go.transform.parent = pieceParent;
			
			// Random direction in the xy plane, normalized so that only the following Random.Range
			// sets the speed.
			Vector3 dv = new Vector3( UnityEngine.Random.Range( -1f, 1f ), UnityEngine.Random.Range( -1f, 1f ) ).normalized;
			
			oef.addVelocity( dv * UnityEngine.Random.Range( pieceSpeed/2f, pieceSpeed ) );
			oef.spin = ObjectExplosion.SpinType.ROTATE;
			oef.lifeTime = pieceLifeTime * ( 1 + UnityEngine.Random.Range( -0.1f, 0.1f ) );
			oef.accelerationRate = 1000f;
			oef.StartFall();
		}
	}
	
	/// <summary>
	/// Runs each frame but acts only when no clip is playing. A finished landing falls back to idle
	/// once more than one frame has passed since it began. The state's clip is then started at
	/// normal speed, and idle picks a new clip each time.
	/// </summary>
	protected virtual void UpdateAnimation()
	{
		if ( anime != null && !anime.isPlaying ) {
			
			if ( animState == State.LANDING && Time.time - lastStateTime > Time.deltaTime ) {
				SetState( State.IDLE, false );
			}
			
			AnimationClip clip = GetClip( animState );
			if ( clip != null && anime != null ) {
				ObjBase.PlayAnimation( anime, clip ); 
				ObjBase.SetAnimationSpeed( anime, 1f );
			} 
		}
	}
	
	protected override void Update_This()
	{
		// Fires the landing scheduled by GoBackComplete, but only while the piece still sits in a
		// cell.
		if ( checkLandingTime > 0 && Time.time >= checkLandingTime && getCell() != null ) {
			PlayLanding();
			checkLandingTime = -1;
		}
		
		if ( isTouched ) {
			
			Vector2 touchPos = getTouchPoint();
			
			if ( isGlobalTouch() && touchPos != NULL_VECTOR2 ) {
				
				// The first valid touch point of the drag becomes the origin for every later
				// delta.
				if ( startTouchPos == NULL_VECTOR2 ) {
					startTouchPos = touchPos;
				}
				
				Vector2 dv = touchPos - startTouchPos;
				
				onItemSlide( dv );
				
			} else {
				// Losing the global touch or a valid point counts as release. onItemRelease runs
				// before the touch flags are cleared.
				onItemRelease();				
				isTouched = false;
				startTouchPos = NULL_VECTOR2;
			}
		}
		
		UpdateAnimation();
	}
}
