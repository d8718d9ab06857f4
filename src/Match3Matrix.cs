/*
 * Holds a match-3 board as a grid of cells indexed [i, j], where j = 0 is the top row that spawns
 * new items, and runs the falling, refilling, burning and shuffling on it. Create builds one
 * shared instance, and cells must then be placed with AddCell before anything reads the grid.
 * SortStep fills each empty cell from above, from a diagonal neighbour or, in the top row, from
 * getRandomItem. SortProcess repeats that until nothing moves, then calls Burn and starts again
 * whenever the burn removed items. Matching rules live in Match3Action; this class owns the grid,
 * the prototypes and the spawn-set cursor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Column i and row j of a cell in the grid. The GetCellIndex methods return [-1,-1], never null,
/// when nothing matches.
/// </summary>
public class Index {
    public int i;
    public int j;

    public Index(int i, int j) {
        this.i = i;
        this.j = j;
    }

    public string ToString() {
        return "[" + i + "," + j + "]";
    }

}

public class Match3Matrix : ObjBase {

    public delegate Match3Item GetRandomItem();
    /// <summary>
    /// Grid indexed [column i, row j], with j = 0 as the top row. A null entry is a hole: it is
    /// never filled, and a cell below it can only be fed diagonally.
    /// </summary>
    private Match3Cell[,] cells = null;
    private GameObject[] itemsProtos = null;
    private GameObject[] craftProtos = null;
    private Match3Item[] itemsM3Protos = null;
    /// <summary>
    /// Fixed spawn order built by SortCascade. itemM3RandomIndex is its cursor and wraps to 0 at
    /// the end, so the set repeats.
    /// </summary>
    private Match3Item[] itemsM3RandomSet = null;
    private int itemM3RandomIndex = 0;
    private Match3Generator generator = null;
    /// <summary>
    /// Set by StartPulseMatch so that StopPulseMatch only walks the board while a hint is showing.
    /// </summary>
    private bool isPulseMatch = false;

    /// <summary>
    /// Single instance made by Create; later Create calls return null and leave it untouched.
    /// </summary>
    private static Match3Matrix match3Controller = null;

    /// <summary>
    /// Only the first call builds the controller under parent. Every later call returns null, so
    /// keep the first result.
    /// </summary>
    public static Match3Matrix Create(Transform parent, int count_i, int count_j, GameObject[] itemsProtos, Match3Item[] itemsM3Protos, GameObject[] craftProtos) {
        if( match3Controller == null ) {
            GameObject mgo = new GameObject( "MATCH3-CONTROLLER");
            match3Controller = mgo.AddComponent<Match3Matrix>();
            match3Controller.Init( count_i, count_j, itemsProtos, itemsM3Protos, null, craftProtos );
            match3Controller.transform.parent = parent;
            return match3Controller;
        }
        return null;
    }

    /// <summary>
    /// Allocates an all-null grid of count_i columns by count_j rows. Cells must be placed with
    /// AddCell before sorting or burning.
    /// </summary>
    public void Init(int count_i, int count_j, GameObject[] itemsProtos, Match3Item[] itemsM3Protos, Match3Item[] itemsM3RandomSet, GameObject[] craftProtos) {

        cells = new Match3Cell[count_i, count_j];
        this.itemsProtos = itemsProtos;
        this.itemsM3Protos = itemsM3Protos;
        this.craftProtos = craftProtos;
    }

    /// <summary>
    /// Returns the item when [i,j] lies in the grid and null when it lies outside; the cell at that
    /// index must already exist.
    /// </summary>
    public Match3Item AddItem(int i, int j, Match3Item item) {
        if( cells == null ) return null;
        if( i < 0 || i > cells.GetLength( 0 ) - 1 ) return null;
        if( j < 0 || j > cells.GetLength( 1 ) - 1 ) return null;

        cells[ i, j ].AddItem( item );
        return item;
    }

    /// <summary>
    /// Stores cell at [i,j] and gives it a back-reference to this matrix. A null cell clears the
    /// slot and makes it a hole.
    /// </summary>
    public Match3Cell AddCell(int i, int j, Match3Cell cell) {
        if( cells == null ) return null;
        if( i < 0 || i > cells.GetLength( 0 ) - 1 ) return null;
        if( j < 0 || j > cells.GetLength( 1 ) - 1 ) return null;

        cells[ i, j ] = cell;

        if( cell != null ) cell.matrix = this;

        return cell;
    }

    public Match3Cell GetCell(Index index) {
        if( index == null ) return null;
        return GetCell( index.i, index.j );
    }

    public Match3Cell GetCell(int i, int j) {
        if( cells == null ) return null;
        if( i < 0 || i > cells.GetLength( 0 ) - 1 ) return null;
        if( j < 0 || j > cells.GetLength( 1 ) - 1 ) return null;

        return cells[ i, j ];
    }

    /// <summary>
    /// Gives the type number of each cell's item as a byte, in the same [i,j] shape as the grid,
    /// with 0 for holes and empty cells.
    /// </summary>
    public byte[,] GetItemsTypesByte() {
        if( cells == null ) return null;

        byte[ , ] types = new byte[ cells.GetLength( 0 ), cells.GetLength( 1 ) ];
        for( int j = 0; j < cells.GetLength( 1 ); j++ ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( cells[ i, j ] != null && cells[ i, j ].GetItemMatch3() != null ) {
                    types[ i, j ] = ( byte )cells[ i, j ].GetItemMatch3().GetItemTypeInt();
                }
                else {
                    types[ i, j ] = 0;
                }
            }
        }
        return types;
    }


    /// <summary>
    /// Finds cell by reference, scanning row by row from the top, and returns [-1,-1] when the cell
    /// is not on the board.
    /// </summary>
    public Index GetCellIndex(Match3Cell cell) {
        for( int j = 0; j < cells.GetLength( 1 ); j++ ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( cells[ i, j ] != null && cells[ i, j ] == cell ) {
                    return new Index( i, j );
                }
            }
        }
        return new Index( -1, -1 );
    }

    /// <summary>
    /// Finds the cell nearest to pos using X and Y only, so depth is ignored. Because the test is
    /// strict, a tie keeps the first cell in top-to-bottom row order. Holes and cells without an
    /// object are skipped, and the result is [-1,-1] if none qualify.
    /// </summary>
    public Index GetCellIndex(Vector3 pos) {
        Index index = new Index( -1, -1 );
        float minDistance = float.MaxValue;

        for( int j = 0; j < cells.GetLength( 1 ); j++ )
        {
            for( int i = 0; i < cells.GetLength( 0 ); i++ )
            {
                if( cells[ i, j ] != null && cells[ i, j ].cell != null )
                {
                    Vector3 pos2 = cells[ i, j ].cell.transform.position;
                    float dist = ( ( Vector2 )pos2 - ( Vector2 )pos ).magnitude;
                    if( dist < minDistance )
                    {
                        minDistance = dist;
                        index = new Index( i, j );
                    }
                }
            }
        }
        return index;
    }

    public int GetLength(int n) {
        return cells.GetLength( n );
    }

    /// <summary>
    /// Builds a spawn set from Match3Generator for the given steps, then starts the timed
    /// fill-and-burn loop. A negative delay means 0.2 seconds between steps. If the generator
    /// returns null, the previous set stays in use.
    /// </summary>
    public void SortCascade(GameObject[] craft_protos, int steps, System.Action onComplete, System.Action<Match3Result> onBurn, float delay=-1) {

        if( delay<0 ) delay = 0.2f;
        // Stored craft prototypes take priority; the argument is kept only when none were set, so
        // findProtoByType can search it.
        if( craftProtos == null || craftProtos.Length < 1 ) craftProtos = craft_protos;

        if( generator == null ) {
            generator = base.gameObject.AddComponent<Match3Generator>();
        }

        List<Match3Item> set = generator.GetItems( this, itemsProtos, craft_protos, steps );
        if( set != null ) {
            itemsM3RandomSet = set.ToArray();
        }

        SortProcess(onComplete, onBurn, delay);
    }

    public Match3Result SortProcess() {
        return SortProcess( getRandomItem );
    }

    /// <summary>
    /// Synchronous loop: each SortStep that moved something recurses. Once a step moves nothing,
    /// Burn runs, and if it removed items the refilled board is sorted again. The returned result
    /// gathers every burn along the way; steps that only moved items add nothing of their own.
    /// Recursion depth grows with every step.
    /// </summary>
    public Match3Result SortProcess(GetRandomItem getRandomItem) {
        Match3Result res = new Match3Result();

        int count = SortStep( getRandomItem );
        if( count>0 ) {
            Match3Result tmp = SortProcess( getRandomItem );
            res.Add( tmp );
        } else {
            Match3Result burn_res = Burn();
            if( burn_res != null && burn_res.items != null && burn_res.items.Count>0 ) {
                res.Add( burn_res );

                burn_res = SortProcess( getRandomItem );
                res.Add( burn_res );
            }
        }
        return res;
    }

    private void SortProcess(System.Action onComplete, System.Action<Match3Result> onBurn) {
        SortProcess( onComplete, onBurn, 0 );
    }

    /// <summary>
    /// Timed twin of the loop above: with dt &gt; 0 each further step waits in a coroutine, and
    /// with dt = 0 it recurses at once. onBurn fires after each burn that removed items. onComplete
    /// fires once, only when a step moves nothing and the following burn removes nothing.
    /// </summary>
    private void SortProcess(System.Action onComplete, System.Action<Match3Result> onBurn, float dt) {
        int count = SortStep( getRandomItem );
        if( count > 0 ) {
            if( dt > 0 ) StartCoroutine( IESortProcess( onComplete, onBurn, dt ) );
            else SortProcess( onComplete, onBurn );
        } else {
            Match3Result burn_res = Burn();
            if( burn_res != null && burn_res.items != null && burn_res.items.Count > 0 ) {

                if( onBurn != null ) {
                    onBurn.Invoke( burn_res );
                }

                if( dt > 0 ) StartCoroutine( IESortProcess( onComplete, onBurn, dt ) );
                else SortProcess( onComplete, onBurn );
            }
            else if( onComplete != null ) {
                onComplete.Invoke();
            }
        }
    }

    IEnumerator IESortProcess(System.Action onComplete, System.Action<Match3Result> onBurn, float dt) {
        yield return new WaitForSeconds( dt + Time.deltaTime );
        SortProcess( onComplete, onBurn, dt );
    }

    /// <summary>
    /// Walks up column ni from row nj, skipping cells without an item. It returns true at the first
    /// hole or immovable item, and false at the first movable item or on reaching the top. Example:
    /// an immovable item directly above an empty cell gives true, so fillEmptyCell takes from a
    /// diagonal instead.
    /// </summary>
    private bool IsEmptyTop(int ni, int nj) {

        for( int j = nj; j >= 0; j-- ) {
            if( cells[ ni, j ] == null ) return true;

            if( cells[ ni, j ].GetItemMatch3() != null ) {
                if( !cells[ ni, j ].IsItemMovable() ) return true;
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Fills one empty cell and returns 1 if it got an item, else 0. The top row spawns a new item.
    /// Lower rows take the movable item straight above or, when the column above is blocked, one
    /// from a diagonal.
    /// </summary>
    private int fillEmptyCell(int i, int j, GetRandomItem getRandomItem, bool sides) {
        int count = 0;

        Match3Item item = null;

        if( j == 0 )
        {
            item = getRandomItem(); // generate new
            if( item.item != null )
            {
                Vector3 item_scale = item.item.transform.localScale;
                cells[ i, j ].AddItem( item );
                // Starts the new object 200 units above its cell so that GoBack moves it down into
                // place; the scale is then restored to its value before AddItem.
                item.item.transform.localPosition += Vector3.up * 200;
                item.item.transform.localScale = item_scale;
            }
            else
            {
                cells[ i, j ].AddItem( item );
            }
        }
        else if( IsEjectable( i, j - 1 ) )
        {
            item = ejectTopItem( i, j, false );
        }
        else if( IsEmptyTop( i, j - 1 ) ) {
            item = ejectTopItem( i, j, true );
        }

        if( item != null ) {
            // LinkItem binds the item to this cell, and GoBack is called only for items that have
            // an object.
            cells[ i, j ].LinkItem( item );
            if( item.item != null ) item.GoBack();
            count++;
        }

        return count;
    }

    /// <summary>
    /// Makes one pass from the bottom row up and returns how many empty cells were filled. Going
    /// upward lets a cell that hands its item down be refilled later in the same pass, so one pass
    /// can shift a whole column by one row. Zero means the board is settled.
    /// </summary>
    public int SortStep(GetRandomItem getRandomItem) {
        int count = 0;
        for( int j = cells.GetLength( 1 ) - 1; j >= 0; j-- ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( cells[ i, j ] != null ) {
                    if( cells[ i, j ].GetItemType() == Match3Item.Type.NONE ) {
                        count += fillEmptyCell( i, j, getRandomItem, false );
                    }
                }
            }
        }
        return count;
    }

    private bool IsFreeCell(int i, int j) {
        Match3Cell cell = GetCell( i, j );
        if( cell == null || !cell.IsItemMovable() ) return false;
        return true;
    }

    /// <summary>
    /// Checks the two corner cells of the move, [to_i, from_j] and [from_i, to_j]. For a diagonal
    /// move from [i+1, j-1] to [i, j] these are [i, j-1] and [i+1, j]. For a straight drop they are
    /// the source and target themselves.
    /// </summary>
    private bool HasWay(int from_i, int from_j, int to_i, int to_j) {
        if( IsFreeCell( to_i, from_j ) || IsFreeCell( from_i, to_j ) ) return true;
        return false;
    }

    /// <summary>
    /// Bounds are checked here so callers can pass neighbours of edge columns, such as i - 1 = -1.
    /// </summary>
    private bool IsEjectable(int ni, int nj) {
        if( ni < 0 || ni >= cells.GetLength( 0 ) ) return false;
        if( nj < 0 || nj >= cells.GetLength( 1 ) ) return false;

        if( cells[ ni, nj ] == null ) return false;

        if( !cells[ ni, nj ].IsItemMovable() ) return false;

        return true;
    }

    /// <summary>
    /// With sides, tries the up-right neighbour before the up-left one; without, only the cell
    /// straight above. Returns the ejected item, or null when no candidate passes both IsEjectable
    /// and HasWay.
    /// </summary>
    private Match3Item ejectTopItem(int i, int j, bool sides) {
        Index at_index = null;
        if( sides ) {
            int ni = i + 1;
            int nj = j - 1;
            if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {
                at_index = new Index( ni, nj );
            }
            else {
                ni = i - 1;
                nj = j - 1;
                if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {
                    at_index = new Index( ni, nj );
                }
            }
        }
        else {
            int ni = i;
            int nj = j - 1;
            if( IsEjectable( ni, nj ) && HasWay( ni, nj, i, j ) ) {
                at_index = new Index( ni, nj );
            }
        }

        if( at_index != null ) {
            return cells[ at_index.i, at_index.j ].EjectItem();
        }

        return null;
    }

    /// <summary>
    /// Searches regular prototypes before craft prototypes; the first one whose ObjectMatch3Item
    /// type matches is returned.
    /// </summary>
    private GameObject findProtoByType(Match3Item.Type type) {
        GameObject proto = findProtoByType( itemsProtos, type );
        if( proto == null ) proto = findProtoByType( craftProtos, type );
        return proto;
    }

    private GameObject findProtoByType(GameObject[] objs, Match3Item.Type type) {
        if( objs != null ) {
            foreach( GameObject obj in objs ) {
                if( obj != null ) {
                    ObjectMatch3Item item = obj.GetComponent<ObjectMatch3Item>();
                    if( item != null && item.type == type ) {
                        return obj;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when all items share one type and every one is combinable; a one-item array only needs
    /// to be combinable. Example: [A, A, A] of combinable items gives true, and [A, B] gives false.
    /// </summary>
    private bool IsSame(Match3Item[] items) {
        if( items != null && items.Length > 1 ) {
            for( int i = 0; i < items.Length - 1; i++ ) {
                if( items[ i ].type != items[ i + 1 ].type ) return false;
            }
        }

        foreach( Match3Item item in items ) {
            if( !item.IsCombinable() ) return false;
        }

        return true;

    }

    /// <summary>
    /// Picks the source of the next spawned item: the spawn set in order, else a random regular
    /// prototype, else a random type-only item. Returns null, after logging, when none of these is
    /// set.
    /// </summary>
    private Match3Item getRandomItem() {
        Match3Item item = null;

        if( itemsProtos == null && itemsM3Protos == null && itemsM3RandomSet == null ) {
            UnityEngine.Debug.Log( "NO ITEMS PROTOS!" );
        }

        // The set is skipped when it has three or fewer items that IsSame accepts, and is always
        // used with four or more. Example: a set of three combinable items of one type falls
        // through to random prototypes.
        if( itemsM3RandomSet != null && ( !IsSame( itemsM3RandomSet ) || itemsM3RandomSet.Length > 3 ) )
        {
            if( itemM3RandomIndex >= itemsM3RandomSet.Length ) itemM3RandomIndex = 0;

            Match3Item.Type type = itemsM3RandomSet[ itemM3RandomIndex ].type;
            GameObject proto = findProtoByType( type );

            GameObject go = ( proto!=null ) ? Instantiate( proto ) : null;

            // If no prototype has this type, the item is created with a null object. Otherwise it
            // is recreated from the instance's own component so that both refer to each other.
            item = Match3Item.Create( type, go );
            itemM3RandomIndex++;

            if( go != null ) {
                ObjectMatch3Item om3i = go.GetComponent<ObjectMatch3Item>();
                item = Match3Item.Create( om3i.type, go );
                om3i.itemMatch3 = item;
            }
        }
        else if( itemsProtos != null )
        {
            int index = Random.Range(0, itemsProtos.Length);

            GameObject proto = itemsProtos[index];

            GameObject go = Instantiate( proto );
            // Copying the name keeps the instance named like its prototype, without Unity's clone
            // suffix.
            go.name = proto.name;
            go.SetActive( true );
            ObjectMatch3Item om3i = go.GetComponent<ObjectMatch3Item>();

            item = Match3Item.Create( om3i.type, go );
            om3i.itemMatch3 = item;
        }
        else if( itemsM3Protos != null )
        {
            int index = Random.Range( 0, itemsM3Protos.Length );

            item = Match3Item.Create( itemsM3Protos[ index ].type, null );
        }

        return item;
    }

    public Match3Result Burn() {
        return Burn(null);
    }

    public Match3Result Burn(Match3Cell[] cells_switched) {
        return Match3Action.MatchBurn( cells, cells_switched );
    }

    public Match3Result Burn(int i, int j, int di, int dj, Match3Action.BurnType burnType, bool extra) {
        return Match3Action.MatchBurnType( cells, i, j, di, dj, burnType, extra );
    }

    /// <summary>
    /// Burns from cell using its own burn type, and returns null when nothing is burned.
    /// </summary>
    public Match3Result Burn(Match3Cell cell, int dir_i, int dir_j, bool extra) {

        Index index = GetCellIndex( cell );
        if( index != null ) {
            Match3Result burnRes = Match3Action.MatchBurnType( cells, index.i, index.j, dir_i, dir_j, cell.GetBurnType(), extra );
            if( burnRes != null && burnRes.Count > 0 ) {
                return burnRes;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts available moves from Match3Action plus one per weapon-type item on the board.
    /// Example: 2 match moves and 1 such item give 3.
    /// </summary>
    public int MatchSteps() {
        int count = Match3Action.MatchSteps( cells );
        List<Match3Item> persons = GetPersons();
        if( persons != null ) count += persons.Count;
        return count;
    }

    public int MatchCount() {
        return Match3Action.MatchCount( cells );
    }

    /// <summary>
    /// Picks the goal types still worth hinting. If any score exists, only types whose score is
    /// below the goal are kept; if there is no score, every goal type is used; with no goal, the
    /// list is null. Example: goal A 5, B 3 and score A 5, B 1 give [B]. If every goal is met, the
    /// list stays null.
    /// </summary>
    public void StartPulseMatch(Match3Score goal, Match3Score score) {

        List<Match3Item.Type> goalTypes = null;

        if( goal != null ) {
            if( score != null && score.GetTotalScore()>0 ) {
                foreach(Match3Item.Type type in goal.GetItemsTypes() ) {
                    int goal_score = goal.GetScore( type );
                    int score_score = score.GetScore( type );

                    if( score_score < goal_score ) {
                        if( goalTypes == null ) goalTypes = new List<Match3Item.Type>();
                        goalTypes.Add( type );
                    }

                }
            }
            else {
                goalTypes = goal.GetItemsTypes();
            }
        }

        Match3Cell[] matchCells = FindMatchSteps( goalTypes );

        StartPulseMatch( matchCells );
    }

    /// <summary>
    /// With no cells to hint, the first weapon-type item is pulsed instead, if there is one.
    /// </summary>
    public void StartPulseMatch(Match3Cell[] matchCells) {

        isPulseMatch = true;

        if( matchCells != null ) {
            foreach( Match3Cell cell in matchCells ) {
                if( cell != null ) cell.StartPulseItem();
            }
        }
        else {
            List<Match3Item> persons = GetPersons();
            if( persons != null && persons[ 0 ] != null && persons[ 0 ].cell != null ) {
                persons[ 0 ].cell.StartPulseItem();
            }
        }
    }

    public void StopPulseMatch() {
        if( isPulseMatch ) {
            foreach( Match3Cell cell in cells )
            {
                if( cell != null ) cell.StopPulseItem();
            }

            isPulseMatch = false;
        }
    }

    public bool IsPulseMatch() {
        return isPulseMatch;
    }

    /// <summary>
    /// Shuffles up to 50 times and stops at the first arrangement with at least one move and no
    /// ready match. The count returned comes from the last round, so it can be 0 when all 50 rounds
    /// fail.
    /// </summary>
    public int Remix(List<Match3Item.Type> ignoreTypes) {
        UnityEngine.Debug.Log( "--->> MATRIX REMIX <<---" );

        int count = 0;
        for( int i = 0; i < 50; i++ ) { // 50 - MAX POSSIBLE ITERATIONS!
            Mix( ignoreTypes );
            count = MatchSteps();
            int matchCount = MatchCount();
            if( count > 0 && matchCount == 0) break;
            Debug.Log( i+1 );
        }

        // Mix only relinks items, so each object is sent to its final cell here, once, after the
        // last round.
        foreach( Match3Cell cell in cells ) {
            if( cell != null ) cell.ItemGoBack();
        }

        return count;
    }

    /// <summary>
    /// Mixable means an existing cell with a movable item whose type is not in ignoreTypes. A null
    /// ignoreTypes ignores nothing.
    /// </summary>
    private bool IsMixable(Match3Cell cell, List<Match3Item.Type> ignoreTypes) {
        if( cell != null && cell.IsItemMovable() && !ContainsType(ignoreTypes, cell)  ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the objects of all mixable items in row order, or null when there are none.
    /// </summary>
    public List<GameObject> GetMixingItems(List<Match3Item.Type> ignoreTypes) {
        List<GameObject> items = new List<GameObject>();

        for( int j = 0; j < cells.GetLength( 1 ); j++ ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( IsMixable( cells[ i , j ], ignoreTypes ) ) {
                    Match3Item item = cells[ i, j ].GetItemMatch3();
                    if( item != null ) {
                        items.Add( item.item );
                    }
                }
            }
        }

        if( items.Count > 0 ) {
            return items;
        }
        return null;
    }

    /// <summary>
    /// Each mixable cell swaps with a random mixable cell. An item can move several times in one
    /// pass, while ignored types and immovable items stay put.
    /// </summary>
    private void Mix(List<Match3Item.Type> ignoreTypes) {

        for( int j = 0; j < cells.GetLength( 1 ); j++ ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( IsMixable(cells[i,j], ignoreTypes) ) {

                    // Targets come from the whole board.
                    int ni = Random.Range( 0, cells.GetLength( 0 ) );
                    int nj = Random.Range( 0, cells.GetLength( 1 ) );

                    if( ni != i || nj != j ) {
                        if( IsMixable( cells[ ni, nj ], ignoreTypes ) ) {
                            Match3Item item1 = cells[ i, j ].EjectItem();
                            Match3Item item2 = cells[ ni, nj ].EjectItem();

                            cells[ i, j ].LinkItem( item2 );
                            cells[ ni, nj ].LinkItem( item1 );
                        }
                    }
                }
            }
        }
    }

    private bool ContainsType(List<Match3Item.Type> ignoreTypes, Match3Cell cell) {
        if( ignoreTypes == null || cell == null ) return false;

        if( ignoreTypes.Contains( cell.GetItemType() ) ) return true;
        return false;
    }

    public Match3Result TryBurn(int ni, int nj, int di, int dj, Match3Action.BurnType burnType, bool extra) {
        return Match3Action.MatchBurnType( cells, ni, nj, di, dj, burnType, extra );
    }

    /// <summary>
    /// Returns null when no item has these types. Items without an object are skipped, so the list
    /// can come back empty.
    /// </summary>
    public List<GameObject> GetItemObjects(List<Match3Item.Type> types) {
        List<Match3Item> item_objs = GetItems( types );
        if( item_objs != null ) {
            List<GameObject> objs = new List<GameObject>();
            foreach( Match3Item item in item_objs ) {
                if( item.item != null ) {
                    objs.Add( item.item );
                }
            }
            return objs;
        }
        return null;
    }

    /// <summary>
    /// Gathers items type by type in list order, so a type listed twice adds its items twice.
    /// Returns null when nothing matches.
    /// </summary>
    public List<Match3Item> GetItems(List<Match3Item.Type> types) {
        if( types == null ) return null;
        List<Match3Item> items = new List<Match3Item>();

        foreach( Match3Item.Type type in types ) {
            List<Match3Item> type_items = GetItems( type );
            if( type_items != null ) {
                items.AddRange( type_items );
            }
        }

        if( items.Count > 0 ) {
            return items;
        }
        return null;
    }

    /// <summary>
    /// foreach on a 2D array varies the last index fastest, so items come column by column. Returns
    /// null, not an empty list, when none match.
    /// </summary>
    public List<Match3Item> GetItems(Match3Item.Type type) {
        List<Match3Item> items = null;
        foreach( Match3Cell cell in cells ) {
            if( cell != null && cell.GetItemType() == type ) {
                if( items == null ) items = new List<Match3Item>();
                items.Add( cell.GetItemMatch3() );
            }
        }
        return items;
    }

    /// <summary>
    /// Items whose type is in Match3Item.GetWeaponTypes; null when there are none.
    /// </summary>
    public List<Match3Item> GetPersons() {
        List<Match3Item> persons = new List<Match3Item>();
        List<Match3Item.Type> personTypes = Match3Item.GetWeaponTypes();
        foreach( Match3Cell cell in cells ) {
            if( cell != null ) {
                Match3Item item = cell.GetItemMatch3();
                if( item != null ) {
                    if( personTypes.Contains( item.type ) ) {
                        persons.Add( item );
                    }
                }
            }
        }
        if( persons.Count > 0 ) return persons;
        return null;
    }

    public Match3Cell[] FindMatchSteps(List<Match3Item.Type> goal_types) {
        return Match3Action.FindMatchSteps( cells, goal_types );
    }

    /// <summary>
    /// Returns false and changes nothing when either index points outside the grid or at a hole.
    /// When instantly is set, both cells use AddItem; otherwise they use LinkItem, as Mix does.
    /// </summary>
    public bool SwitchItems(Index index1, Index index2, bool instantly) {

        Match3Cell cell1 = GetCell( index1.i, index1.j );
        Match3Cell cell2 = GetCell( index2.i, index2.j );

        if( cell1 == null || cell2 == null ) return false;

        Match3Item item1 = cell1.EjectItem();
        Match3Item item2 = cell2.EjectItem();

        if( instantly ) {
            cell1.AddItem( item2 );
            cell2.AddItem( item1 );
        }
        else {
            cell1.LinkItem( item2 );
            cell2.LinkItem( item1 );
        }

        return true;
    }

    public List<Match3Cell> GetFreeCells() {
        List<Match3Cell> cells = new List<Match3Cell>();
        foreach( Match3Cell cell in this.cells ) {
            if( cell != null && cell.GetItemType() == Match3Item.Type.NONE ) {
                cells.Add( cell );
            }
        }
        if( cells.Count > 0 ) return cells;
        return null;
    }

    public int GetFreeCellsCount() {
        List<Match3Cell> free_cells = GetFreeCells();
        if( free_cells == null ) return 0;
        return free_cells.Count;
    }

    public List<Match3Cell> GetCellsWithout(Match3Item.Type type) {
        List<Match3Item.Type> list = new List<Match3Item.Type>();
        list.Add( type );
        return GetCellsWithout( list );
    }

    /// <summary>
    /// Returns cells whose item type is not listed, skipping holes. A null list, or one that
    /// matches every cell, gives null.
    /// </summary>
    public List<Match3Cell> GetCellsWithout(List<Match3Item.Type> types) {
        List<Match3Cell> cells = new List<Match3Cell>();
        if(types != null ) {
            foreach( Match3Cell cell in this.cells ) {
                if( cell != null && ! types.Contains( cell.GetItemType() ) ) {
                    cells.Add( cell );
                }
            }
        }
        if( cells.Count > 0 ) return cells;
        return null;
    }

    public List<Match3Cell> GetCells() {
        if( cells != null ) {

            List<Match3Cell> return_cells = new List<Match3Cell>();
            foreach( Match3Cell cell in cells ) {
                if( cell != null ) return_cells.Add( cell );
            }
            if( return_cells.Count > 0 ) return return_cells;
        }
        return null;
    }

    /// <summary>
    /// Null for a null or empty list; otherwise cells in type order, or null if none match.
    /// </summary>
    public List<Match3Cell> GetCells(List<Match3Item.Type> types) {
        if( types == null || types.Count < 1 ) return null;

        List<Match3Cell> return_cells = new List<Match3Cell>();

        foreach( Match3Item.Type type in types ) {
            List<Match3Cell> type_cells = GetCells( type );
            if( type_cells != null ) {
                return_cells.AddRange( type_cells );
            }
        }

        if( return_cells.Count > 0 ) return return_cells;
        return null;
    }

    public List<Match3Cell> GetCells(Match3Item.Type type) {
        List<Match3Cell> return_cells = new List<Match3Cell>();
        foreach( Match3Cell cell in cells ) {
            if( cell != null && cell.GetItemType() == type ) {
                return_cells.Add( cell );
            }
        }
        if( return_cells.Count > 0 ) return return_cells;
        return null;
    }

    public List<Match3Cell> GetCells(int ni, int nj, int dir_i, int dir_j, Match3Action.BurnType burnType, bool extra) {
        return Match3Action.GetCells( cells, ni, nj, dir_i, dir_j, burnType, extra );
    }

    /// <summary>
    /// Collects auto-step cells first and runs them afterwards, so steps taken early cannot add new
    /// runners to this pass; each cell is checked again before it runs. Returns the items sitting
    /// in the cells each step burns, possibly repeated, or null.
    /// </summary>
    public List<Match3Item> DoAutoSteps() {
        List<Match3Cell> steps = new List<Match3Cell>();

        foreach( Match3Cell cell in cells ) {
            if( cell != null ) {
                Match3Item item = cell.GetItemMatch3();
                if( item != null && item.HasAutoStep() ) {
                    steps.Add( cell );
                }
            }
        }

        List<Match3Item> step_items = new List<Match3Item>();
        foreach( Match3Cell cell in steps ) {
            Match3Item item = cell.GetItemMatch3();
            if( item != null && item.HasAutoStep() ) {
                List<Match3Cell> burns = cell.GetItemMatch3().DoAutoStep();
                if( burns != null && burns.Count > 0 ) {
                    foreach( Match3Cell burn_cell in burns ) {
                        if( burn_cell.GetItemMatch3() != null ) {
                            step_items.Add( burn_cell.GetItemMatch3() );
                        }
                    }
                }
            }
        }

        if( step_items.Count > 0 ) return step_items;
        return null;
    }

    /// <summary>
    /// Type NONE ticks every cell; otherwise only cells with that item type tick. Returns null when
    /// the combined result is empty.
    /// </summary>
    public Match3Result TicStep(Match3Item.Type type) {
        Match3Result res = new Match3Result();

        foreach( Match3Cell cell in cells ) {
            if( cell != null ) {
                if( type == Match3Item.Type.NONE || cell.GetItemType() == type ) {
                    res.Add( cell.TicStep() );
                }
            }
        }

        if( res.Count > 0 ) return res;
        return null;
    }

    public Match3Result TicStep() {
        return TicStep( Match3Item.Type.NONE );
    }

    // debug
    public string ToString() {
        if( cells == null ) return "NULL";

        string s = string.Empty;
        for(int j=0; j < cells.GetLength(1); j++ ) {
            for( int i = 0; i < cells.GetLength( 0 ); i++ ) {
                if( cells[ i, j ] == null ) {
                    s += "---";
                } else {
                    // Each type is padded to three digits, so 7 prints as 007 and 42 as 042. Holes
                    // print ---, and each row ends with a newline.
                    int n = cells[ i, j ].GetItemTypeInt();
                    if( n < 10 ) s += "00";
                    else if( n < 100 ) s += "0";
                    s += n;
                }
                s += ",";
            }
            s += "\n";
        }
        return s;
    }

    private Match3Item[] getRandomItemM3Set(int count) {
        Match3Item[] items = new Match3Item[ count ];
        for( int i = 0; i < items.Length; i++ ) {
            items[ i ] = getRandomItemM3();
        }
        return items;
    }

    /// <summary>
    /// Makes an item from a type alone, with no instantiated object. On the prototype path, the
    /// prefab's own component is linked to the new item. A collider is switched off only when the
    /// item has an object.
    /// </summary>
    private Match3Item getRandomItemM3() {
        Match3Item item = null;

        if( itemsProtos == null && itemsM3Protos == null ) {
            UnityEngine.Debug.Log( "NO ITEMS PROTOS!" );
        }

        if( itemsProtos != null ) {
            int index = Random.Range( 0, itemsProtos.Length );

            GameObject proto = itemsProtos[ index ];

            ObjectMatch3Item om3i = proto.GetComponent<ObjectMatch3Item>();

            item = Match3Item.Create( om3i.type, null );
            om3i.itemMatch3 = item;
        }
        else if( itemsM3Protos != null ) {
            int index = Random.Range( 0, itemsM3Protos.Length );

            item = Match3Item.Create( itemsM3Protos[ index ].type, null );
        }

        if( item.item != null ) {
            Collider collider = item.item.GetComponent<Collider>();
            if( collider != null ) {
                collider.enabled = false;
            }
        }
        return item;
    }

}
