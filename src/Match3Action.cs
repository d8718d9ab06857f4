/*
 * Finds, scores and burns matches on a match-3 board held as a two-dimensional array of
 * Match3Cell, indexed [i, j]. Two static mask lists built once drive the scans: effect_combs holds
 * shapes that burn cells and spawn a special item, and match_combs holds three-cell patterns that
 * are one swap away from a line. Both go through CollectItems or EjectItems, which slide a mask
 * over the board in eight passes: four using RotateMatrix, then FlipMatrix and four more. FindStep
 * turns three matched cells into the pair of board indices whose swap completes the line. GetCells
 * and MatchBurnType work out and burn the area of a BurnType.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds only static members and keeps no board state, so every call works purely on the cells
/// array it is given.
/// </summary>
public class Match3Action
{
    /// <summary>
    /// Picks the area that GetCells collects. NONE, RECT5 and RANGE3_CROSS have no case in its
    /// switch, so they collect nothing and make it return null.
    /// </summary>
    public enum BurnType
    {
        NONE = 0,

        LINE_FORWARD = 1,
        LINE_TOTAL = 2,

        LINE_FORWARD3 = 3,
        LINE_TOTAL3 = 4,

        CROSS1 = 5,
        CROSS3 = 6,
        RECT3 = 7,
        RANGE3 = 8,
        RECT5 = 9,
        RANGE3_CROSS = 10,

        SAME = 11,

        LINE_T = 12,
    }

    /// <summary>
    /// Burn shapes, one per special item type; GetBornCombination returns index 1 to 6. In every
    /// shape but index 0, one cell holds 2, the only value above 1, and EjectItemsMask reads it
    /// through GetMaxValueIndex as the fallback cell for the new item.
    /// </summary>
    static List<byte[,]> effect_combs;

    /// <summary>
    /// Near-match patterns: each has exactly three 1s, the same count FindMatches assumes when it
    /// splits results into groups of three.
    /// </summary>
    static List<byte[,]> match_combs;

    static Match3Action() 
    {
        effect_combs = new List<byte[,]>();

        // Plain three in a row with no 2 marker; EjectItems falls back to it for NONE and for any
        // type GetBornCombination does not map.
        effect_combs.Add(new byte[,] { // 0
            { 1, 1, 1 },
        });
        effect_combs.Add(new byte[,] { // 1
            { 1, 2, 1, 1 },
        });
        effect_combs.Add(new byte[,] { // 2
            { 2, 1, 1 },
            { 1, 0, 0 },
            { 1, 0, 0 },
        });
        effect_combs.Add(new byte[,] { // 3
            { 1, 1, 2, 1, 1 },
            { 0, 0, 1, 0, 0 },
            { 0, 0, 1, 0, 0 },
        });
        effect_combs.Add(new byte[,] { // 4
            { 1, 1, 2, 1, 1 },
        });
        effect_combs.Add(new byte[,] { // 5
            { 1, 1, 2, 1, 1 },
            { 0, 0, 1, 0, 0 },
        });
        effect_combs.Add(new byte[,] { // 6
            { 1, 2, 1 },
            { 0, 1, 0 },
            { 0, 1, 0 },
        });
        
        match_combs = new List<byte[,]>();
        // The first six patterns put two cells on one row and the third on the other row, so one
        // swap across the rows lines them up.
        match_combs.Add(new byte[,] {
            { 1, 0, 0 },
            { 0, 1, 1 },
        });
        match_combs.Add(new byte[,] {
            { 0, 1, 1 },
            { 1, 0, 0 },
        });
        match_combs.Add(new byte[,] {
            { 0, 1, 0 },
            { 1, 0, 1 },
        });
        match_combs.Add(new byte[,] {
            { 1, 0, 1 },
            { 0, 1, 0 },
        });
        match_combs.Add(new byte[,] {
            { 0, 0, 1 },
            { 1, 1, 0 },
        });
        match_combs.Add(new byte[,] {
            { 1, 1, 0 },
            { 0, 0, 1 },
        });
        // The last two are straight lines with one gap, completed by sliding the end cell into the
        // gap.
        match_combs.Add(new byte[,] {
            { 1, 0, 1, 1 },
        });
        match_combs.Add(new byte[,] {
            { 1, 1, 0, 1 },
        });
    }

    /// <summary>
    /// Returns the shared mask array itself, so a caller that writes into it changes it for every
    /// later scan. Types not listed give null.
    /// </summary>
    public static byte[,] GetBornCombination(Match3Item.Type type)
    {
        switch (type)
        {
            case Match3Item.Type.BARASH: return effect_combs[1];
            case Match3Item.Type.KAR: return effect_combs[2];
            case Match3Item.Type.LOS: return effect_combs[3];
            case Match3Item.Type.EZHIK: return effect_combs[4];
            case Match3Item.Type.SOVA: return effect_combs[5];
            case Match3Item.Type.BIBI: return effect_combs[6];
        }
        return null;
    }

    /// <summary>
    /// Takes the board matrix from the first non-null cell, because the three cells alone do not
    /// carry the grid. Returns null when every cell is null.
    /// </summary>
    public static Index[] FindStep(Match3Cell[] cells, bool check)
    {
        // find any matrix in the cells
        Match3Matrix matrix = null;
        // The matrix == null condition stops the loop at the first cell that has one.
        for (int n1 = 0; n1 < cells.Length && matrix == null; n1++)
        {
            if (cells[n1] != null) 
            {
                matrix = cells[n1].matrix;
            }
        }
        if (matrix != null)
        {
            return Match3Action.FindStep(matrix, cells, check);
        }
        return null;
    }

    /// <summary>
    /// Works out the swap that turns three same-type cells into a straight line and returns the two
    /// indices as { n1, n2 }, where n1 is the cell to move. The code assumes exactly three cells:
    /// it reads positions 0 to 2 of the line group, or 0 and 1 of the line group plus 0 of the
    /// off-line group.
    /// </summary>
    public static Index[] FindStep(Match3Matrix matrix, Match3Cell[] cells, bool check)
    {
        Index n1 = null;
        Index n2 = null;

        // Any cell that cannot take part in a match rules out the whole step.
        foreach (Match3Cell cell in cells)
        {
            if (!cell.IsItemCombinable())
            {
                return null;
            }
        }

        // Splits the cells by whether each shares a row index i or a column index j with the first
        // cell. The off-line cell of a near-match lands in diffIndexCells.
        List<Match3Cell> sameIndexCells = new List<Match3Cell>();
        List<Match3Cell> diffIndexCells = new List<Match3Cell>();

        foreach (Match3Cell cell in cells)
        {
            Index index1 = matrix.GetCellIndex(cell);

            if (sameIndexCells.Count < 1)
            {
                sameIndexCells.Add(cell);
                continue;
            }

            Index index2 = matrix.GetCellIndex(sameIndexCells[0]);

            if (index1.i == index2.i || index1.j == index2.j)
            {
                sameIndexCells.Add(cell);
                continue;
            }

            diffIndexCells.Add(cell);
        }

        if (diffIndexCells.Count < 1)
        {
            // sort asc
            for (int n = 0; n < sameIndexCells.Count; n++)
            {
                // For every pair this swaps whenever cell n is lower than cell k, and after the
                // full double pass the list is ascending. On a line only one coordinate differs,
                // so the || compares just that one.
                for (int k = 0; k < sameIndexCells.Count; k++)
                {
                    Index index1 = matrix.GetCellIndex(sameIndexCells[n]);
                    Index index2 = matrix.GetCellIndex(sameIndexCells[k]);

                    if (index1.i < index2.i || index1.j < index2.j)
                    {
                        Match3Cell tmp = sameIndexCells[n];
                        sameIndexCells[n] = sameIndexCells[k];
                        sameIndexCells[k] = tmp;
                    }
                }
            }

            Index index_head_0 = matrix.GetCellIndex(sameIndexCells[0]);
            Index index_head_1 = matrix.GetCellIndex(sameIndexCells[1]);
            Index index_head_2 = matrix.GetCellIndex(sameIndexCells[2]);

            n1 = new Index(index_head_0.i, index_head_0.j);
            n2 = new Index(index_head_0.i, index_head_0.j);

            // Example along i with the pattern 1,0,1,1 at i = 0, 2, 3: the gaps are 2 and 1, so
            // the else branch gives n1 = i 0 and n2 = i 1, and the lone cell slides into the gap.
            // With 1,1,0,1 at i = 0, 1, 3 the gaps are 1 < 2, so n1 = i 3 and n2 = i 2.
            if (index_head_0.j == index_head_2.j)
            {
                if (Mathf.Abs(index_head_0.i - index_head_1.i) < Mathf.Abs(index_head_1.i - index_head_2.i))
                {
                    // n1 is the head Index object itself, while n2 is a fresh copy that only has
                    // the moving coordinate changed.
                    n1 = index_head_2;
                    n2.i = n1.i - 1;
                }
                else
                {
                    n1 = index_head_0;
                    n2.i = n1.i + 1;
                }
            }
            else
            {
                if (Mathf.Abs(index_head_0.j - index_head_1.j) < Mathf.Abs(index_head_1.j - index_head_2.j))
                {
                    n1 = index_head_2;
                    n2.j = n1.j - 1;
                }
                else
                {
                    n1 = index_head_0;
                    n2.j = n1.j + 1;
                }
            }
        }
        else
        {
            // If the first cell was the off-line one, the other two both land in diffIndexCells,
            // so the lists are swapped to keep the pair in sameIndexCells.
            if (sameIndexCells.Count < diffIndexCells.Count)
            {
                List<Match3Cell> tmp = sameIndexCells;
                sameIndexCells = diffIndexCells;
                diffIndexCells = tmp;
            }

            n1 = matrix.GetCellIndex(diffIndexCells[0]);
            Index index1 = matrix.GetCellIndex(sameIndexCells[0]);
            Index index2 = matrix.GetCellIndex(sameIndexCells[1]);

            n2 = new Index(n1.i, n1.j);

            // Example: the pair at (0,0) and (0,1) shares i = 0, and the odd cell is at (1,2).
            // Then n2 = (0,2), and swapping (1,2) with (0,2) completes (0,0), (0,1), (0,2).
            if (index1.i == index2.i)
            {
                n2.i = index1.i;
            }
            else
            {
                n2.j = index1.j;
            }
        }

        // With check set, both ends of the swap must exist, be movable and not be of type XXX, or
        // no step is returned.
        if (check)
        {
            if (n1 == null || n2 == null)
            {
                return null;
            }

            Match3Cell v1 = matrix.GetCell(n1);
            if (v1 == null)
            {
                return null;
            }

            if (v1 != null)
            {
                if (!v1.IsItemMovable() || v1.GetItemType() == Match3Item.Type.XXX)
                {
                    return null;
                }
            }

            Match3Cell v2 = matrix.GetCell(n2);
            if (v2 == null)
            {
                return null;
            }

            if (v2 != null)
            {
                if (!v2.IsItemMovable() || v2.GetItemType() == Match3Item.Type.XXX)
                {
                    return null;
                }
            }
        }
        return new Index[] { n1, n2 };
    }

    public static byte[,] GetRandomStepComb()
    {
        // Random.Range with int bounds excludes the upper bound, so every index of match_combs can
        // be drawn.
        int r = Random.Range(0, match_combs.Count);
        return match_combs[r];
    }

    static bool hasMatch(Match3Cell[,] cells, int cell_i, int cell_j, byte[,] match_comb)
    {
        return hasMatch(cells, cell_i, cell_j, match_comb, false);
    }

    static bool hasMatch(Match3Cell[,] cells, int cell_i, int cell_j, byte[,] match_comb, bool vertical)
    {
        if (getMatchCells(cells, cell_i, cell_j, match_comb, vertical) != null) return true;
        return false;
    }

    /// <summary>
    /// Tests one near-match pattern anchored at (cell_i, cell_j) and returns its three cells when
    /// they all share a type and FindStep finds a legal swap for them. It first requires three
    /// consecutive combinable cells from the anchor, along i, or along j when vertical is set.
    /// </summary>
    static Match3Cell[] getMatchCells(Match3Cell[,] cells, int cell_i, int cell_j, byte[,] match_comb, bool vertical)
    {
        for (int i = 0; i < 3; i++)
        {
            int n1 = vertical ? cell_i : cell_i + i;
            int n2 = vertical ? cell_j + i : cell_j;

            if (!IsCombinable(cells, n1, n2))
            {
                return null;
            }
        }

        List<Match3Cell> list = new List<Match3Cell>();
        Match3Item.Type item_type = Match3Item.Type.NONE;

        for (int n1 = 0; n1 < match_comb.GetLength(0); n1++)
        {
            for (int n2 = 0; n2 < match_comb.GetLength(1); n2++)
            {
                if (match_comb[n1, n2] > 0)
                {
                    // The pattern is placed with its (row 1, column 1) entry on the anchor.
                    // Horizontally, pattern columns run along i and pattern rows along j; vertical
                    // swaps the two. Example: pattern entry [0,2] at anchor (4,4) maps to (5,3)
                    // horizontally.
                    int ni = vertical ? cell_i + n1 - 1 : cell_i + n2 - 1;
                    int nj = vertical ? cell_j + n2 - 1 : cell_j + n1 - 1;

                    // A negative index cannot be read, so this returns null early; indices past
                    // the far edge come back from GetItemType as NONE and fail the next check.
                    if (ni < 0 || nj < 0)
                    {
                        return null;
                    }

                    Match3Item.Type temp_type = GetItemType(cells, ni, nj);
                    if (temp_type == Match3Item.Type.NONE)
                    {
                        return null;
                    }

                    if (item_type == Match3Item.Type.NONE)
                    {
                        item_type = temp_type;
                    }
                    else
                    {
                        if (temp_type != item_type)
                        {
                            return null;
                        }
                    }
                    list.Add(cells[ni, nj]);
                }
            }
        }

        // The pattern cells must also form a swap whose two ends pass the movable and not-XXX
        // checks.
        Index[] steps = FindStep(list.ToArray(), true);
        if (steps == null || steps[0] == null || steps[1] == null)
        {
            return null;
        }

        return list.ToArray();
    }

    /// <summary>
    /// Returns NONE both for out-of-range indices and for empty positions, so callers can treat the
    /// board edge like a hole.
    /// </summary>
    static Match3Item.Type GetItemType(Match3Cell[,] cells, int i, int j)
    {
        if (i < 0 || i >= cells.GetLength(0)) return Match3Item.Type.NONE;
        if (j < 0 || j >= cells.GetLength(1)) return Match3Item.Type.NONE;

        Match3Cell cell = cells[i, j];
        if (cell == null) return Match3Item.Type.NONE;

        return cell.GetItemType();
    }

    /// <summary>
    /// A cell counts only if it is both burnable and combinable. An index outside the array or a
    /// null cell gives false.
    /// </summary>
    public static bool IsCombinable(Match3Cell[,] cells, int i, int j)
    {
        if (i < 0 || i >= cells.GetLength(0)) return false;
        if (j < 0 || j >= cells.GetLength(1)) return false;

        Match3Cell cell = cells[i, j];
        if (cell == null) return false;

        return cell.IsItemBurnable() && cell.IsItemCombinable();
    }

    /// <summary>
    /// Scans every near-match pattern in all eight orientations and keeps each triple for which
    /// FindStep finds a legal swap. The result is a flat list read in groups of three, or null when
    /// nothing qualifies. There is no duplicate check, so a triple found by more than one pattern
    /// or pass is added more than once.
    /// </summary>
    static List<Match3Cell> FindMatches(Match3Cell[,] cells)
    {
        List<Match3Cell> ret = new List<Match3Cell>();

        for (int i = 0; i < match_combs.Count; i++)
        {
            byte[,] match_comb = match_combs[i];
            List<Match3Cell> matches = CollectItems(cells, match_comb);
            
            if (matches != null)
            {
                // The i / 3 grouping is valid because every entry in match_combs has exactly three
                // 1s, so CollectCells returns three cells per placement.
                for (int j = 0; j < matches.Count / 3; j++)
                {
                    Match3Cell[] cs = new Match3Cell[3];
                    for (int k = 0; k < 3; k++)
                    {
                        cs[k] = matches[3 * j + k];
                    }
                    Index[] steps = FindStep(cs, true);
                    if (steps != null)
                    {
                        ret.AddRange(cs);
                    }
                }
            }
        }

        if (ret.Count > 0) return ret;
        return null;
    }

    public static int MatchSteps(Match3Cell[,] cells)
    {
        // The value is the number of triples FindMatches kept, repeats included, not the number of
        // distinct moves.
        List<Match3Cell> list = FindMatches(cells);
        if (list != null)
        {
            return list.Count / 3;
        }
        return 0;
    }

    /// <summary>
    /// Collects straight same-type lines of three in all orientations and keeps only the triples
    /// that share no cell with one already kept. A row of four yields the triples 0-1-2 and 1-2-3,
    /// but only the first is kept. Any triple crossing a kept one, such as the other arm of an L or
    /// T, is also dropped.
    /// </summary>
    static List<Match3Cell> MatchList(Match3Cell[,] cells)
    {
        List<Match3Cell> ret = new List<Match3Cell>();

        List<Match3Cell> matches = CollectItems(cells, new byte[,] { { 1, 1, 1 } });

        if (matches != null)
        {
            for (int i = 0; i < matches.Count / 3; i++)
            {
                Match3Cell[] cs = new Match3Cell[3];
                bool found = false;
                for (int j = 0; j < 3; j++)
                {
                    cs[j] = matches[3 * i + j];
                    // A triple that overlaps one already kept is part of the same match, found again.
                    if (ret.Contains(cs[j]))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    ret.AddRange(cs);
                }
            }
        }
        
        if (ret.Count > 0) return ret;
        return null;
    }

    /// <summary>
    /// Because MatchList drops overlapping triples, a run of four or five, or a crossing shape,
    /// counts as 1.
    /// </summary>
    public static int MatchCount(Match3Cell[,] cells)
    {
        List<Match3Cell> list = MatchList(cells);
        if (list != null)
        {
            return list.Count / 3;
        }
        return 0;
    }

    /// <summary>
    /// Picks one movable triple, preferring the first whose first cell's type appears in
    /// goal_types. Otherwise, or when goal_types is null, it takes the first triple found.
    /// </summary>
    public static Match3Cell[] FindMatchSteps(Match3Cell[,] cells, List<Match3Item.Type> goal_types)
    {
        List<Match3Cell> matches = FindMatches(cells);
        // FindMatches returns null rather than an empty list, and a valid result always holds at
        // least one group of three, so both checks cover the no-match case.
        if (matches == null || matches.Count < 3)
        {
            Debug.Log("FindMatchSteps: not enought matches was found");
            return null;
        }

        Match3Cell[] steps = null;

        if (goal_types != null)
        {
            for (int i = 0; i < matches.Count / 3; i++)
            {
                // All three cells of a kept triple share a type, so reading the first cell is
                // enough.
                Match3Item.Type type = matches[i * 3].GetItemType();

                bool contains = false;

                foreach (Match3Item.Type n1 in goal_types)
                {
                    if (n1 == type)
                    {
                        contains = true;
                        break;
                    }
                }
                if (contains)
                {
                    steps = new Match3Cell[3];
                    for (int j = 0; j < 3; j++)
                    {
                        steps[j] = matches[i * 3 + j];
                    }

                    break;
                }
            }
        }

        if (steps == null)
        {
            steps = new Match3Cell[3];
            for (int i = 0; i < 3; i++)
            {
                steps[i] = matches[i];
            }
        }

        return steps;
    }

    /// <summary>
    /// Skips null and unburnable cells and returns null for them. doNearBurn is passed through to
    /// Burn unchanged.
    /// </summary>
    static Match3Result BurnCell(Match3Cell cell, bool doNearBurn)
    {
        if (cell != null && cell.IsItemBurnable())
        {
            return cell.Burn(doNearBurn);
        }
        return null;
    }

    /// <summary>
    /// Tests one placement of the mask with its [0,0] at (ni, nj). It returns every cell under a
    /// nonzero entry when all of them exist, are combinable, are not XXX and share the first one's
    /// item type; otherwise it returns null.
    /// </summary>
    static List<Match3Cell> CollectCells(Match3Cell[,] cells, int ni, int nj, MatrixByte mask)
    {
        // Rejects placements where the mask would run past the far edge in either dimension. The
        // loops below never index out of range as long as ni and nj are not negative.
        if (cells.GetLength(0) < mask.GetLength(0) + ni || cells.GetLength(1) < mask.GetLength(1) + nj) return null;

        List<Match3Cell> matched = new List<Match3Cell>();
        for (int i = 0; i < mask.GetLength(0); i++)
        {
            for (int j = 0; j < mask.GetLength(1); j++)
            {
                if (mask.Get(i, j) != 0)
                {
                    Match3Cell cell = cells[ni + i, nj + j];
                    // One hole, XXX cell or non-combinable cell under the mask rejects the whole
                    // placement, not just that cell.
                    if (cell != null && cell.GetItemType() != Match3Item.Type.XXX && cell.IsItemCombinable())
                    {
                        if (matched.Count < 1)
                        {
                            matched.Add(cell);
                        }
                        else
                        {
                            if (cell.GetItemType() == matched[0].GetItemType())
                            {
                                matched.Add(cell);
                            }
                            else
                            {
                                matched.Clear();
                                return null;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        return matched;
    }

    static Match3Result EjectItems(Match3Cell[,] cells, Match3Cell[] cells_switched, Match3Item.Type type)
    {
        byte[,] mask = GetBornCombination(type);
        // Types without a shape, NONE included, scan for plain lines of three.
        if (mask == null) mask = effect_combs[0];
        
        return EjectItems(cells, cells_switched, mask, type);
    }

    /// <summary>
    /// Slides the mask over every in-bounds placement, j outer and i inner. Each matching placement
    /// is burned, and unless type is NONE a new item of that type is placed on one of its cells.
    /// The results of all placements are merged into one Match3Result.
    /// </summary>
    static Match3Result EjectItemsMask(Match3Cell[,] cells, Match3Cell[] cells_switched, MatrixByte mask, Match3Item.Type type)
    {
        // Number of placements per axis. Example: 8 cells along i with a 5-wide mask gives 8 - 5 +
        // 1 = 4 start positions (0 to 3). A mask wider than the board gives 0 or less and returns
        // null.
        int total_i = cells.GetLength(0) - mask.GetLength(0) + 1;
        int total_j = cells.GetLength(1) - mask.GetLength(1) + 1;
        
        if (total_i < 1 || total_j < 1) return null;

        Match3Result ret = new Match3Result();

        for (int j = 0; j < total_j; j++)
        {
            for (int i = 0; i < total_i; i++)
            {
                List<Match3Cell> list = CollectCells(cells, i, j, mask);
                if (list != null && list.Count > 0)
                {
                    Match3Result result_burn = new Match3Result();

                    // Every matched cell is burned with doNearBurn true, whatever the mask value
                    // under it.
                    foreach (Match3Cell cell in list)
                    {
                        Match3Result r = BurnCell(cell, true);
                        result_burn.Add(r);
                    }

                    if (type != Match3Item.Type.NONE)
                    {
                        // Prefers a cell the player just swapped, so the spawned item appears
                        // where the move was made. Otherwise it uses the mask's 2 cell, offset by
                        // the placement.
                        Match3Cell cross_cell = GetCrossCell(list, cells_switched);
                        if (cross_cell == null)
                        {
                            Index index = mask.GetMaxValueIndex();
                            int match_i = i + index.i;
                            int match_j = j + index.j;

                            cross_cell = cells[match_i, match_j];
                        }

                        // The item is added after the placement's cells are burned, so the burn
                        // loop above never reaches it. AddPerson links the item to the cells it
                        // came from.
                        Match3Item pers = new Match3Item();
                        pers.type = type;

                        cross_cell.AddItem(pers);
                        result_burn.AddPerson(pers, list.ToArray());
                    }

                    ret.Add(result_burn);
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Same placement scan as EjectItemsMask, but it only gathers cells. Results are concatenated
    /// in placement order, one group per matching placement, or null if none match.
    /// </summary>
    static List<Match3Cell> CollectItemsMask(Match3Cell[,] cells, MatrixByte mask)
    {
        int total_i = cells.GetLength(0) - mask.GetLength(0) + 1;
        int total_j = cells.GetLength(1) - mask.GetLength(1) + 1;
        
        if (total_i < 1 || total_j < 1) return null;

        List<Match3Cell> ret = new List<Match3Cell>();

        for (int j = 0; j < total_j; j++)
        {
            for (int i = 0; i < total_i; i++)
            {
                List<Match3Cell> list = CollectCells(cells, i, j, mask);
                if (list != null && list.Count > 0)
                {
                    ret.AddRange(list);
                }
            }
        }

        if (ret.Count > 0) return ret;
        return null;
    }

    /// <summary>
    /// Returns the first cell in list order that is the same object as any switched cell, or null
    /// when either list is null or they share nothing.
    /// </summary>
    static Match3Cell GetCrossCell(List<Match3Cell> list, Match3Cell[] cells_switched)
    {
        if (list != null && cells_switched != null)
        {
            foreach (Match3Cell n1 in list)
            {
                foreach (Match3Cell n2 in cells_switched)
                {
                    if (n1 == n2)
                    {
                        return n1;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Each text line holds one j value, with i running across it. This is the opposite of the [i,
    /// j] row order used by the byte[,] literals above.
    /// </summary>
    static string MaskToString(byte[,] mask)
    {
        string str = string.Empty;
        for (int j = 0; j < mask.GetLength(1); j++)
        {
            for (int i = 0; i < mask.GetLength(0); i++)
            {
                str += mask[i, j].ToString() + ",";
            }
            str += "\n";
        }
        return str;
    }

    static string CellsToString(Match3Cell[,] cells)
    {
        return CellsToString(cells, 0, 0);
    }

    /// <summary>
    /// Lists the board from (ni, nj) to the far corner, one line per j. Each entry uses the cell's
    /// ToString, so a null entry in that range would throw.
    /// </summary>
    static string CellsToString(Match3Cell[,] cells, int ni, int nj)
    {
        string str = string.Empty;
        for (int j = nj; j < cells.GetLength(1); j++)
        {
            for (int i = ni; i < cells.GetLength(0); i++)
            {
                str += cells[i, j].ToString() + ",";
            }
            str += "\n";
        }
        return str;
    }

    /// <summary>
    /// Runs EjectItemsMask for the mask as given, after each of three RotateMatrix calls, then
    /// after FlipMatrix and each of three more rotations: eight passes in total. The eight results
    /// are merged into one.
    /// </summary>
    static Match3Result EjectItems(Match3Cell[,] cells, Match3Cell[] cells_switched, byte[,] mask, Match3Item.Type type)
    {
        // Only the unrotated size is checked here; a rotated pass that does not fit makes
        // EjectItemsMask return null for that pass alone.
        if (cells.GetLength(0) < mask.GetLength(0)) return null;
        if (cells.GetLength(1) < mask.GetLength(1)) return null;

        // The rotations and the flip change this MatrixByte copy, while the byte[,] in
        // effect_combs keeps its original layout.
        MatrixByte m = new MatrixByte(mask);

        Match3Result ret = new Match3Result();
        for (int k = 0; k < 4; k++)
        {
            Match3Result result_burns = EjectItemsMask(cells, cells_switched, m, type);
            ret.Add(result_burns);
            m.RotateMatrix();
        }

        m.FlipMatrix();
        for (int k = 0; k < 4; k++)
        {
            Match3Result result_burns = EjectItemsMask(cells, cells_switched, m, type);
            ret.Add(result_burns);
            m.RotateMatrix();
        }

        return ret;
    }

    /// <summary>
    /// Collects with the same eight passes as EjectItems but burns nothing. Unlike most helpers
    /// here, it returns an empty list instead of null when nothing matches.
    /// </summary>
    static List<Match3Cell> CollectItems(Match3Cell[,] cells, byte[,] mask)
    {
        if (cells.GetLength(0) < mask.GetLength(0)) return null;
        if (cells.GetLength(1) < mask.GetLength(1)) return null;

        MatrixByte m = new MatrixByte(mask);

        List<Match3Cell> ret = new List<Match3Cell>();
        for (int k = 0; k < 4; k++)
        {
            List<Match3Cell> matches = CollectItemsMask(cells, m);
            if (matches != null)
            {
                ret.AddRange(matches);
            }
            m.RotateMatrix();
        }

        m.FlipMatrix();
        for (int k = 0; k < 4; k++)
        {
            List<Match3Cell> matches = CollectItemsMask(cells, m);
            if (matches != null)
            {
                ret.AddRange(matches);
            }
            m.RotateMatrix();
        }

        return ret;
    }

    /// <summary>
    /// Safe indexer: out-of-range indices give null instead of throwing.
    /// </summary>
    static Match3Cell GetCell(Match3Cell[,] cells, int i, int j)
    {
        if (i < 0 || i >= cells.GetLength(0)) return null;
        if (j < 0 || j >= cells.GetLength(1)) return null;
        return cells[i, j];
    }

    /// <summary>
    /// Gathers a strip of count_i cells along i at column index_j, then a strip of count_j cells
    /// along j at row index_i. A negative count runs backwards and leaves out the start. Example:
    /// index_i = 5 with count_i = -3 gives i = 2, 3, 4, and count_i = 3 gives 5, 6, 7. When both
    /// counts are nonzero, both strips are added, so a count of 1 adds the start cell once more.
    /// </summary>
    static List<Match3Cell> GetCells(Match3Cell[,] cells, int index_i, int index_j, int count_i, int count_j)
    {
        List<Match3Cell> list = new List<Match3Cell>();

        if (count_i != 0)
        {
            int start_i = Mathf.Min(index_i, index_i + count_i);
            int end_i = Mathf.Max(index_i, index_i + count_i);

            // Positions off the board, or holding null, are skipped, so a strip partly outside the
            // board is clipped rather than rejected.
            for (int i = start_i; i < end_i; i++)
            {
                Match3Cell cell = GetCell(cells, i, index_j);
                if (cell != null)
                {
                    list.Add(cell);
                }
            }
        }

        if (count_j != 0)
        {
            int start_j = Mathf.Min(index_j, index_j + count_j);
            int end_j = Mathf.Max(index_j, index_j + count_j);

            for (int j = start_j; j < end_j; j++)
            {
                Match3Cell cell = GetCell(cells, index_i, j);
                if (cell != null)
                {
                    list.Add(cell);
                }
            }
        }

        if (list.Count > 0) return list;

        return null;
    }

    /// <summary>
    /// Ignores null and empty lists, so the GetCells helpers can be chained without null checks.
    /// </summary>
    static void AddCells(List<Match3Cell> list, List<Match3Cell> cells)
    {
        if (cells != null && cells.Count > 0)
        {
            list.AddRange(cells);
        }
    }

    static void AddCells(List<Match3Cell> list, Match3Cell[,] cells, int index_i, int index_j, int count_i, int count_j)
    {
        AddCells(list, GetCells(cells, index_i, index_j, count_i, count_j));
    }

    /// <summary>
    /// Collects the 3x3 ring around (ni, nj), centre excluded; ring cells off the board are
    /// skipped.
    /// </summary>
    static List<Match3Cell> Burn_Rect3(Match3Cell[,] cells, int ni, int nj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        // These four strips are the ring around the centre cell and overlap at its corners, so
        // those cells appear twice in the list.
        AddCells(list, cells, ni-1, nj-1, 3, 1);
        AddCells(list, cells, ni-1, nj+1, 3, 1);
        AddCells(list, cells, ni-1, nj-1, 1, 3);
        AddCells(list, cells, ni+1, nj-1, 1, 3);
        
        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Three strips along i at columns nj-1 to nj+1 give the full 3x3 block, centre included.
    /// Because each call passes count_j = 1, the cell at i = ni-1 of each column is added once
    /// more.
    /// </summary>
    static List<Match3Cell> Burn_Range3(Match3Cell[,] cells, int ni, int nj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        for (int i = 0; i < 3; i++)
        {
            AddCells(list, cells, ni-1, nj-1+i, 3, 1);
        }
        
        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// The whole line along i at column nj plus the whole line along j at row ni, so the centre
    /// cell appears in both.
    /// </summary>
    static List<Match3Cell> Burn_Cross1(Match3Cell[,] cells, int ni, int nj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        AddCells(list, cells, 0, nj, cells.GetLength(0), 1);
        AddCells(list, cells, ni, 0, 1, cells.GetLength(1));

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Three full lines along i and three along j, centred on (ni, nj); lines past the board edge
    /// add nothing.
    /// </summary>
    static List<Match3Cell> Burn_Cross3(Match3Cell[,] cells, int ni, int nj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        for (int i = 0; i < 3; i++)
        {
            AddCells(list, cells, 0, nj-1+i, cells.GetLength(0), 1);
            AddCells(list, cells, ni-1+i, 0, 1, cells.GetLength(1));
        }

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Only whether di and dj are zero matters here, not their sign: a nonzero di takes the whole
    /// line along i through column nj.
    /// </summary>
    static List<Match3Cell> Burn_LineTotal(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();

        if (di != 0)
        {
            AddCells(list, cells, 0, nj, cells.GetLength(0), 1);
        }

        if (dj != 0)
        {
            AddCells(list, cells, ni, 0, 1, cells.GetLength(1));
        }

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Like Burn_LineTotal, but also takes the two parallel neighbouring lines, skipping a
    /// neighbour that is off the board.
    /// </summary>
    static List<Match3Cell> Burn_LineTotal3(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();

        if (di != 0)
        {
            for (int j = nj - 1; j <= nj + 1; j++)
            {
                if (j >= 0 && j < cells.GetLength(1))
                {
                    AddCells(list, cells, 0, j, cells.GetLength(0), 1);
                }
            }
        }

        if (dj != 0)
        {
            for (int i = ni - 1; i <= ni + 1; i++)
            {
                if (i >= 0 && i < cells.GetLength(0))
                {
                    AddCells(list, cells, i, 0, 1, cells.GetLength(1));
                }
            }
        }

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Collects from (ni, nj) to the board edge in the direction of di or dj, the cell itself
    /// included.
    /// </summary>
    static List<Match3Cell> Burn_LineForward(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();

        int cell_index_i = 1;
        int cell_index_j = 1;

        // Example with 8 cells along i and ni = 5: di = 1 gives count 3 from 5, so i = 5 to 7; di
        // = -1 gives count 6 from 0, so i = 0 to 5. The other count stays 1, so GetCells also adds
        // the start cell of the strip a second time.
        if (di > 0)
        {
            cell_index_i = cells.GetLength(0) - ni;
        }
        else if (di < 0)
        {
            cell_index_i = ni + 1;
            ni = 0;
        }

        if (dj > 0)
        {
            cell_index_j = cells.GetLength(1) - nj;
        }
        else if (dj < 0)
        {
            cell_index_j = nj + 1;
            nj = 0;
        }

        AddCells(list, cells, ni, nj, cell_index_i, cell_index_j);
    
        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Forward burn three lines wide, using the column (or row) on each side of nj (or ni). The
    /// start index is moved to 0 for a negative direction before the three strips are taken.
    /// </summary>
    static List<Match3Cell> Burn_LineForward3(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();

        int cell_index_i = 1;
        int cell_index_j = 1;

        if (di != 0)
        {
            if (di > 0)
            {
                cell_index_i = cells.GetLength(0) - ni;
            }
            else if (di < 0)
            {
                cell_index_i = ni + 1;
                ni = 0;
            }

            for (int i = 0; i < 3; i++)
            {
                AddCells(list, cells, ni, nj-1+i, cell_index_i, cell_index_j);
            }
        }

        if (dj != 0)
        {
            if (dj > 0)
            {
                cell_index_j = cells.GetLength(1) - nj;
            }
            else if (dj < 0)
            {
                cell_index_j = nj + 1;
                nj = 0;
            }

            for (int i = 0; i < 3; i++)
            {
                AddCells(list, cells, ni-1+i, nj, cell_index_i, cell_index_j);
            }
        }
    
        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Takes the neighbour at (ni + di, nj + dj) and collects every cell on the board with that
    /// neighbour's item type, the neighbour included. An off-board or null neighbour gives null.
    /// </summary>
    static List<Match3Cell> Burn_Same(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        int i = ni + di;
        int j = nj + dj;

        if (i >= 0 && i < cells.GetLength(0) && j >= 0 && j < cells.GetLength(1) && cells[i, j] != null)
        {
            Match3Item.Type type = cells[i, j].GetItemType();
            foreach (Match3Cell cell in cells)
            {
                if (cell != null && cell.GetItemType() == type)
                {
                    list.Add(cell);
                }
            }
        }

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Forward line from the cell plus the whole cross line at the board edge it reaches, forming a
    /// T. It returns an empty list, not null, when both parts are empty.
    /// </summary>
    static List<Match3Cell> Burn_T(Match3Cell[,] cells, int ni, int nj, int di, int dj)
    {
        List<Match3Cell> list = new List<Match3Cell>();
        List<Match3Cell> list1 = Burn_LineForward(cells, ni, nj, di, dj);

        List<Match3Cell> list2 = null;
        if (di != 0)
        {
            // For di > 0 the cross line is the last i index, otherwise index 0. The direction
            // passed is (0, -1), so Burn_LineTotal takes the line along j at that i.
            int n = di > 0 ? cells.GetLength(0) - 1 : 0;
            list2 = Burn_LineTotal(cells, n, 0, 0, -1);
        }
        if (dj != 0)
        {
            int n = dj > 0 ? cells.GetLength(1) - 1 : 0;
            list2 = Burn_LineTotal(cells, 0, n, -1, 0);
        }

        if (list1 != null) list.AddRange(list1);
        if (list2 != null) list.AddRange(list2);
        return list;
    }

    /// <summary>
    /// Dispatches a BurnType to its area. With extra set, the forward kinds widen to whole lines
    /// and the whole-line kinds widen to crosses, while SAME and LINE_T are applied in all four
    /// directions. CROSS1, CROSS3, RECT3 and RANGE3 ignore extra. Duplicates from the helpers and
    /// from overlapping parts are kept.
    /// </summary>
    public static List<Match3Cell> GetCells(Match3Cell[,] cells, int ni, int nj, int di, int dj, BurnType burnType, bool extra)
    { 
        // This check lets ni equal GetLength(0) and nj equal GetLength(1); the helpers called
        // below read through GetCell or their own range checks.
        if (ni < 0 || ni > cells.GetLength(0)) return null;
        if (nj < 0 || nj > cells.GetLength(1)) return null;

        List<Match3Cell> list = new List<Match3Cell>();

        switch (burnType)
        {
        case BurnType.LINE_FORWARD:
            if (!extra)
            {
                AddCells(list, Burn_LineForward(cells, ni, nj, di, dj));
            }
            else
            {
                AddCells(list, Burn_LineTotal(cells, ni, nj, di, dj));
            }
            break;
        case BurnType.LINE_FORWARD3:
            if (!extra)
            {
                AddCells(list, Burn_LineForward3(cells, ni, nj, di, dj));
            }
            else
            {
                AddCells(list, Burn_LineTotal3(cells, ni, nj, di, dj));
            }
            break;
        case BurnType.LINE_TOTAL:
            if (!extra)
            {
                AddCells(list, Burn_LineTotal(cells, ni, nj, di, dj));
            }
            else
            {
                AddCells(list, Burn_Cross1(cells, ni, nj));
            }
            break;
        case BurnType.LINE_TOTAL3:
            if (!extra)
            {
                AddCells(list, Burn_LineTotal3(cells, ni, nj, di, dj));
            }
            else
            {
                AddCells(list, Burn_Cross3(cells, ni, nj));
            }
            break;
        case BurnType.CROSS1:
            AddCells(list, Burn_Cross1(cells, ni, nj));
            break;
        case BurnType.CROSS3:
            AddCells(list, Burn_Cross3(cells, ni, nj));
            break;
        case BurnType.RECT3:
            AddCells(list, Burn_Rect3(cells, ni, nj));
            break;
        case BurnType.RANGE3:
            AddCells(list, Burn_Range3(cells, ni, nj));
            break;
        case BurnType.SAME:
            if (!extra)
            {
                AddCells(list, Burn_Same(cells, ni, nj, di, dj));
            }
            else
            {
                // The four neighbours are tried separately, so the cells of each neighbour's type
                // are added; a type shared by several neighbours is listed once per neighbour.
                AddCells(list, Burn_Same(cells, ni, nj, 1, 0));
                AddCells(list, Burn_Same(cells, ni, nj, -1, 0));
                AddCells(list, Burn_Same(cells, ni, nj, 0, 1));
                AddCells(list, Burn_Same(cells, ni, nj, 0, -1));
            }
            break;
        case BurnType.LINE_T:
            if (!extra)
            {
                AddCells(list, Burn_T(cells, ni, nj, di, dj));
            }
            else
            {
                AddCells(list, Burn_T(cells, ni, nj, 1, 0));
                AddCells(list, Burn_T(cells, ni, nj, -1, 0));
                AddCells(list, Burn_T(cells, ni, nj, 0, 1));
                AddCells(list, Burn_T(cells, ni, nj, 0, -1));
            }
            break;
        }

        if (list.Count > 0) return list;
        return null;
    }

    /// <summary>
    /// Burns every cell GetCells returns and merges the results. It returns null when the area is
    /// empty or the merged result has a Count of 0.
    /// </summary>
    public static Match3Result MatchBurnType(Match3Cell[,] cells, int ni, int nj, int di, int dj, BurnType burnType, bool extra)
    {
        List<Match3Cell> list = GetCells(cells, ni, nj, di, dj, burnType, extra);

        if (list != null && list.Count > 0)
        {
            Match3Result result_burn = new Match3Result();

            for (int i = 0; i < list.Count; i++)
            {
                // doNearBurn is the inverse of extra, so the wider extra burns do not also trigger
                // nearby burns. A cell listed twice is handed to BurnCell twice.
                Match3Result r = BurnCell(list[i], !extra);
                result_burn.Add(r);
            }

            if (result_burn.Count > 0)
            {
                return result_burn;
            }
        }

        return null;
    }

    /// <summary>
    /// Runs every special shape in a fixed order, then plain lines of three last. Each shape is
    /// scanned in its eight orientations, and all results are merged into one.
    /// </summary>
    public static Match3Result MatchBurn(Match3Cell[,] cells, Match3Cell[] cells_switched)
    {
        Match3Result ret = new Match3Result();
        
        // cells_switched is passed to every special shape so a spawned item can go on a swapped
        // cell.
        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.LOS));
        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.SOVA));

        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.KAR));

        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.EZHIK));

        // bibi match effect
        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.BIBI));
    
        ret.Add(EjectItems(cells, cells_switched, Match3Item.Type.BARASH));
    
        // common 3-match
        ret.Add(EjectItems(cells, null, Match3Item.Type.NONE));

        return ret;
    }
}
