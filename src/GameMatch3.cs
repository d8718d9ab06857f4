/*
 * Runs one match-3 level on top of the Game base. Init turns the CELLS children into a grid,
 * places hand-set items and underlays, lets a generator fill the remaining cells, and wires up
 * weapons, goals and the progress UI. A touch disables the other cells, and the release result is
 * scored and burned through StartBurn, which flies collected items to the progress bar, chains
 * special burn types and spawns persons with traced bullets. The result then goes to SortMatrix,
 * whose cascade ends in SortMatrixComplete; that method re-burns and re-sorts until the field is
 * stable, then runs a matrix step, remixes a field with no moves, or calls EndStep to re-enable
 * input and check for a win or a fail. scoreTotal, steps, step_done, isMixing and finished are
 * shared by these callbacks, so the order in which they are updated decides what each check sees.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System.Linq;
using System;

public class GameMatch3 : Game {

	/// <summary>
	/// Seconds of idle time before a hint pulse; PreparePulse() sets pulseTime to Time.time plus
	/// this value.
	/// </summary>
	private const float pulseWaitTime = 3f;
	/// <summary>
	/// Tolerance in local units: cell positions closer than this share a column or row in
	/// CreateMatrix, and a cell fills a grid slot when it is within this distance on both axes.
	/// </summary>
	private const float maxDist = 1f;

	public bool hard;                               //мачт 3 , сложность игры.
	public GameObject[] craftProtos;
	public string fieldName = "CELLS";              //Имя объекта поля ячеек,  для уровней с ручным заполнением
	public string itemsName = "ITEMS";              //Имя объекта который содержит заранее созданные элементы, для уровней с ручным заполнением
    public string undegroundName = "UNDERGROUND";   //Имя объекта который содержит подложки

    private GameObject[] itemsProtos;             //Собранный из элементов, содержимых в уровне const ITEMS[]
	private GameObject[] personsProtos;           //Оружия соответствующие в const ITEMS[]
    private ControlWeapon weaponControl;
    private ProgressMatch3 progressBar;
    private Match3Matrix matrix;                    //Матрица игрового поля
	private IEnumerator pulseCoroutine;
    /// <summary>
    /// -1 means no hint is scheduled; a positive value is the Time.time at which Update_This calls
    /// StartPulse.
    /// </summary>
    private float pulseTime = -1;
    private Match3Score scoreTotal;
	private bool isItemTouched;
    /// <summary>
    /// Item types that Remix and the autopilot leave out of shuffling; Init appends CRAFT to
    /// whatever the inspector supplies.
    /// </summary>
    public List<Match3Item.Type> mixIgnoreTypes;
	private bool isAutoPilot=false;
	public AudioClip audioHarvest;
	public AudioClip audioLanding;
	/// <summary>
	/// Set by IsFinished when every goal is met but steps remain; EndStep then runs the completion
	/// sequence, and CheckFinish will not call GameFail while it is set.
	/// </summary>
	private bool isEnding;
	/// <summary>
	/// Stamped by AddScore; Update_This waits until more than one second has passed since this time
	/// before scheduling a hint.
	/// </summary>
	float lastBurnTime;
	/// <summary>
	/// When set, the first hint highlights the cells holding these objects right away instead of
	/// waiting pulseWaitTime; StartPulse clears it after use.
	/// </summary>
	public GameObject[] pulseOnStartItems;
	public bool usefullPulse;

    private List<GameObject> craftProtosList;
    private Randomizer rndProto;

    private Mixer mixer;
    private bool isMixing;

    /// <summary>
    /// Guards the one-time completion sequence in EndStep.
    /// </summary>
    bool gameComplete;
	/// <summary>
	/// Set by UpdateStars so the star display is refreshed at the next EndStep rather than in the
	/// middle of a cascade.
	/// </summary>
	bool toUpdateStars;

	GameObject textComplete;
    Match3Auto autoPilot;

    List<Match3Item> persCreated;

	/// <summary>
	/// Thresholds are checked from the highest down, so the best one reached wins. Example: copper
	/// 100, silver 200, gold 300 and a score of 250 gives 2. With no current level, or below
	/// copper, the result is 0.
	/// </summary>
	private int currStars(int score){
		if (Game.currLevel != null)
		{
			if (score >= Game.currLevel.scoreGold)
			{
				return 3;
			}
			if (score >= Game.currLevel.scoreSilver)
			{
				return 2;
			}
			if (score >= Game.currLevel.scoreCooper)
			{
				return 1;
			}
		}
		return 0;

	}


	protected override int currStars(){
		// scoreTotal exists only after Init, so star queries made before that report 0.
		if (scoreTotal == null)
			return 0;
		return currStars (scoreTotal.GetTotalScore ());
	}
		
    /// <summary>
    /// The order matters: prototypes must exist before CreateMatrix hands them to the matrix,
    /// hand-placed items must be attached before FillMatrix so the generator fills around them, and
    /// initGoals must follow the fill because negative goals are replaced by counts of items on the
    /// field.
    /// </summary>
    protected override void Init()      //Инициализация игры.
    {
        Debug.Log("MATCH3 STARTED: id=" + Game.currLevel.id + " index=" + LEVELS.GetLevelIndex(Game.currLevel.id));

        // Falls back to the location that owns this level when none is selected.
        if(Location.GetCurrLocation() == null){
            Location.SetCurrLocation(LOCATIONS.GetLocationByLevelId(Game.currLevel.id));
        }

        itemsProtos = CreateItemProtos();

		// Random.Range with int arguments excludes its upper bound, so the threshold is 3 or 4. A
		// player with 5 or more fails in a row on a non-hard level with more than 4 item kinds
		// gets one kind fewer; with exactly 4 fails it happens about half the time.
		int failsInRow = ACCOUNT.GetFailsInRow (Game.currLevel.id);
		if (!hard && itemsProtos.Length > 4 && failsInRow > UnityEngine.Random.Range(3,5))
		{
			itemsProtos = SimplifyProtos ();
		}
		// Bullet prefab used by TraceResult when persons are created.
		protoTrace = Resources.Load ("match3-items/sun") as GameObject;

        scoreTotal = new Match3Score();     //Кол-во очков.
		if (mixIgnoreTypes == null) {
			mixIgnoreTypes = new List<Match3Item.Type> ();
		}
		// CRAFT is added here so craft items are never moved by a remix, whatever the inspector
		// list holds.
		mixIgnoreTypes.AddRange (new List<Match3Item.Type> { Match3Item.Type.CRAFT});
		matrix = CreateMatrix();            //Создаем матрицу игрового поля.

        if (undegroundName != null){
            AttachUndeground(matrix, ObjBase.GetChildsList(gameObject, undegroundName));
        }

        if (itemsName != null && itemsName.Length > 0)      //Расставляем элементы на заранее определенных позициях.
        {
            AttachItems(matrix, ObjBase.GetChilds(gameObject, itemsName));
        }

        FillMatrix();       //Заполняем матрицу случайными элементами.            

        InitPersons();
        initWeapon();
        initGoals();
        initProgress();

        UpdateCounters();
    }

    public GameObject[] ItemsProtos{
        get { return itemsProtos; }
    }

    /// <summary>
    /// Gives one prototype per entry in the level's item list, in the same order; a type listed
    /// twice yields two entries.
    /// </summary>
    private GameObject[] CreateItemProtos(){
        List<GameObject> prototypes = new List<GameObject>();
        foreach (var type in Game.currLevel.items){
            prototypes.Add(ObjectMatch3Item.GetItemProto(type));
        }
        return prototypes.ToArray();
    }

	/// <summary>
	/// Sorts the current prototypes by whether the level goal asks for a positive count of that
	/// type. Prototypes without an ObjectMatch3Item land in neither list. Example: 6 kinds with 2
	/// goal kinds give a result of 5, with the goals at slots 0–1 and the first 3 of the 4 other
	/// kinds at slots 2–4.
	/// </summary>
	private GameObject[] SimplifyProtos(){
        Debug.Log("!! SIMPLIFY PROTOS !! failsInRow=" + ACCOUNT.GetFailsInRow(Game.currLevel.id));
		List<GameObject> goalsProtolist = new List<GameObject> ();
		List<GameObject> itemsProtolist = new List<GameObject> ();
		Match3Score goalScore = Game.currLevel.goalScore;
		foreach (var proto in itemsProtos){
			ObjectMatch3Item comp = proto.GetComponent<ObjectMatch3Item> ();
			if (comp != null)
			{
				if (goalScore.GetScore (comp.type) > 0)
				{
					goalsProtolist.Add (proto);
				} else
				{
					itemsProtolist.Add (proto);
				}
			}
			
		}
        Debug.Log(goalsProtolist.Count + " and " + itemsProtolist.Count);
		// The result has one kind fewer, unless every kind is a goal kind. Goal kinds are copied
		// first so they are never the one dropped, and only non-goal kinds get cut from the end.
		GameObject[] result = new GameObject[itemsProtos.Length - ((itemsProtolist.Count > 0) ? 1 : 0)];
		if (goalsProtolist.Count > 0)
		{
			goalsProtolist.CopyTo (result);
		}
		if (itemsProtolist.Count > 0)
		{
			// The count fills whatever room the goal kinds left, which drops the tail of the
			// non-goal list.
			itemsProtolist.CopyTo (0, result, goalsProtolist.Count, result.Length - goalsProtolist.Count);
		}
        Debug.Log("!! SIMPLIFY PROTOS COMPLETE!!");
        return result;
	}

	/// <summary>
	/// Builds weapon prototypes in the order returned by GetWeaponTypes; onWeaponPlaced and
	/// CreateItem look persons up here by type.
	/// </summary>
	private void InitPersons(){
        List<GameObject> personsList = new List<GameObject>();
        List<Match3Item.Type> weaponTypes = Match3Item.GetWeaponTypes();
        foreach (var type in weaponTypes)
        {
            personsList.Add(ObjectMatch3Item.GetItemProto(type));
        }
        personsProtos = personsList.ToArray();
        
		if (personsProtos == null){
            personsProtos = new GameObject[weaponTypes.Count];			
		}
	}

    /// <summary>
    /// Asks a temporary generator to fill the empty cells from the level's item types and
    /// combination count. When CraftRequired holds, one randomly chosen craft type is passed as the
    /// basic list. It then instantiates objects for generated entries. CraftRequired reads matrix
    /// and scoreTotal, so both must already exist.
    /// </summary>
    private void FillMatrix(){
        List<Match3Item.Type> itemsExistsList = null;
        List<Match3Item.Type> itemsBasicList = null;
        
        if (CraftRequired()){
            GameObject prefabCraft = GetCraftProtoRandom();
            ObjectMatch3Item itemOM3 = prefabCraft.GetComponent<ObjectMatch3Item>();
            if (itemOM3 != null){
                itemsBasicList = new List<Match3Item.Type>();
                itemsBasicList.Add(itemOM3.type);
            }
        }

        itemsExistsList = new List<Match3Item.Type>();
        foreach (var proto in itemsProtos){
            ObjectMatch3Item itemOM3 = proto.GetComponent<ObjectMatch3Item>();
            if (itemOM3 != null){
                itemsExistsList.Add(itemOM3.type);
            }
        }

		// The generator is added as a component only for this call and destroyed right after.
		Match3Generator generator = gameObject.AddComponent<Match3Generator>();
		generator.FillMatrix(matrix,
			itemsExistsList, itemsBasicList, 
            Game.currLevel.combs_count);
        Destroy(generator);

        //--------- INIT NEW ITEMS  --------- //
        for (int i = 0; i < matrix.GetLength(0); i++){
            for (int j = 0; j < matrix.GetLength(1); j++){
                Match3Cell cell = matrix.GetCell(i, j);
                if (cell != null && cell.GetItemMatch3() != null){
                    Match3Item itemM3 = cell.GetItemMatch3();
                    // Hand-placed items already carry an object from AttachItems; only
                    // generator-made entries reach this branch.
                    if(itemM3.item == null){
                        ObjectMatch3Item proto = GetItemProto(itemM3.type);
                        if(proto != null){
                            // Instantiating a component clones its whole GameObject and returns
                            // the clone's component.
                            ObjectMatch3Item item = Instantiate(proto) as ObjectMatch3Item;
                            itemM3.item = item.gameObject;
                            item.itemMatch3 = itemM3;
                            AttachItem(cell, itemM3);
                        }else{
                            Debug.LogError("obj == null for type " + itemM3.type);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Searches the level's item prototypes first, then the craft prototypes; the first type match
    /// is returned, and null if neither holds it.
    /// </summary>
    private ObjectMatch3Item GetItemProto(Match3Item.Type type){         
        foreach (var proto in itemsProtos){
            if(proto != null){
                ObjectMatch3Item item = proto.GetComponent<ObjectMatch3Item>();
                if (item != null && item.type == type){
                    return item;
                }
            }
        }
        foreach (var proto in GetCraftProtosList()){
            if (proto != null){
                ObjectMatch3Item item = proto.GetComponent<ObjectMatch3Item>();
                if (item != null && item.type == type){
                    return item;
                }
            }
        }
        return null;
    }

    private void initWeapon(){
		weaponControl = interFace.GetControlWeapon();
		// The control reports a drag start or cancel through onWeaponTouched and a drop through
		// onWeaponPlaced.
		weaponControl.Init (onWeaponTouched, onWeaponPlaced);
    }

	public List<Match3Item> GetPersons(){
		return matrix.GetPersons();
	}

	/// <summary>
	/// While a weapon is dragged the board ignores touches; NONE means the drag ended without a
	/// weapon, so cells come back.
	/// </summary>
	private void onWeaponTouched(Match3Item.Type type){
		if (type != Match3Item.Type.NONE) {
			CellsEnabled (false);
		} else {
			CellsEnabled (true);
		}
	}

    /// <summary>
    /// Maps the drop point to a cell. If that cell's item can burn and a person prototype exists
    /// for the weapon, the item is ejected and replaced with a weapon item. One weapon is then
    /// spent and saved, and the ejected item is burned before the matrix resolves. Any miss leaves
    /// the board unchanged and re-enables the cells.
    /// </summary>
    private void onWeaponPlaced(Vector2 pos, Match3Item.Type type){
        Match3Item cellItem = null;
        Match3Item newItem = null;
		if (type != Match3Item.Type.NONE) {
			Index index = matrix.GetCellIndex (pos);
			if (index != null) {
                Match3Cell cell = matrix.GetCell(index);
                if (cell != null && cell.IsItemBurnable()){
                    GameObject prefab = GetProto(personsProtos, type);
                    if (prefab != null)
                    {
                        cellItem = cell.EjectItem();
                        newItem = CreateItem(type, cell);
                    }
                }
			}
		}
        if (cellItem != null && newItem != null){
            newItem.GoBack();
            ACCOUNT.AddWeapon(type, -1);
            ACCOUNT.Save();
            weaponControl.SetWeapon(type, ACCOUNT.GetWeapon(type));
            List<Match3Item> items = new List<Match3Item>() { cellItem };
            // BurnItems flies the ejected item away and calls SortMatrixComplete after 0.5 s,
            // which then looks for matches the new weapon item created.
            BurnItems(items, SortMatrixComplete);
        }else{
			CellsEnabled (true);
        }
    }

    /// <summary>
    /// Returns the first prototype whose ObjectMatch3Item has the given type, or null.
    /// </summary>
    GameObject GetProto(GameObject[] protos, Match3Item.Type type){
        foreach (var proto in protos){
            ObjectMatch3Item item = proto.GetComponent<ObjectMatch3Item>();
            if (item != null && item.type == type){
                return proto;
            }
        }
        return null;
    }


	/// <summary>
	/// Collects distinct types in order of first appearance and returns null rather than an empty
	/// list when none are found.
	/// </summary>
	private List<Match3Item.Type> GetTypesList(GameObject[] objs){
		List <Match3Item.Type> types = new List<Match3Item.Type> ();
		for (int i = 0; i < objs.Length; i++) {
			ObjectMatch3Item itemOM3 = objs [i].GetComponent <ObjectMatch3Item>();
			if (itemOM3 != null)
			{
				Match3Item.Type type = itemOM3.type;
				if (!types.Contains (type))
					types.Add (type);
			}
		}
		if (types.Count > 0)
			return types;
		return null;
	}

	/// <summary>
	/// A negative goal for a type is turned into the number of such items now on the field.
	/// Example: a goal of -1 with 7 items of that type becomes 7. Set acts on the level's own goal
	/// object, so the change is seen everywhere that object is read.
	/// </summary>
	private void initGoals(){
		Match3Score score = Game.currLevel.goalScore;
		var items = score.GetItemsTypes ();
		foreach (var it in items) {
			int val = score.GetScore (it);
			if (val < 0) {
				List<Match3Item> itemsM3 = matrix.GetItems (it);
				if (itemsM3 != null)
					score.Set (it, itemsM3.Count);
			}
		}
	}

	/// <summary>
	/// The progress circle is scaled to the gold score. The progress bar receives the level item
	/// prototypes, the craft prototypes, and the objects on the field for goal types, so goal items
	/// that are only hand-placed get an icon too.
	/// </summary>
	private void initProgress()
	{
        interFace.SetProgressCircle(Game.currLevel.scoreGold, 0);
        progressBar = interFace.GetProgressMatch3();
		interFace.InitStars (Game.currLevel.scoreCooper, Game.currLevel.scoreSilver, Game.currLevel.scoreGold);
		interFace.SetStars (currStars ());

		List<GameObject> protos = new List<GameObject>();
		AddArray (protos, itemsProtos);
		AddArray (protos, GetCraftProtos ());

		var items = Game.currLevel.goalScore.GetItemsTypes ();
		var protosNew = matrix.GetItemObjects(items);
		if (protosNew != null)
			protos.AddRange (protosNew);
		progressBar.Init (protos.ToArray(), Game.currLevel.goalScore);
	}

	/// <summary>
	/// Appends a possibly null array and returns the same list, so calls can be chained.
	/// </summary>
	List<GameObject> AddArray(List<GameObject> list, GameObject[] array)
	{
		if (array != null)
		{
			List<GameObject> tmpList = new List<GameObject> (array);
			list.AddRange (tmpList);
		}
		return list;
	}

    /// <summary>
    /// The item's local scale is read before AddItem and written back after, so any transform
    /// change made while the cell takes the item leaves its size as it was. When there is no cell,
    /// the object is deleted instead of being left orphaned in the scene.
    /// </summary>
    private void AttachItem(Match3Cell cell, Match3Item itemM3){
        Vector3 scale = (itemM3.item != null) ? itemM3.item.transform.localScale : Vector3.zero;
        if (cell != null) {
			cell.AddItem (itemM3);
            if (itemM3.item != null)
                itemM3.item.transform.localScale = scale;
		} else {
			Debug.LogError("GameMatch3.AttachItem: cell == null");
			if(itemM3 != null){
				ObjBase.Delete(itemM3.item);
			}
		}
    }

	/// <summary>
	/// Wraps a scene object in a Match3Item of its component's type and links both ways; the object
	/// must carry ObjectMatch3Item. The scale is preserved the same way as in the other overload.
	/// </summary>
	private void AttachItem(Match3Matrix matrix, GameObject item, int ni, int nj)	{
		Vector3 scale = item.transform.localScale;
		ObjectMatch3Item itemOM3 = item.GetComponent<ObjectMatch3Item> ();
		Match3Item itemM3 = Match3Item.Create (itemOM3.type, item);
        itemOM3.itemMatch3 = itemM3;
        matrix.AddItem (ni, nj, itemM3);
		item.transform.localScale = scale;
	}

	//Расстановка элементов на заранее определённых позициях.
	// это происходит если на уровнне уже присуттсвуют элементы Match3Item   
	private void AttachItems(Match3Matrix matrix, GameObject[] items){
		// Each hand-placed object goes to the nearest cell that is still empty, measured in the XY
		// plane; on a tie the first cell scanned wins. If every cell is taken, the indices stay at
		// 0,0 and that slot's content is deleted and replaced.
		if (matrix != null && items != null)//если матрица и массив элементов не пустой
        {
			foreach (var item in items) //пробежим по всем элементам в цикле
            {             
				int itemI = 0, itemJ = 0;
				float itemDist = -1;
				for(int i = 0; i < matrix.GetLength(0); i++){ //по строкам
					for(int j = 0; j < matrix.GetLength(1); j++){ //по колонкам
                        Match3Cell cell = matrix.GetCell(i, j); //ячейка
                        if (cell != null && cell.GetItemMatch3() == null){ //если её не пустая
                            Vector2 dist = item.transform.position - cell.cell.transform.position;
                            float d = dist.magnitude;
                            if (itemDist < 0 || d < itemDist){
                                itemI = i;
                                itemJ = j;
                                itemDist = d;
                            }
						}				
					}
				}
                Match3Cell attach = matrix.GetCell(itemI, itemJ);
                if (attach != null){ //если ещё не пустая
                    Match3Item attachedM3 = attach.EjectItem();
                    if (attachedM3 != null){
                        ObjBase.Delete(attachedM3.item);
                    }
                }
                AttachItem(matrix, item, itemI, itemJ);
            }
		}
	}

    /// <summary>
    /// Builds the world-space axis-aligned box of the sprite's vertices; the first vertex seeds all
    /// four edges and later ones widen them. The sprite is taken from the object's own
    /// SpriteRenderer or, failing that, from its ObjectMatch3Item.
    /// </summary>
    private Rect GetObjectSize(GameObject obj)  {
        SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            ObjectMatch3Item item = obj.GetComponent<ObjectMatch3Item>();
            if (item != null)
            {
                spriteRenderer = item.spriteRenderer;
            }
        }
        Rect rect = new Rect();
        for (int i = 0; i < spriteRenderer.sprite.vertices.Length; i++)
        {
            Vector2 point = spriteRenderer.sprite.vertices[i];
            Vector3 global = obj.transform.TransformPoint(point);
            if (i > 0)
            {
                if (global.x < rect.xMin) { rect.xMin = global.x; }
                if (global.y < rect.yMin) { rect.yMin = global.y; }
                if (global.x > rect.xMax) { rect.xMax = global.x; }
                if (global.y > rect.yMax) { rect.yMax = global.y; }
            }
            else
            {
                float val = global.x;
                rect.xMax = val; rect.xMin = val;
                val = global.y;
                rect.yMax = val; rect.yMin = val;
            }
        }
        return rect;
    }

    /// <summary>
    /// Gives each cell every underlay whose box contains the cell's world position, so overlapping
    /// underlays stack on one cell.
    /// </summary>
    private void AttachUndeground(Match3Matrix matrix, List<GameObject> items){
        if (matrix != null && items != null && items.Count > 0){
            foreach (var cell in matrix.GetCells()){
                if (cell != null && cell.cell != null)
                {
                    Vector3 cellPos = cell.cell.transform.position;
                    foreach (var item in items)
                    {
                        Rect rect = GetObjectSize(item);
                        if (rect.Contains(cellPos))
                        {
                            cell.AddUndeground(item);
                        }
                    }
                }
            }
        }
    }

    //Создание матрицы из префабов-ячеек.
    private Match3Matrix CreateMatrix()  {
        // Collects one X per column and one Y per row by clustering positions within maxDist; the
        // first value seen represents its cluster. Columns run left to right and rows top to
        // bottom, because Y is sorted and then reversed. Example: x values 0, 0.3 and 2 give two
        // columns, {0, 2}.
        GameObject[] cells = ObjBase.GetChilds(gameObject, fieldName);
        List<float> listX = new List<float>(), listY = new List<float>();

        //Некоторые ячейки могут быть без соседь (с одинаковыми xy). Проверям их.
        foreach (var cell in cells){
            Vector3 pos = cell.transform.localPosition;
            bool find = false;
            if(listX.Count > 0){
                foreach (var x in listX){
                    float dx = x - pos.x;
                    if (Mathf.Abs(dx) < maxDist){
                        find = true;
                    }
                }
            }
            if(!find){ listX.Add(pos.x); }

            find = false;
            if(listY.Count > 0){
                foreach (var y in listY){
                    float dy = y - pos.y;
                    if (Mathf.Abs(dy) < maxDist){
                        find = true;
                    }
                }
            }
            if (!find){ listY.Add(pos.y); }
        }
        listX.Sort();
        listY.Sort();
        listY.Reverse();

		// The first dimension is the column count and the second the row count, so i indexes X and
		// j indexes Y.
		Match3Matrix matrix = Match3Matrix.Create(transform, listX.Count, listY.Count, itemsProtos, null, GetCraftProtos());
        for (int i = 0; i < matrix.GetLength(0); i++){
            for (int j = 0; j < matrix.GetLength(1); j++){
                foreach (var cell in cells){         //Присваиваем игровые элементы в матрицу на соответствующие позиции
                    Vector3 pos = cell.transform.localPosition;
                    float dx = Mathf.Abs(listX[i] - pos.x);
                    float dy = Mathf.Abs(listY[j] - pos.y);
                    if(dx < maxDist && dy < maxDist){
                        // Ids run across a row first. Example: with 3 columns, the slot at i=2,
                        // j=1 gets id 5.
                        int id = i + j * matrix.GetLength(0);
						GameObject bg = null;
                        Match3Cell matrixCell = new Match3Cell(){ id = id, cell = cell, bg = bg };
                        matrixCell.onTouch = onItemTouch;
                        matrixCell.onRelease = onItemRelease;
                        matrixCell.matrix = matrix;
                                                                
                        if (matrixCell.audioLanding == null){
                            matrixCell.audioLanding = audioLanding;
                        }

                        matrix.AddCell(i, j, matrixCell);
                        // Only the first cell object found for a slot is used; slots that no cell
                        // lands in get no Match3Cell, which is why callers check GetCell for null.
                        break;
                    }
                }
            }
        }
        return matrix;
    }

	override protected void StartGame(){
		base.StartGame ();
		// The base start runs first, then the field is resolved once so the player begins on a
		// settled board.
		SortMatrix ();
	}

	override protected void ExtraGame(){
		base.ExtraGame ();
		SortMatrix ();
	}

    /// <summary>
    /// Waits after a remix, then sorts if the remix reported available moves and fails the level if
    /// it reported none.
    /// </summary>
    IEnumerator IESortMatrix(float delay, int steps){
        yield return new WaitForSeconds(delay);
		if (steps > 0)
		{
			SortMatrix ();
		} else
		{
			GameFail ();
		}
    }

    private void SortMatrix(){
		SortMatrix (SortMatrixComplete);   
	}

	/// <summary>
	/// Asks for a new craft item when the craft goal is not yet covered by crafts on the field plus
	/// crafts collected, and either none is on the field or at most 10 steps remain. Example: goal
	/// 3, one on the field, one collected, 15 steps left gives false; with 10 steps left it gives
	/// true.
	/// </summary>
	private bool CraftRequired(){
		Match3Item.Type type = Match3Item.Type.CRAFT;
		int score = Game.currLevel.goalScore.GetScore (type);
		if (score > 0)
		{
            List<Match3Cell> crafs = matrix.GetCells(type);
			int n1 = (crafs != null)? crafs.Count : 0;
			int n2 = scoreTotal.GetScore (type);
			int n = score - (n1 + n2);
			if (n > 0)
			{              
                if (n1 == 0 || (Game.currLevel.steps - steps) <= 10){
                    return true;
                }
			}
		}
		return false;
	}

	GameObject[] GetCraftProtos(){
        List<GameObject> protos = GetCraftProtosList();
        if (protos != null) {
            return protos.ToArray();
        }
		return null;
	}

    /// <summary>
    /// Built lazily and rebuilt whenever empty. It takes the non-null inspector craft prototypes
    /// and, if there are none, clones the first craft item on the field as a hidden child to act as
    /// a template. The list is written back to craftProtos, and an empty result is retried on the
    /// next call.
    /// </summary>
    List<GameObject> GetCraftProtosList(){
        if(craftProtosList == null || craftProtosList.Count < 1){
            craftProtosList = new List<GameObject>();
            if (craftProtos != null && craftProtos.Length > 0){
                foreach (var proto in craftProtos){
                    if(proto != null){
                        craftProtosList.Add(proto);
                    }
                }
            }
            if(craftProtosList.Count < 1 && matrix != null){
                List<Match3Item> itemsM3 = matrix.GetItems(Match3Item.Type.CRAFT);
                if (itemsM3 != null){
                    foreach (var itemM3 in itemsM3){
                        if (itemM3 != null && itemM3.item != null){
                            GameObject protoCopy = Instantiate(itemM3.item);
                            protoCopy.transform.SetParent(transform);                                        
                            protoCopy.SetActive(false);
                            craftProtosList.Add(protoCopy);
                            break;
                        }
                    }
                }
            }
            if (craftProtosList.Count > 0){
                craftProtos = craftProtosList.ToArray();
            }
        }
        return craftProtosList;
    }

    /// <summary>
    /// The Randomizer is sized by the list length at first use; the result is null when no craft
    /// prototype exists.
    /// </summary>
    public GameObject GetCraftProtoRandom(){
        GameObject objRandom = null;
        List<GameObject> list = GetCraftProtosList();
        if (list != null && list.Count > 0){
            if (rndProto == null){
                rndProto = new Randomizer(list.Count);
            }
            objRandom = list[rndProto.GetRandom()];
        }
        return objRandom;
    }

    //Сортировка после удаления элементов.
    private void SortMatrix(System.Action onComplete, float delay = -1){
		// Cells stay disabled for the whole cascade; EndStep or ItemReleaseComplete turns them
		// back on. Example of the count: level combs_count 2, 8 steps left and 10 free cells give
		// max(2, 1) = 2. With 3 or fewer free cells, Random.Range(1, 2) on ints yields 1.
		CellsEnabled (false);
        GameObject[] craftProtosMatrix = null;
        if (CraftRequired()){            
            craftProtosMatrix = new GameObject[]{GetCraftProtoRandom()};
        }
		int combs_count = ((Game.currLevel.steps - steps) <= 5)? 3 : 1;
		if (matrix.GetFreeCellsCount () > 3) {
			combs_count = Mathf.Max (Game.currLevel.combs_count, combs_count);
		} else {
			combs_count = UnityEngine.Random.Range (1, 2);
		}
        // BurnItems(Match3Result) is the cascade's burn callback, so matches made while items fall
        // are scored as they happen.
        matrix.SortCascade(craftProtosMatrix, combs_count, onComplete, BurnItems);
    }

    /// <summary>
    /// While a remix is in progress this returns at once, and DoRemix restarts the loop. New
    /// matches are burned and sorted again, which calls back here until nothing burns. With no
    /// moves left, a CRAFT step result is tried before remixing. Otherwise the step type depends on
    /// whether the player has just scored a match, and step_done is reset so the next pass does not
    /// repeat it.
    /// </summary>
    private void SortMatrixComplete(){
        if (isMixing){
            return;
        }
        Match3Score score = BurnMatrix();
		if(score != null && score.GetItemsCount() > 0){             //Если есть какие нибудь следующие комбинации
            SortMatrix();
		}else {
            int count = matrix.MatchSteps();        //Количество доступных шагов


            if (count < 1){
                Match3Result result = matrix.TicStep(Match3Item.Type.CRAFT);       //Обрабатываем последний сделанный шаг
                if(result != null){
                    ProcessResult(result);
                }else{
                    Remix();
                }            
            }else{
                // A result means the matrix did something this step, so ProcessResult sorts again;
                // no result means the board is settled and the turn ends.
                Match3Result result = (!step_done)? matrix.TicStep(Match3Item.Type.CRAFT) : matrix.TicStep();       //Обрабатываем последний сделанный шаг
                step_done = false;
                if(result != null){                                     //Если есть результат обработки шага.
                    ProcessResult(result);
                }else{
                    EndStep();
                }
                // The autopilot makes its next move only after the board is settled.
                if (isAutoPilot && !finished){
                    AutoPilotStep();
                }
            }
        }
	}

    /// <summary>
    /// Reuses the mixer if one exists, otherwise loads it. Bounds start at 0, and the box over the
    /// items' world positions is centred to place the mixer. isMixing holds SortMatrixComplete off
    /// until DoRemix runs.
    /// </summary>
    private void Remix(){
        Debug.Log("REMIX");
        isMixing = true;
        if (mixer == null){
            GameObject prefab = Resources.Load("MIXER") as GameObject;
            prefab = Instantiate(prefab) as GameObject;
            mixer = prefab.GetComponent<Mixer>();
        }else{
            mixer.gameObject.SetActive(true);
        }

        float minX = 0, maxX = 0, minY = 0, maxY = 0;
        List<GameObject> items = new List<GameObject>();
        foreach (var cell in matrix.GetCells()){
            if (cell != null && cell.GetItemMatch3() != null){
                GameObject item = cell.GetItemMatch3().item;
                if (item != null){
                    items.Add(item);
                    Vector3 pos = item.transform.position ;
                    minX = Mathf.Min(minX, pos.x);
                    maxX = Mathf.Max(maxX, pos.x);
                    minY = Mathf.Min(minY, pos.y);
                    maxY = Mathf.Max(maxY, pos.y);
                }
            }
        }

		List<GameObject> itemsMixing = matrix.GetMixingItems(mixIgnoreTypes);
        mixer.transform.SetParent(transform);
        mixer.transform.localPosition = new Vector3((maxX + minX) / 2, (maxY + minY) / 2, 0);
        mixer.Remix(itemsMixing, DoRemix);
    }

    /// <summary>
    /// The mixer is destroyed, so the next Remix loads a new one. isMixing is cleared before the
    /// data remix so the sort scheduled 1.1 s later is not ignored.
    /// </summary>
    private void DoRemix(){
        Debug.Log("DO REMIX");

        if(mixer != null){
            Destroy(mixer.gameObject);
        }

        isMixing = false;
        int steps = matrix.Remix(mixIgnoreTypes);
        StartCoroutine( IESortMatrix(1.1f, steps) );
    }

    /// <summary>
    /// Called after the completion text; the remaining steps are then played by the autopilot.
    /// </summary>
    void onMenuComplete(){
        isAutoPilot = true;
		AutoPilotStep ();
    }

    /// <summary>
    /// Adds the step result to the score, runs its burns, and sorts again when they finish.
    /// </summary>
    private void ProcessResult(Match3Result res){
        if (res != null){
            scoreTotal.Add(res);
			StartBurn (res, () => SortMatrix());
	        UpdateCounters();
        }
    }

	/// <summary>
	/// Only marks the stars as dirty; EndStep redraws them.
	/// </summary>
	protected override void UpdateStars(int stars){
		toUpdateStars = true;
	}

    /// <summary>
    /// Set by onItemRelease when a player move matched; SortMatrixComplete uses it to choose the
    /// TicStep variant.
    /// </summary>
    bool step_done = false;

    /// <summary>
    /// Schedules the next hint, re-enables cells, refreshes the counters and stars, then checks for
    /// a finish. The first time isEnding is seen, it records steps_complete, hides helpers, shows
    /// the completion text and blocks the interface.
    /// </summary>
    private void EndStep(){
		step_done = false;
        PreparePulse();

        CellsEnabled();
        UpdateCounters();

		if (toUpdateStars) {
			toUpdateStars = false;
			interFace.SetStars (currStars ());
		}

        CheckFinish();

		if (isEnding && !gameComplete) {
			gameComplete = true;
			steps_complete = steps;
			if (helpers != null) {
				foreach (var helper in helpers) {
					if (helper != null){
						helper.SetActive (false);
					}
				}    
			}		
			OutTextComplete ();
			interFace.Block ();                     //Деактивируем кубик(Если он активен, при этом неоходимо завершить текущее движение)
		}
    }

	/// <summary>
	/// Loads the text once; two seconds later IEOutTextCompleteFinished removes it and hands play
	/// to the autopilot.
	/// </summary>
	private void OutTextComplete(){
		if (textComplete == null) {
			GameObject proto = Resources.Load ("TEXT-COMPLETE") as GameObject;
			Debug.Log (proto != null ? proto.name + " loaded" : "none loaded");
			textComplete = Instantiate (proto);
			textComplete.transform.position = Vector3.zero;
			textComplete.transform.SetParent (transform);
			this.playAudio (soundComplete);
			StartCoroutine (IEOutTextCompleteFinished (2f));
		}
	}

	IEnumerator IEOutTextCompleteFinished(float delay){
		yield return new WaitForSeconds (delay);
		if (textComplete != null) {
			Destroy (textComplete);
		}
		onMenuComplete ();
	}

	/// <summary>
	/// The autopilot component is created on first use and shares this matrix. Its moves go through
	/// onItemRelease, so they take the same scoring and sorting path as a player's.
	/// </summary>
	private void AutoPilotStep(){
		if (autoPilot == null) {
			autoPilot = gameObject.AddComponent<Match3Auto> ();
			autoPilot.matrix = matrix;
			autoPilot.currLevel = Game.currLevel;
		}
		autoPilot.Step (onItemRelease, scoreTotal, mixIgnoreTypes);
	}

    private void PreparePulse()
    {
        PreparePulse(pulseWaitTime);
    }

    /// <summary>
    /// Start items pulse immediately; otherwise the hint is scheduled dt seconds ahead for
    /// Update_This.
    /// </summary>
    private void PreparePulse(float dt)
    {
		if (pulseOnStartItems != null && pulseOnStartItems.Length > 0) {
			StartPulse ();
		} else {
			pulseTime = Time.time + dt;
		}
    }

    /// <summary>
    /// No hints after the finish or under autopilot. The start-item list is used once and then
    /// cleared, so later hints take the general branch. That branch passes the goal and current
    /// score when usefullPulse is set, and nulls otherwise.
    /// </summary>
    private void StartPulse()
    {
        Debug.Log("StartPulse");
        if (!finished && !isAutoPilot)
        {
			if (pulseOnStartItems != null && pulseOnStartItems.Length > 0) {
				List<Match3Cell> cells = null;
				foreach (var item in pulseOnStartItems) {
                    if (item != null)
                    {
                        ObjectMatch3Item itemOM3 = item.GetComponent<ObjectMatch3Item>();
                        if (itemOM3 != null && itemOM3.itemMatch3 != null && itemOM3.itemMatch3.cell != null)
                        {
							if (cells == null)
								cells = new List<Match3Cell> ();
							cells.Add (itemOM3.itemMatch3.cell);
						}
					}
				}
				Match3Cell[] cellsArray = (cells != null ? cells.ToArray () : null);
				matrix.StartPulseMatch (cellsArray);
				pulseOnStartItems = null;
			} else {
				if (usefullPulse) {
					matrix.StartPulseMatch (Game.currLevel.goalScore, scoreTotal);
				} else {
	                matrix.StartPulseMatch(null, null);
				}
			}
        }
    }

    /// <summary>
    /// Finds an item's slot by GameObject instance id; the result is {i, j}, or null if no cell
    /// holds it.
    /// </summary>
    private int[] getCellIndexByItem(int item_id)
    {
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                Match3Cell cell = matrix.GetCell(i, j);
                if(cell != null && cell.GetItemMatch3() != null)
                {
                    GameObject obj = cell.GetItemMatch3().item;
                    if(obj != null && obj.GetInstanceID() == item_id)
                    {
                        return new int[] {i, j};
                    }
                }
            }
        }
        return null;
    }

    private void CellsEnabled(bool enabled)
    {
        CellsEnabled(-1, -1, enabled);
    }

    /// <summary>
    /// ni, nj name one cell to skip; -1, -1 skips none. Disabling is always applied. Enabling is
    /// skipped once the autopilot component exists, since Unity's object-to-bool conversion is true
    /// for a live component.
    /// </summary>
    private void CellsEnabled(int ni, int nj, bool enabled)
    {
        if (!autoPilot || !enabled)
        {
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    if (i != ni || j != nj)
                    {
                        if(matrix.GetCell(i, j) != null)
                        {
                            matrix.GetCell(i, j).Enabled(enabled);
                        }
                    }   
                }
            }
        }
    }
    //Прикоснулись пальцем
    private void onItemTouch(Index index)    {        
        // Freezes every other cell during the drag, stops any running hint and cancels a scheduled
        // one.
        if(IsStarted() && index != null) {
            isItemTouched = true;
            CellsEnabled(index.i, index.j, false);
            matrix.StopPulseMatch();

            pulseTime = -1;
            if (pulseCoroutine != null)
            {
                StopCoroutine(pulseCoroutine);
                pulseCoroutine = null;
            }
        }
    }

    /// <summary>
    /// Stamping the time here keeps hints from appearing right after a burn.
    /// </summary>
    private void AddScore(Match3Score score){
        lastBurnTime = Time.time;
		scoreTotal.Add(score);
        UpdateCounters();
    }
    //Сжигаем пустую матрицу.
    private void BurnItems(Match3Result result){
        // Used as the cascade's burn callback: the result's items fly away and its persons are
        // spawned at once, without trace bullets.
        Match3Score scoreTotalTmp = BurnResult(result);
        AddScore(scoreTotalTmp);
    }

    //Удаляем все комбинации на матрице
    private Match3Score BurnMatrix(){
        // Burns every combination now on the field; the returned score tells SortMatrixComplete
        // whether anything burned.
        Match3Result result = matrix.Burn();
        Match3Score scoreTotalTmp = BurnResult(result);
        AddScore(scoreTotalTmp);
        return scoreTotalTmp;
    }

	/// <summary>
	/// The 0.5 s default is the flight time to the progress bar.
	/// </summary>
	private void OutFly(List<Match3Item> items){
		OutFly (items, 0.5f);
	}

	private void OutFly(List<Match3Item> items, float dt){
		if (items != null) {
			foreach (var item in items)
				OutFly (item, dt);
		}
	}

	private void OutFly(Match3Item item){
		OutFly (item, 0.5f);
	}

	/// <summary>
	/// Z is flattened first. An item whose type has a progress icon and whose goal is not yet
	/// reached is detached and tweened to that icon, and iTween calls BurnComplete by name when the
	/// move ends. Other items drop out and are deleted at once. Example: goal 10 with 10 already
	/// counted drops out. Callers add to scoreTotal either before or after this call, which changes
	/// what the check sees.
	/// </summary>
	private void OutFly(Match3Item item, float dt){
		if (item != null && item.item != null) {
			Vector3 v = item.item.transform.position;
			v.z = 0;
			item.item.transform.position = v;

			GameObject itemProgress = progressBar.GetProgressItem (item.type);
			var itemOM3 = item.item.GetComponent<ObjectMatch3Item> ();
			if (itemProgress != null && scoreTotal.GetScore(item.type) < Game.currLevel.goalScore.GetScore(item.type)) {
				float z = v.z;
				v = (itemProgress != null) ? Tools.PosInWorld (itemProgress) : Vector3.left * Screen.width / 2;
				v.z = z;				
				Vector3 scaleTo = item.GetItemOM3 () != null ? item.GetItemOM3 ().outFlyScaleTo : Vector3.one;
				var itemGo = item.WithdrawItemOutFly ();
				iTween.RotateTo (itemGo, iTween.Hash ("rotation", Vector3.zero, "time", dt, "easetype", "linear"));
				iTween.ScaleTo (itemGo, iTween.Hash ("scale", scaleTo, "time", dt, "easetype", "linear"));
				iTween.MoveTo (itemGo, iTween.Hash ("position", v, "time", dt, "oncompletetarget", gameObject, "easetype", "linear", 
                                                    "oncomplete", "BurnComplete", "oncompleteparams", itemGo));
				if (!finished) {
					SoundManagerSingle.PlaySound (itemOM3.harvestAudio);
				}
			} else {
				itemOM3.DropOut ();
				BurnComplete (item.item);
				if (!finished) {
					SoundManagerSingle.PlaySound (itemOM3.dropOutAudio);
				}
			}
		}
	}

	/// <summary>
	/// Builds the smallest grid around the items' cell indices, with null where no item sits.
	/// Example: items at (2,3), (2,4) and (3,4) give a 2×2 grid whose [1,0] is null. If no item has
	/// a valid index, min and max stay -1 and the grid is 1×1.
	/// </summary>
	Match3Item[,] GetCombination(List<Match3Item> items)
	{
		if (items == null || items.Count < 1)
			return null;
        Dictionary<Index, Match3Item> itemsDic = new Dictionary<Index, Match3Item>();

		int minI = -1, maxI = -1, minJ = -1, maxJ = -1;	

		foreach(var m3Item in items)
		{
			if (m3Item != null && m3Item.item != null)
			{
				Index index = matrix.GetCellIndex(m3Item.item.transform.position);
				if (index.i >= 0 && index.j >= 0)
				{
					itemsDic.Add(index, m3Item);
					if (minI < 0)
						minI = index.i;
					else
						minI = Mathf.Min(index.i, minI);
					if (maxI < 0)
						maxI = index.i;
					else
						maxI = Mathf.Max(index.i, maxI);
                    if (minJ < 0)
                        minJ = index.j;
                    else
                        minJ = Mathf.Min(index.j, minJ);
                    if (maxJ < 0)
                        maxJ = index.j;
                    else
                        maxJ = Mathf.Max(index.j, maxJ);
                }
			}
		}
        int dI = maxI - minI + 1;
        int dJ = maxJ - minJ + 1;
        Match3Item[,] comb = new Match3Item[dI, dJ];
        for(int i = 0; i < dI; i++)
        {
            for(int j = 0; j < dJ; j++)
            {
                int kI = minI + i, kJ = minJ + j;
				comb[i,j] = null;
                foreach(var index in itemsDic.Keys)
                {
                    if(index.i == kI && index.j == kJ)
                    {
                        comb[i, j] = itemsDic[index];
                        break;
                    }
                }
            }
        }
        return comb;
	}

    /// <summary>
    /// Prints row by row (j outer), each value followed by a comma and each row ended by a newline;
    /// a null grid prints NULL.
    /// </summary>
    public string CombToString(byte[,] comb){
        if (comb == null)
        {
            return "NULL";
        }
        string str = string.Empty;
		for (int j = 0; j < comb.GetLength(1); j++) {
			for (int i = 0; i < comb.GetLength(0); i++) {
				str += comb [i, j].ToString ();
				str += ",";
			}
			str += "\n";
		}
		return str;
    }

	/// <summary>
	/// Empty slots stay 0; each item's type number is truncated to a byte.
	/// </summary>
	byte[,] GetBytes(Match3Item[,] items){

		byte[,] comb = new byte[items.GetLength(0),items.GetLength(1)];
		for(int i = 0; i < comb.GetLength(0); i++){
			for (int j = 0; j < comb.GetLength(1); j++) {
				if(items[i,j] != null){
					comb[i,j] = (byte)items[i,j].GetItemTypeInt();
				}
			}
		}
		return comb;
	}

	//проврка (сгорят такие метеориты)
	GameObject HasCombination(Match3Item[,] items, Match3Item.Type personType){

		// Tries the person's burn pattern in 8 orientations, 4 rotations for each of 2 flips, at
		// every offset that fits. A placement matches when all the bytes it covers are equal. The
		// object under the pattern's highest-value cell is returned. Loop bounds are recomputed
		// after each rotation, so an orientation that does not fit runs no iterations.
		if (items == null)
			return null;

		byte[,] burnComb = Match3Item.GetBurnCombination (personType);
        if (burnComb == null)
        {
            return null;
        }

		if ((items.GetLength (0) >= burnComb.GetLength (0) && items.GetLength (1) >= burnComb.GetLength (1)) || 
		    (items.GetLength (1) >= burnComb.GetLength (0) && items.GetLength (0) >= burnComb.GetLength (1))) {	
			MatrixByte matrix = new MatrixByte (GetBytes(items));

			MatrixByte combMatrix = new MatrixByte(burnComb);
			int combCount = combMatrix.GetNonZeroCount();

			for (int n = 0; n < 2; n++) {
				for (int m = 0; m < 4; m++) {
					for (int i = 0; i < matrix.GetLength (0)-combMatrix.GetLength (0) + 1; i++) {
						for (int j = 0; j < matrix.GetLength (1)-combMatrix.GetLength (1) + 1; j++) {
							byte[] item = matrix.GetItems (combMatrix, i, j);
							if (item != null && item.Length >= combCount) {
								bool same = true;
								for (int k = 1; k < item.Length; k++) {
									if (item [k] != item [0]) {
										same = false;
										break;
									}
								}
								if (same) {
									Index index = combMatrix.GetMaxValueIndex ();
									index.i += i;
									index.j += j;
									if (items [index.i, index.j] == null || items [index.i, index.j].item == null) {
										Debug.LogWarning("!!!!!!! items[" + index + "] is NULL");
									}else{
										return items [index.i, index.j].item;
									}
								}
							}
						}
					}                    
					combMatrix.RotateMatrix ();
				}
				combMatrix.FlipMatrix ();
			}
		}
		return null;
	}



    /// <summary>
    /// Uses the first person prototype of the data item's type. The clone keeps the prefab's name,
    /// is linked both ways and is attached to the cell. Without a prototype the data item comes
    /// back with no object.
    /// </summary>
    Match3Item CreateItem(Match3Item itemM3, Match3Cell cell){

        GameObject prefab = null;
        foreach (var proto in personsProtos){
            if (proto != null){
                ObjectMatch3Item item = proto.GetComponent<ObjectMatch3Item>();
                if(item != null && item.type == itemM3.type){
                    prefab = proto;
                    break;
                }
            }
        }

		if (prefab != null) {			
			GameObject item = Instantiate (prefab) as GameObject;
			ObjectMatch3Item objOM3 = item.GetComponent<ObjectMatch3Item> ();
            objOM3.itemMatch3 = itemM3;
            itemM3.item = objOM3.gameObject;
            item.name = prefab.name;
			AttachItem (cell, itemM3);            
        }
        return itemM3;
	}

    Match3Item CreateItem(Match3Item.Type type, Match3Cell cell)    {
        Match3Item itemM3 = Match3Item.Create(type, null);
        return CreateItem(itemM3, cell);
    }

    //Обработка результата - удаление, создание оружия и т.п.
    Match3Score BurnResult(Match3Result result){
        // The score is built before the null check, so a null result still returns a score object.
        // Persons are created directly here, unlike StartBurn, which traces bullets first.
        Match3Score score = new Match3Score();
        score.Add (result);
        if (result != null){

            if (result.items != null){
                foreach (var item in result.items){
                    OutFly(item);
                }
            }
            if (result.persons != null){
                foreach (var person in result.persons){
                    if(person != null && person.cell != null){
                        CreateItem(person, person.cell);
                    }
                }
            }
        }
		return score;
    }

	void BurnCompleteSet(GameObject[] items){
		foreach (var item in items) {
			BurnComplete (item);
		}
	}

	/// <summary>
	/// iTween calls this by name through oncomplete, so renaming it breaks flights. Tweens are
	/// stopped before deletion so none runs on a destroyed object.
	/// </summary>
	void BurnComplete(GameObject item){
		if (item != null) {
			iTween.Stop (item);
			ObjBase.Delete (item);
		}
    }

    //Сжигаем группу элементов. После этого - сортируем матрицу
    void BurnItems(List<Match3Item> items, System.Action onComplete){
        // Flights are staggered as dt/3 + 2·(i/n)·dt/3. Example: 3 items with dt 0.5 take about
        // 0.167, 0.278 and 0.389 s. Every flight is shorter than dt, so onComplete after dt runs
        // once all have landed.
        float dt = 0.5f;
        if(items != null){
            for (int i = 0; i < items.Count; i++){
                float k = dt / 3 + 2 * (i / (float)items.Count) * dt / 3;
                OutFly(items[i], k);
				scoreTotal.Add (items [i].type);
            }
        }
		StartCoroutine (IEBurnComplete (onComplete, dt));
    }

	IEnumerator IEBurnComplete(System.Action onComplete, float dt){
		yield return new WaitForSeconds (dt);
		if (onComplete != null) {
			onComplete ();
		}
	}

	/// <summary>
	/// Returns the first entry that still has a scene object, or null.
	/// </summary>
	Match3Item GetFirstItem(List<Match3Item> items){
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null && items[i].item != null){
                return items[i];
			}
        }
        return null;
    }

	/// <summary>
	/// Recursive chain burn. Items hit by TryBurn that have their own burn type fire again from
	/// their cell, in a direction taken from their world offset to the first item and truncated to
	/// ints; the rest fly away and score. Only the top call gets onComplete, after 0.5 s. With
	/// burnType NONE, dt stays 0, so onComplete runs at once and null is returned.
	/// </summary>
	private List<Match3Item> BurnByType(int ni, int nj, int di, int dj, 
                                        Match3Action.BurnType burnType, 
                                        System.Action onComplete, bool extra){
        float dt = 0;
		List<Match3Item> items = null;
		if(burnType != Match3Action.BurnType.NONE){
            dt = 0.5f;
			Match3Result result = matrix.TryBurn(ni, nj, di, dj, burnType, extra);
			if(result != null && result.items != null){
				items = result.items;
                Match3Item mFirst = GetFirstItem(items);
                if (items != null && mFirst != null)
                {
					Vector2 bulletPos = mFirst.item.transform.position;
					for(int i = 0; i < items.Count; i++)
					{
						if(items[i] != null){
							if(items[i].GetBurnType() != Match3Action.BurnType.NONE && items[i].item != null)
							{
								Index index = matrix.GetCellIndex(items[i].item.transform.position);
								if(index.i >= 0 && index.j >= 0 && items[i] != null && items[i].item != null){
									Vector2 dist = (Vector2)items[i].item.transform.position - bulletPos;
									List<Match3Item> actionItems = 
                                        BurnByType(index.i, index.j, (int)dist.y, (int)dist.x, items[i].GetBurnType(), null, true);
									items[i].Activate((int)dist.y, (int)dist.x, actionItems, extra);					
								}
							}else{
								float k = dt / 3 + 2 * (i / (float)items.Count) * dt / 3;
                                OutFly(items[i], k);
								scoreTotal.Add (items [i].type);
							}
						}
					}
				}
			}        
        }
        if (dt > 0) {
			StartCoroutine (IEBurnComplete (onComplete, dt));
		} else if (onComplete != null) {
			onComplete ();
		}
        return items;
    }

	/// <summary>
	/// Counts a move and refreshes the step display.
	/// </summary>
	void addStep(){
		steps++;
		UpdateCounters ();
	}	

    /// <summary>
    /// Also the autopilot's entry point. Before start it does nothing. A matching move counts a
    /// step, scores, burns and then goes through ItemsStepsPrepare. A non-matching release just
    /// sorts, and that path re-enables cells at EndStep.
    /// </summary>
    private void onItemRelease(Match3Result result){
		if(!IsStarted()){
            return;
        }

        isItemTouched = false;

        if (result!=null && result.items != null && result.items.Count > 0) {
			step_done = true;						//Шаг сделан ?
			addStep();
			scoreTotal.Add (result);
			StartBurn (result, ItemsStepsPrepare);
        } else {
            SortMatrix ();
        }
    }

	/// <summary>
	/// Sorts with ItemsSteps as the completion, so automatic item actions run once before
	/// SortMatrixComplete.
	/// </summary>
	void ItemsStepsPrepare(){
        SortMatrix(ItemsSteps);
	}

	/// <summary>
	/// Items that act on their own after a move are returned to their places, and the board is
	/// sorted again 0.2 s later. With no such items, the step resolves at once and the cells are
	/// re-enabled.
	/// </summary>
	void ItemsSteps(){
		List<Match3Item> actItems = matrix.DoAutoSteps ();
		if (actItems != null) {
			foreach (var item in actItems) {
				if (item != null)
					item.GoBack ();
			}

			StartCoroutine (IEItemReleaseComplete (0.2f));
		} else {
			ItemReleaseComplete ();
		}
	}

    IEnumerator IEItemReleaseComplete(float delay){
        yield return new WaitForSeconds(delay);
        SortMatrix();
    }
    
    void ItemReleaseComplete(){
        SortMatrixComplete();
        CellsEnabled();
    }

    private void CellsEnabled()
    {
        CellsEnabled(-1, -1, true);
    }

    /// <summary>
    /// Gives the first index whose item still has an object, falling back to 0.
    /// </summary>
    private int GetIndexFrom(Match3Result result)
    {
        for (int i = 0; i < result.Count; i++)
        {
            if (result.items[i] != null && result.items[i].item != null)
            {
                return i;
            }
        }
        return 0;
    }

    //Обработка действий элементов.
	//только если первый элемент не empty
    void StartBurn(Match3Result result, System.Action onComplete)   {
        // The first live item acts as the bullet origin. Burn-type items fire along the dominant
        // axis of their offset from it. Example: bullet (2,2), item (2,5) gives dirRow 0, dirCol
        // 1. Mathf.Sign(0) is 1, so the bullet item itself gets dirCol 1. onComplete goes to the
        // first such burn and is then nulled so it runs once; if none took it, persons or the
        // direct call receive it.
        if (result != null){
			if (result.items != null) {
				int itemIndex = GetIndexFrom (result);
				Index bulletIndex = (result.items[itemIndex] != null && result.items[itemIndex].item != null) ? matrix.GetCellIndex (result.items[itemIndex].item.transform.position) : null;
				if (bulletIndex != null) {
					foreach(var item in result.items){
						if(item != null)
						{
							if(item.GetBurnType() == Match3Action.BurnType.NONE)
							{
								OutFly(item);
							}else if(item != null && item.item != null)
							{
								Index itemIndex2 = matrix.GetCellIndex(item.item.transform.position);
								int dirRow = itemIndex2.i - bulletIndex.i;
								int dirCol = itemIndex2.j - bulletIndex.j;
								if(Mathf.Abs(dirRow) > Mathf.Abs(dirCol)){
									dirRow = (int)Mathf.Sign(dirRow);
									dirCol = 0;
								}else{
									dirRow = 0;
									dirCol = (int)Mathf.Sign(dirCol);
								}
								List<Match3Item> actItems = BurnByType(itemIndex2.i, itemIndex2.j, dirCol, dirRow, item.GetBurnType(), onComplete, true);
								item.Activate(dirCol, dirRow, actItems, true);
								onComplete = null;
							}
						}
					}
				}
			}
            if(result.persons != null){
				CreatePersons (result.persons, result.person_cells, onComplete);
            } else if(onComplete != null){
                onComplete();
            }
        } else if (onComplete != null){
                onComplete();
        }
    }

	/// <summary>
	/// person_cells[i] are the source cells for persons[i]. Only the first person carries
	/// onComplete, so the game continues once that person appears.
	/// </summary>
	void CreatePersons(List<Match3Item> persons, List<Match3Cell[]> person_cells, System.Action onComplete)
	{
		if (persons != null) {
			for (int i = 0; i < persons.Count; i++) {
				Match3Item person = persons [i];
				if (person != null && person.cell != null) {
					var param = (i == 0) ? new object[] { person, onComplete } : new object[] { person, null };
					TraceResult (person, person_cells [i], CreatePersonsComplete, param);
				}
			}
		}
	}
	/// <summary>
	/// param holds the person, then onComplete. The first time a weapon type is seen (count below
	/// 0) outside autopilot, the info menu opens and takes onComplete, so play resumes when it
	/// closes. The count is then set to 0 so the menu does not show again.
	/// </summary>
	void CreatePersonsComplete(object[] param)
	{
		Match3Item person = (Match3Item)param [0];
		System.Action onComplete = (System.Action)param [1];
		CreateItem (person, person.cell);	
		PlayPersonAudio (person, ObjectMatch3Item.State.APPEAR);
		if (!finished && !isAutoPilot && ACCOUNT.GetWeapon (person.type) < 0) {
			MenuWeaponAboutUI dialog = MenuUI.OpenMenu ("MENU-WEAPON-ABOUT").GetComponent<MenuWeaponAboutUI> ();
			dialog.Set (person.type, onComplete, false);
			ACCOUNT.AddWeapon (person.type, 0);
		} else if (onComplete != null) {
			onComplete ();
		}
	}

	void PlayPersonAudio(Match3Item person, ObjectMatch3Item.State state)
	{
		if (person != null && person.item != null) {
			AudioClip clip = GetAudioClip (person, state);
			if (clip != null) {
				var itemOM3 = person.item.GetComponent<ObjectMatch3Item> ();
				SoundManagerSingle.PlaySound (clip);
			}
		}
	}

	/// <summary>
	/// Only ATTACK and APPEAR have clips; any other state gives null.
	/// </summary>
	AudioClip GetAudioClip(Match3Item person, ObjectMatch3Item.State state)
	{
		if (person != null && person.item != null) {
			var itemOM3 = person.item.GetComponent<ObjectMatch3Item> ();
			if (itemOM3 != null) {
				switch (state) {
				case ObjectMatch3Item.State.ATTACK:
					return itemOM3.audioAttack;
				case ObjectMatch3Item.State.APPEAR:
					return itemOM3.audioAppear;
				}
			}
		}
		return null;
	}

	GameObject protoTrace;

	/// <summary>
	/// One bullet per source cell flies to the person; only the bullet from the nearest cell
	/// carries the callback. Duration is 0.5·(1 − 0.5·d/span), where span is the gap between the
	/// nearest and farthest cells. Example: cells at distances 1 and 3 on a line give span 2, so
	/// 0.375 s and 0.125 s.
	/// </summary>
	void TraceResult(Match3Item person, Match3Cell[] person_cells, System.Action<object[]> onComplete, object[] onCompleteParams){
		if (person != null && person.cell != null) {
			GameObject prefabBullet = protoTrace;
			List<Vector3> positionsOut = new List<Vector3> ();
			foreach (var cell in person_cells) {
				Vector3 pos = cell.cell.transform.position;
				positionsOut.Add (pos);
			}
			Vector3 personPos = person.cell.cell.transform.position;
			int indexNear = GetNearIndex (positionsOut, personPos);
			int indexFar = GetFarIndex (positionsOut, personPos);

			for (int i = 0; i < positionsOut.Count; i++) {
				GameObject bullet = Instantiate (prefabBullet) as GameObject;
				bullet.transform.position = positionsOut [i];
				ObjectGoTo objGoTo = bullet.AddComponent<ObjectGoTo> ();
				System.Action<object[]> cb = (i == indexNear) ? onComplete : null;
				float dt = 0.5f * (1 - 0.5f * (personPos - positionsOut [i]).magnitude / (positionsOut [indexNear] - positionsOut [indexFar]).magnitude);
				objGoTo.GoTo (positionsOut, i, personPos, dt, cb, onCompleteParams);
			}		
		} else if (onComplete != null) {
			onComplete (onCompleteParams);
		}
	}

	/// <summary>
	/// Ties keep the earlier index, and an empty list gives 0.
	/// </summary>
	int GetNearIndex(List<Vector3> points, Vector3 point){
		float distMin = float.MaxValue;
		int index = 0;
		for (int i = 0; i < points.Count; i++) {
			float dist = (point - points [i]).magnitude;
			if (dist < distMin) {
				distMin = dist;
				index = i;
			}
		}
		return index;
	}

	/// <summary>
	/// Ties keep the earlier index, and an empty list gives 0.
	/// </summary>
	int GetFarIndex(List<Vector3> points, Vector3 point){
		float distMax = -1;
		int index = 0;
		for (int i = 0; i < points.Count; i++) {
			float dist = (point - points [i]).magnitude;
			if (dist > distMax) {
				distMax = dist;
				index = i;
			}
		}
		return index;
	}

    /// <summary>
    /// Displays freeze once the level is finished; the step counter pulses when exactly 5 steps
    /// remain.
    /// </summary>
    private void UpdateCounters(){
		if (!finished) {
			progressBar.Set (scoreTotal);                                   //Прогресс-круг
            interFace.SetProgressCircle(scoreTotal.GetTotalScore());        //Обновляем круг с текущим кол-вом очков
			interFace.SetStars (currStars ());
			int steps_left = Mathf.Max (Game.currLevel.steps - steps, 0);   //Кол-во оставшихся шагов
			interFace.SetSteps (steps_left);                                //Обновляем кол-во оставшихся шагов
			if (Game.currLevel.steps - steps == 5) {
				interFace.PulseSteps ();
			}
		}
    }

    /// <summary>
    /// A win needs at least one star and every goal met. If steps remain, isEnding is set instead
    /// and false is returned, so the win comes only after the remaining steps run out. Example: all
    /// goals met with 3 steps left sets isEnding.
    /// </summary>
    private bool IsFinished(){
        if (scoreTotal == null)
        {
            return false;
        }

		if (currStars () < 1) {                                 // 1 star ok
			return false;
		}
        if (Game.currLevel.goalScore != null)
        {
            var keys = Game.currLevel.goalScore.GetScore();
			foreach(var type in keys.Keys){
                int sRequired = keys[type];
                int sTotal = scoreTotal.GetScore(type);
                if(sTotal < sRequired){                
                    return false;
                }
            }
        }
		if (steps < Game.currLevel.steps) {
			isEnding = true;
			return false;
		}
        return true;
    }

	//Проверка на стадию End
    private void CheckFinish() {
        // A fail is declared only when steps are used up without goals met; an ending run waits
        // for IsFinished instead. A spend-life time is recorded when the life count is 4.
        if (IsStarted() && !finished){
            if (IsFinished())
            {
                GameWin(currStars(), scoreTotal);
				finished = true;
				Debug.Log("Global Score= " + ACCOUNT.GetGlobalScore());
			}else if(steps >= Game.currLevel.steps && !isEnding){
                GameFail();
                finished = true;
				// set spend life time
				if(ACCOUNT.GetLife() == 4) {
					ACCOUNT.SetSpendLifeTime();
				}
			}
        }
    }

    // Update is called once per frame
    override protected void Update_This () {
        // Schedules an idle hint once no pulse is running, nothing is touched and more than a
        // second has passed since the last burn, then fires it when its time arrives.
        if (!matrix.IsPulseMatch() && !finished && !isAutoPilot)
        {
            if (pulseTime < 0 && !isItemTouched && Time.time - lastBurnTime > 1){
                PreparePulse();
            }
            if (pulseTime > 0 && Time.time >= pulseTime)
            {
                StartPulse();
                pulseTime = -1;
            }
        }
	}
}
