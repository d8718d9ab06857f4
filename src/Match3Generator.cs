/*
 * Generates items for a board's free cells on a private scratch copy, optionally seeding one-move
 * combinations. GetItems copies the live matrix into the scratch matrix. FillMatrix has
 * SortProcess create XXX placeholders, puts craft types in the lowest columns and inserts rotated
 * or mirrored combination masks where they form no match. It then floods the remaining
 * placeholders outward from typed cells, picking types absent nearby, and finally patches runs on
 * a single-row list. items_list, cells_list and the scratch matrix are shared by these steps and
 * reused across calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

// генератор произвольной матрицы-схемы для значений типа match3
public class Match3Generator : ObjBase {

    // хранилище возможных значений
    Match3Matrix matrix;
    /// <summary>
    /// Placeholders created in the current fill and their cells, in the same order; GetItems reads
    /// the final items back through cells_list.
    /// </summary>
    List<Match3Item> items_list;
    List<Match3Cell> cells_list;

    // возвращает значения для матрицы;
    // произведены из заданных значений и с учетом заданного количества комбинаций из 3х
    public List<Match3Item> GetItems(Match3Matrix curr_matrix, GameObject[] items_protos_objs, GameObject[] craft_protos_objs, int combsCount) {
        var items_protos = GetMatch3Items(items_protos_objs);
        var craft_protos = GetMatch3Items(craft_protos_objs);
        int craftCount = (craft_protos != null ? craft_protos.Count : 0);

        return GetItems(curr_matrix, items_protos, craft_protos, combsCount);
    }

    /// <summary>
    /// Builds type-only items with no scene object from each object that has an ObjectMatch3Item,
    /// skipping the others; an empty outcome becomes null.
    /// </summary>
    private List<Match3Item> GetMatch3Items(GameObject[] objs) {
        List<Match3Item> list = null;
        if(objs != null) {
            list = new List<Match3Item>();
            for(int i = 0; i < objs.Length; i++) {
                var proto = objs[i].GetComponent<ObjectMatch3Item>();
                if(proto != null) {
                    list.Add(Match3Item.Create(proto.type, null));
                }
            }
            if(list.Count < 1) {
                list = null;
            }
        }

        return list;
    }

    public List<Match3Item> GetItems(Match3Matrix curr_matrix, List<Match3Item> items_protos, List<Match3Item> craft_protos, int combs_count) {
        // Nothing is generated when the live board has no free cells.
        var cells = curr_matrix.GetFreeCells();
        if(cells == null || cells.Count < 1) {
            return null;
        }

        // The scratch matrix is created on first use, then overwritten by CopyMatrix on every
        // call, so the returned items are new instances rather than the live board's.
        if(matrix == null) {
            matrix = CreateProcessMatrix(curr_matrix);
        }
        CopyMatrix(curr_matrix, matrix);

        // заполняем матрицу!
        FillMatrix(matrix, items_protos, craft_protos, combs_count);

        // формируем массив
        List<Match3Item> result = new List<Match3Item>();
        // Items are read after filling, so each entry holds the type the fill left in that cell,
        // in placeholder creation order.
        for(int i = 0; i < cells_list.Count; i++) {
            var item = cells_list[i].GetItemMatch3();

            result.Add(item);
        }

        if(result.Count > 0) {
            return result;
        }

        return null;
    }

    // расширенный интерфейс
    public void FillMatrix(Match3Matrix matrix, List<Match3Item> items_protos, List<Match3Item> craft_protos, int combs_required) {
        // Both prototype lists are reduced to distinct types; a null or empty list yields null.
        var items_types = GetTypesList(items_protos);
        var craft_types = GetTypesList(craft_protos);

        FillMatrix(matrix, items_types, craft_types, combs_required);
    }

    // combs_required - сколько как минимум должно быть "шаблонных" комбинаций
    public void FillMatrix(Match3Matrix matrix, List<Match3Item.Type> items_types, List<Match3Item.Type> craft_types, int combs_required) {
        // A null free-cell list leaves the matrix and both lists untouched.
        var cells = matrix.GetFreeCells();
        if(cells == null) {
            return;
        }

        // список всех создаваемых Match3Items
        if(items_list != null) {
            items_list.Clear();
        }
        else {
            items_list = new List<Match3Item>();
        }

        // Заполняем кеширующими блоками xxx
        matrix.SortProcess(CreateXXXItem);

        // инициализация списка ранее созданных Match3Items
        if(cells_list != null) {
            cells_list.Clear();
        }
        else {
            cells_list = new List<Match3Cell>();
        }

        // cells_list mirrors items_list, so it holds the cells that received a placeholder during
        // SortProcess.
        for(int i = 0; i < items_list.Count; i++) {
            cells_list.Add(items_list[i].cell);
        }

        // вставка крафт (1 раз на столбик)
        if(craft_types != null) {
            // Craft is placed before any combinations, so masks can only use the placeholders
            // craft left behind.
            InsertCraft(matrix, craft_types);
        }

        // комбинации из 3х
        if(matrix.MatchCount() < 1) {
            // Combinations are seeded only while the board has no match and fewer one-move steps
            // than combs_required.
            var steps_count = matrix.MatchSteps();
            if(combs_required > steps_count) {
                // насколько шагов, максимально можно повысить количество комбинаций
                int max_combs_count = cells_list.Count / 3 - 1;
                // Capped by the placeholder count and never below 1: with 10 placeholders the cap
                // is 10/3-1 = 2, and with 3 steps found and 6 required the count is min(2, 3) = 2.
                int add_combs_count = Mathf.Max(1, Mathf.Min(max_combs_count, combs_required - steps_count));

                // рандомный порядок типов проверки
                var randomizer = new Randomizer(items_types.Count);

                // Each attempt uses a random mask and a type index from randomizer; a failed
                // insertion is dropped, not retried.
                for(int combId = 0; combId < add_combs_count; combId++) {
                    // 1. или шаблонные, или случайные
                    var comb = Match3Action.GetRandomStepComb();

                    // 2. рандомность типа
                    int rndType = randomizer.GetRandom();
                    bool inserted = InsertCombination(matrix, comb, items_types[rndType]);
                }
            }
        }

        // подстановка
        FillCells(matrix, items_types);

        // проверка результата - если match, подправка
        CheckMatches(matrix, cells_list, items_types);
    }

    // проверка match в подстановке
    // - предварительно исправляем типы (для вертикальных)
    private void CheckMatches(Match3Matrix matrix, List<Match3Cell> cells, List<Match3Item.Type> items_types) {
        // Acts only when every cell in the list shares one row; the first row change ends the
        // method before anything is altered.
        if(cells == null || cells.Count < 1) {
            return;
        }

        // проверка последовательности (нарушение match3)
        for(int i = 1; i < cells.Count; i++) {
            if(cells[i].GetIndex().i != cells[i - 1].GetIndex().i) {
                return;
            }
        }

        // выполняем проверку
        int step = 0;
        // step counts every adjacent equal pair along the list. From the third such pair onward,
        // each further equal pair retypes its later cell: types A A A A give pairs at 1, 2 and 3,
        // so cell 3 is replaced.
        for(int i = 1; i < cells.Count; i++) {
            if(cells[i].GetItemType() == cells[i - 1].GetItemType()) {
                step++;
                if(step > 2) {
                    // на текущей итерации было найдено совпадение:
                    Debug.LogError("CheckMatches: match detected!");

                    // - меняем тип у итема текущей ячейки:
                    int randomId = UnityEngine.Random.Range(0, items_types.Count);
                    // The new type is drawn uniformly and may equal the old one; the cell is then
                    // written back at its own index.
                    var newItem = Match3Item.Create(items_types[randomId], null);
                    cells[i].AddItem(newItem);

                    var index = cells[i].GetIndex();
                    matrix.AddCell(index.i, index.j, cells[i]);
                }
            }
        }
    }

    private void InsertCraft(Match3Matrix matrix, List<Match3Item.Type> craft_types) {
        // available
        List<Match3Cell> avail_cells = matrix.GetCells(Match3Item.Type.XXX);

        // taken
        List<Match3Cell> cells = new List<Match3Cell>();

        // Without XXX placeholders no craft is placed.
        if(avail_cells == null || avail_cells.Count < 1) {
            return;
        }

        // COLUMN insert
        for(int _j = 0; _j < matrix.GetLength(1) && cells.Count < craft_types.Count; _j++) {
            foreach(var item in avail_cells) {
                Index index = item.GetIndex();
                if(index.j == _j) {
                    cells.Add(item);
                }
            }
        }

        if(cells == null || cells.Count < 1) {
            return;
        }

        // Each craft item takes a distinct random slot. With more craft types than gathered cells,
        // the types left over once the cells run out are not placed.
        for(int i = 0; i < craft_types.Count && cells.Count > 0; i++) {
            // random select
            int index = UnityEngine.Random.Range(0, cells.Count);
            var cell = cells[index];

            // instantiate craft & add to cell
            var craft = Match3Item.Create(craft_types[i], null);
            cell.AddItem(craft);

            // free place
            cells.RemoveAt(index);
        }
    }

    // получить типы из массива элементов
    private List<Match3Item.Type> GetTypesList(List<Match3Item> items) {
        if(items == null || items.Count < 1) {
            return null;
        }

        // Duplicates are dropped in first-seen order and null items skipped; an empty outcome
        // becomes null.
        List<Match3Item.Type> list = new List<Match3Item.Type>();

        foreach(var item in items) {
            if(item != null) {
                if(list.Count < 1 || !list.Contains(item.type)) {
                    list.Add(item.type);
                }
            }
        }

        if(list.Count > 0) {
            return list;
        }

        return null;
    }

    // GENERATORS
    // при сортировке матрицы создаем болванки ресурсов типа XXX
    private Match3Item CreateXXXItem() {
        // Every placeholder SortProcess creates is recorded in items_list, which FillMatrix
        // empties beforehand.
        Match3Item item = Match3Item.Create(Match3Item.Type.XXX, null);
        items_list.Add(item);

        return item;
    }

    private Match3Matrix CreateProcessMatrix(Match3Matrix proto_matrix) {
        // The scratch matrix lives under this generator's transform and takes only the source's
        // dimensions.
        var obj = new GameObject("MATCH3-PROCESS-MATRIX");
        var m = obj.AddComponent<Match3Matrix>();
        m.transform.parent = transform;
        m.Init(proto_matrix.GetLength(0), proto_matrix.GetLength(1), null, null, null, null);

        return m;
    }

    private void CopyMatrix(Match3Matrix from_matrix, Match3Matrix to_matrix) {
        // Every position is rewritten: occupied source cells become new cells holding a new item
        // of the same type, and empty ones become null, so no cell or item is shared with the
        // source.
        for(int i = 0; i < to_matrix.GetLength(0); i++) {
            for(int j = 0; j < to_matrix.GetLength(1); j++) {
                Match3Cell cell = from_matrix.GetCell(i, j);
                if(cell != null) {
                    var type = cell.GetItemType();

                    // new item
                    Match3Item item = Match3Item.Create(type, null);

                    Match3Cell cell_dst = new Match3Cell();
                    cell_dst.AddItem(item);

                    to_matrix.AddCell(i, j, cell_dst);
                }
                else {
                    to_matrix.AddCell(i, j, null);
                }
            }
        }
    }

    // was only draft idea, now it used as part of "mask", processed originate objects
    private List<Match3Item.Type> CreateTypeProtos(List<Match3Item> protos, int count) {
        var list = new List<Match3Item.Type>();

        foreach(var obj in protos) {
            if(obj != null && obj.type != Match3Item.Type.NONE && !list.Contains(obj.type)) {
                list.Add(obj.type);
            }
        }

        return list;
    }

    // fill cells in matrix (total release)
    private void FillCells(Match3Matrix matrix, List<Match3Item.Type> types) {
        // The first wave is the XXX cells in the 3x3 block around each typed cell; a placeholder
        // next to several typed cells is listed once per neighbour.
        var cells = matrix.GetCellsWithout(Match3Item.Type.XXX);
        var fillCells = new List<Match3Cell>();
        foreach(var cell in cells) {
            var fillCell = FindXXXCells(matrix, cell);
            if(fillCell != null) {
                fillCells.AddRange(fillCell);
            }
        }

        tmpCount = 0;
        FillCells(matrix, fillCells, types);
    }

    // select X-neighbouring XXX-cells for fill
    private List<Match3Cell> FindXXXCells(Match3Matrix matrix, Match3Cell core_cell) {
        // Collects up to eight surrounding cells, diagonals included, that still hold XXX; null
        // when none are found or the matrix gives no index.
        Index index0 = matrix.GetCellIndex(core_cell);
        if(index0 == null) {
            return null;
        }

        List<Match3Cell> list = new List<Match3Cell>();
        for(int i = index0.i - 1; i <= index0.i + 1; i++) {
            for(int j = index0.j - 1; j <= index0.j + 1; j++) {
                if(i != index0.i || j != index0.j) {
                    Match3Cell cell = matrix.GetCell(i, j);
                    if(cell != null && cell.GetItemType() == Match3Item.Type.XXX) {
                        list.Add(cell);
                    }
                }
            }
        }

        if(list.Count > 0) {
            return list;
        }

        return null;
    }

    

    private int tmpCount;

    // fill cells list
    private void FillCells(Match3Matrix matrix, List<Match3Cell> cells, List<Match3Item.Type> types) {
        if(tmpCount > 10000) {
            Debug.LogWarning("----- count overcounted! ---");
            return;
        }

        if(cells != null) 
        {
            // Each wave fills its cells and gathers their XXX neighbours as the next wave,
            // recursing until a wave yields none; a cell listed twice in a wave is filled twice.
            List<Match3Cell> list = new List<Match3Cell>();

            foreach(var core_cell in cells) {
                if(core_cell != null) {
                    var _cells = FillCell(matrix, core_cell, types);
                    if(_cells != null) {
                        list.AddRange(_cells);
                    }
                }
            }

            if(list.Count > 0) {
                FillCells(matrix, list, types);
            }
        }
    }

    // "заливка ячеек" слайдует сюда неспроста: из тех типов, которые могут
    //   заменить "запрещенные для подстановки" типы; предусмотреть ситуацию,
    //   когда "заливка" вообще не может быть произведена без match3
    // core_cell - ячейка обрабатываемая этим методом
    // возвращает соседние ячейки типа XXX; если null - заливка произведена
    private List<Match3Cell> FillCell(Match3Matrix matrix, Match3Cell core_cell, List<Match3Item.Type> type_list) {
        // Starts from all allowed types and removes each type seen in the eight surrounding cells.
        // With types A B C D and neighbours A, A, C and XXX, the pick is B or D; if the neighbours
        // use every type, the full list is used instead.
        if(core_cell == null) {
            return null;
        }

        Index index0 = matrix.GetCellIndex(core_cell);
        List<Match3Item.Type> list = new List<Match3Item.Type>();
        list.AddRange(type_list);

        List<Match3Cell> CellsXXX = new List<Match3Cell>();
        for(int i = index0.i - 1; i <= index0.i + 1; i++) {
            for(int j = index0.j - 1; j <= index0.j + 1; j++) {
                if(i != index0.i || j != index0.j) {
                    Match3Cell cell = matrix.GetCell(i, j);
                    if(cell != null) {
                        if(cell.GetItemType() == Match3Item.Type.XXX) {
                            CellsXXX.Add(cell);
                        }

                        list.Remove(cell.GetItemType());
                    }
                }
            }
        }

        // если осталось, и уже быть не может
        if(list.Count < 1) {
            list = type_list;
        }

        int rnd = UnityEngine.Random.Range(0, list.Count);

        var type = list[rnd];
        var item = Match3Item.Create(type, null);

        // вставка в матрицу
        matrix.AddItem(index0.i, index0.j, item);

        // These neighbours were gathered before this cell was filled and become part of the next
        // wave in FillCells.
        if(CellsXXX.Count > 0) {
            return CellsXXX;
        }

        return null;
    }

    // вставляет комбинацию на место занятых ячеек
    private bool InsertCombination(Match3Matrix matrix, byte[,] comb, Match3Item.Type type) {
        // то есть, дабы маска с --X-- не вставлялась бы на месте свободной ячейки
        List<Match3Cell> cells = matrix.GetCells(Match3Item.Type.XXX);

        // Without XXX cells no combination can be placed.
        if(cells == null) {
            return false;
        }

        MatrixByte mask = new MatrixByte(comb);

        // Each placeholder serves as the mask's (0,0) corner, tried in four rotations, then
        // flipped and rotated four more times; the first fitting placement ends the search.
        foreach(var cell in cells) {
            var index = matrix.GetCellIndex(cell);

            // поворачиваем каждую комбинацию в 4 положения (при этом проверяя все отражения)
            for(int i = 0; i < 4; i++) {
                bool inserted = InsertCombination(matrix, index.i, index.j, mask, type);
                if(inserted) {
                    return true;
                }
                mask.RotateMatrix();
            }

            // == (3.) "зеркальный доворот & 4 нормальных поворота" ==
            mask.FlipMatrix();
            for(int i = 0; i < 4; i++) {
                bool inserted = InsertCombination(matrix, index.i, index.j, mask, type);
                if(inserted) {
                    return true;
                }
                mask.RotateMatrix();
            }
        }

        return false;
    }

    /// <summary>
    /// Fits only if every non-zero mask entry lands on an existing XXX cell: a 1x3 mask at origin
    /// (2,4) needs XXX at (2,4), (2,5) and (2,6).
    /// </summary>
    private bool InsertCombination(Match3Matrix matrix, int ni, int nj, MatrixByte mask, Match3Item.Type type) {
        List<Match3Cell> cells = new List<Match3Cell>();

        // проверка на наложении ячеек
        for(int i = 0; i < mask.GetLength(0); i++) {
            for(int j = 0; j < mask.GetLength(1); j++) {
                if(mask.Get(i, j) != 0) {
                    Match3Cell cell = matrix.GetCell(ni + i, nj + j);
                    if(cell == null || cell.GetItemType() != Match3Item.Type.XXX) {
                        return false;
                    }
                    cells.Add(cell);
                }
            }
        }

        // вставка элементов
        foreach(var cell in cells) {
            Match3Item item = Match3Item.Create(type, null);
            cell.AddItem(item);
        }

        // если match, удаляем комбинацию
        if(matrix.MatchCount() > 0) {
            foreach(var cell in cells) {
                cell.GetItemMatch3().type = Match3Item.Type.XXX;
            }
            return false;
        }

        return true;
    }
}
