/*
 * Lays out a list of words as stacks of letter cells on a 30 by 30 grid, where row 0 is the bottom
 * and each column fills upward from row 0. AddWords picks the words one at a time and asks
 * calcWordMoves for candidate placements, each weighted by remote config probabilities. It then
 * places each word with AddFirstWord, AddHorizontalWord or AddVerticalWord, which push existing
 * cells up or right to make room. GridCell objects link to their four neighbours and keep the
 * per-column counts in cellCounts_v current. maxrow, maxcol and cellSize read those counts to fit
 * and centre the used area on a RectTransform. The first word must be placed first, because later
 * moves read lastWord and cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGrid
{
    /// <summary>
    /// Indexed [row, col]; row 0 is the bottom row, so a cell's Top neighbour has row + 1.
    /// </summary>
    public GridCell[,] gridCells;

    //Count Each Column Cells for fast calculation.
    public int[] cellCounts_v;
    public int[] cellCounts_h;

    public int wordsCount;
    /// <summary>
    /// Every placed StackCell in placement order; the first word's first cell is at index 0, which
    /// the random extension never returns.
    /// </summary>
    public List<StackCell> cells;
    /// <summary>
    /// Most recently placed word; its orientation decides which candidate moves calcWordMoves
    /// offers next.
    /// </summary>
    public WordObject lastWord;
    public int minrow
    {
        get
        {
            return _minrow;
        }

        set
        {
            _minrow = value;
        }
    }

    public int maxrow
    {
        get
        {
            // Columns fill from row 0 upward, so the tallest column count minus one is the highest
            // occupied row: counts {3,1,0,...} give 2, and an empty grid gives -1.
            _maxrow = 0;
            foreach (int item in cellCounts_v)
            {
                _maxrow = Mathf.Max(_maxrow, item);
            }
            _maxrow--;
            return _maxrow;
        }

        set
        {
            _maxrow = value;
        }
    }

    public int mincol
    {
        get
        {
            // Always resets to and returns 0, whatever value was set.
            _mincol = 0;
            return _mincol;
        }

        set
        {
            _mincol = value;
        }
    }

    public int maxcol
    {
        get
        {
            // Assumes the occupied columns are contiguous from 0, so the first empty column minus
            // one is the last used column: counts {2,1,4,0,...} give 2. With no empty column
            // FindIndex returns -1, which gives -2.
            _maxcol = System.Array.FindIndex(cellCounts_v, (int x) => x == 0) - 1;
            return _maxcol;
        }

        set
        {
            _maxcol = value;
        }
    }

    /// <summary>
    /// Physical grid size, assigned before the constructor body runs and used to allocate
    /// gridCells; maxCols and maxRows are the separate layout limits passed in.
    /// </summary>
    public int rows = 30;
    public int cols = 30;
    public int _minrow;
    public int _maxrow;
    public int _mincol;
    private int _maxcol;
    private Gameplay_RemoteConfigData remoteData;
    public MGrid(int maxCols, int maxRows, Gameplay_RemoteConfigData remoteData)
    {
        this.remoteData = remoteData;
        this.maxCols = maxCols;
        this.maxRows = maxRows;

        _minrow = 0;
        _maxrow = 0;
        _mincol = 0;
        _maxcol = 0;

        gridCells = new GridCell[rows, cols];
        cellCounts_v = new int[cols];
        cellCounts_h = new int[rows];

        //GridInit
        wordsCount = 0;
        lastWord = null;
        cells = new List<StackCell>();

        for (int i = 0; i < rows; ++i)
        {
            for (int j = 0; j < cols; ++j)
            {
                gridCells[i, j] = new GridCell(i, j, this);
                cellCounts_v[j] = 0;
            }
            cellCounts_h[i] = 0;
        }

        // Second pass, run after every cell exists, links the neighbours; cells on the outer edge
        // keep a null link on that side.
        for (int i = 0; i < rows; ++i)
        {
            for (int j = 0; j < cols; ++j)
            {
                gridCells[i, j].Right = null;
                gridCells[i, j].Left = null;
                gridCells[i, j].Top = null;
                gridCells[i, j].Bottom = null;
                if (i - 1 >= 0)
                    gridCells[i, j].Bottom = gridCells[i - 1, j];
                if (i + 1 < rows)
                    gridCells[i, j].Top = gridCells[i + 1, j];
                if (j - 1 >= 0)
                    gridCells[i, j].Left = gridCells[i, j - 1];
                if (j + 1 < cols)
                    gridCells[i, j].Right = gridCells[i, j + 1];
            }
        }
    }

    public void AddFirstWord(WordObject word)
    {
        word.orientation = WordOrientation.Horizontal;
        lastWord = word;

        // The first word lies along the bottom row from column 0, so putCell gives columns 0 to
        // length-1 a count of 1 each.
        GridCell currentCell = gridCells[0, 0];
        currentCell.putCell(word.cells[0]);
        cells.Add(currentCell.cell);
        for (int i = 1; i < word.cells.Count; ++i)
        {
            currentCell.Right.putCell(word.cells[i]);
            currentCell = currentCell.Right;
            cells.Add(currentCell.cell);
        }
    }

    public float cellSize(RectTransform boardRectTransform)
    {
        var wholeRect = boardRectTransform.rect;
        // Fits the used area into the rect: width 900 over 5 columns gives 180 and height 1000
        // over 4 rows gives 250, so the result is 180, and 190 caps it.
        float boxWidth = wholeRect.width / (maxcol - mincol + 1);
        float boxHeight = wholeRect.height / (maxrow - minrow + 1);

        return Mathf.Min(boxWidth, boxHeight, 190);
    }

    public void updateBoard(RectTransform boardRectTransform)
    {
        // Scans right to left. Where an empty column is followed by a used one, MoveColumnLeft on
        // that column's bottom cell shifts it, and the occupied columns to its right, one step
        // left. Counts {2,0,3,1,0,...} become {2,3,1,0,...}, restoring the contiguity that maxcol
        // relies on.
        for (int i = cols - 2; i >= 0; --i)
        {
            if (cellCounts_v[i] == 0 && cellCounts_v[i + 1] != 0)
                gridCells[0, i + 1].MoveColumnLeft();
        }
        float cellSize = this.cellSize(boardRectTransform);
        // Centres the area horizontally: width 1000, 5 columns and size 180 leave 100 px, which
        // gives a 50 px margin. Rows are laid out from y = 0 upward.
        float remainingwidth = boardRectTransform.rect.width - (maxcol - mincol + 1) * cellSize;
        float sideMargin = remainingwidth / 2;

        for (int i = minrow; i <= maxrow; ++i)
        {

            for (int j = mincol; j <= maxcol; ++j)
            {
                if (gridCells[i, j].cell != null)
                    gridCells[i, j].cell.setSizeAndPosition(new Vector3(sideMargin + j * cellSize, i * cellSize, 0), cellSize);
            }
        }
    }
    /// <summary>
    /// Positions cells the same way as updateBoard but without compacting columns, passing true
    /// with a staggered delay so the cells appear row by row.
    /// </summary>
    public void AddSavedWords(RectTransform boardRectTransform)
    {
        float cellSize = this.cellSize(boardRectTransform);
        float remainingwidth = boardRectTransform.rect.width - (maxcol - mincol + 1) * cellSize;
        float sideMargin = remainingwidth / 2;
        float delay = 0;
        for (int i = minrow; i <= maxrow; ++i)
        {
            for (int j = mincol; j <= maxcol; ++j)
            {
                if (gridCells[i, j].cell != null)
                {
                    gridCells[i, j].cell.setSizeAndPosition(new Vector3(sideMargin + j * cellSize, i * cellSize, 0), cellSize, true, delay);
                    // About three in four cells (draws 26 to 99) add 0.04 s, so neighbours often
                    // share a start time; each finished row adds another 0.04 s.
                    delay += (UnityEngine.Random.Range(0, 100) > 25 ? 1 : 0) * 0.04f;
                }
            }
            delay += 0.04f;
        }
    }
    /// <summary>
    /// Carries a word with its original index in Id, so an entry in a filtered copy can be matched
    /// back to its entry in sortedWord.
    /// </summary>
    public class pair
    {
        public WordObject word;
        public int Id;
        public int length;
    }

    public void AddWords(List<WordObject> words,
         RectTransform boardRectTransform, bool shuffle = false)
    {
        List<pair> sortedWord = new List<pair>();
        int cnt = 0;
        foreach (WordObject item in words)
        {
            sortedWord.Add(new pair() { 
                word = item,
                Id = cnt++,
                length = item.Count
            });
        }
        // Runs once per input word, and each pass removes one pair from sortedWord, so every word
        // is placed exactly once.
        foreach (WordObject curWord in words)
        {
            WordObject word = null;
            if (wordsCount == 0)
            {
                // Sorts by length, longest first, and only once; later removals keep that order.
                // The first word comes from the longest third: 7 words give Range(0, 2), so index
                // 0 or 1, and fewer than 3 words give index 0.
                sortedWord.Sort((x, y) => x.length == y.length ? 0 : 
                    (x.length > y.length ? -1 : 1));
                int ind = UnityEngine.Random.Range(0,(int)(sortedWord.Count / 3f));
                word = sortedWord[ind].word;
                sortedWord.RemoveAt(ind);
            }
            else if (wordsCount % 2 != 0)
            {
                // After an odd number of placements, the next word is picked uniformly from what
                // remains.
                int ind = UnityEngine.Random.Range(0,sortedWord.Count);
                word = sortedWord[ind].word;
                sortedWord.RemoveAt(ind);
            }
            else
            {
                // usedColumns is the number of occupied columns, so only words that fit across the current
                // width are preferred.
                int usedColumns = System.Array.FindIndex(cellCounts_v, (int x) => x == 0);
                List<pair> nPairs = sortedWord.FindAll((pair x) => x.length <= usedColumns);
                if (nPairs.Count > 0)
                {
                    int rnd = UnityEngine.Random.Range(0, nPairs.Count);
                    // rnd starts as an index into nPairs; the Id lookup turns it into the matching
                    // index in sortedWord before removal.
                    rnd = sortedWord.FindIndex((pair x) => x.Id == nPairs[rnd].Id);
                    word = sortedWord[rnd].word;
                    sortedWord.RemoveAt(rnd);
                }
                else
                {
                    int ind = UnityEngine.Random.Range(0,sortedWord.Count);
                    word = sortedWord[ind].word;
                    sortedWord.RemoveAt(ind);
                }
            }

            if (wordsCount > 0)
            {
                List<StackCell> moveCells = new List<StackCell>();
                List<int> weights = new List<int>();
                var moves = calcWordMoves(word, ref moveCells, ref weights);
                List<int> props = new List<int>();
                for (int i = 0; i < moves.Count; i++)
                {
                    props.Add(weights[i]);
                }

                // Turns the weights into truncated percentages, adds the rounding shortfall to the
                // last move, then makes the list cumulative. Weights 1,1,1 give 33,33,33, then
                // 33,33,34, then 33,66,100; r in 0..99 picks the first move whose running total
                // exceeds it.
                float sum = props.Sum();
                props = props.Select(m => (int)(m * 100d / sum)).ToList();
                sum = props.Sum();
                props[props.Count - 1] = 100 - (int)sum + props[props.Count - 1];
                for (int i = 1; i < props.Count; i++)
                {
                    props[i] += props[i-1];
                }

                int r = UnityEngine.Random.Range(0, 100);
                WordMove chosenMove = WordMove.Horizontal;
                StackCell chosenCell = null;
                for (int i = 0; i < moves.Count; i++)
                {
                    if (r < props[i])
                    {
                        chosenMove = moves[i];
                        chosenCell = moveCells[i];
                        break;
                    }
                }

                // Vertical1 shifts columns right to open a new column (type 1); Vertical2 inserts
                // the word into an existing column (type 0).
                if (chosenMove == WordMove.Horizontal)
                    AddHorizontalWord(word, chosenCell);
                else
                    AddVerticalWord(word, chosenCell, chosenMove == WordMove.Vertical1 ? 1 : 0);
            }
            else
            {
                AddFirstWord(word);
            }

            wordsCount++;
        }
        float cellSize = this.cellSize(boardRectTransform);
        float remainingwidth = boardRectTransform.rect.width - (maxcol - mincol + 1) * cellSize;
        float sideMargin = remainingwidth / 2;
        float delay = 0;
        // Positions use row and col offsets counted from minrow and mincol. When shuffle is set,
        // the delay is 0 and the animation flag is false.
        for (int i = minrow, row = 0; i <= maxrow; ++i, ++row)
        {

            for (int j = mincol, col = 0; j <= maxcol; ++j, ++col)
            {
                if (gridCells[i, j].cell != null)
                {
                    gridCells[i, j].cell.setSizeAndPosition(new Vector3(sideMargin + col * cellSize, row * cellSize, 0), cellSize, !shuffle, shuffle ? 0 : delay, shuffle);
                    delay += (UnityEngine.Random.Range(0, 100) > 25 ? 1 : 0) * 0.04f;
                }
            }
            delay += 0.04f;
        }
    }

    /// <summary>
    /// Layout limits checked by calcWordMoves and segment; the constructor overwrites these
    /// defaults.
    /// </summary>
    public int maxCols = 9, maxRows = 13;

    /// <summary>
    /// Returns the candidate moves and fills two parallel lists by ref: the StackCell each move
    /// starts from and its weight from remote config. Only cellGridPosition is cleared here, so
    /// props must arrive empty. Which candidates appear depends on lastWord's orientation, and a
    /// final fallback keeps at least one move.
    /// </summary>
    public List<WordMove> calcWordMoves(WordObject word, ref List<StackCell> cellGridPosition, ref List<int> props)
    {

        List<int> moveProbabilities = lastWord.orientation == WordOrientation.Horizontal ? remoteData.moveProbabilities_LastHor : remoteData.moveProbabilities_LastVer;
        cellGridPosition.Clear();
        List<WordMove> moves = new List<WordMove>();
        if (lastWord.orientation == WordOrientation.Horizontal)
        {
            // emptyCol is the number of used columns, and a new column is offered only while it
            // stays below maxCols, e.g. 8 used with maxCols 9. A grid with no empty column gives
            // -1, which also passes.
            int emptyCol = System.Array.FindIndex(cellCounts_v, (int x) => x == 0);
            if (emptyCol < maxCols)
            {
                moves.Add(WordMove.Vertical1);
                cellGridPosition.Add(lastWord.cells.random().gridCell.startColCell);
                props.Add(moveProbabilities[0]);
            }

            // A column accepts the word vertically while its count plus the word length stays
            // under maxRows: 8 + 4 = 12 passes with maxRows 13, but 8 + 5 does not. The move
            // starts from that column's bottom cell.
            emptyCol = lastWord.cells.FindIndex((StackCell x) => (x.gridCell.ColumnCount + word.Count < maxRows));
            if (emptyCol >= 0)
            {
                moves.Add(WordMove.Vertical2);
                var newCol = remoteData.newMethod ? lastWord.cells[emptyCol].gridCell.startColCell : lastWord.cells[emptyCol].gridCell.startColCell;
                cellGridPosition.Add(newCol);
                props.Add(moveProbabilities[1]);
            }


            // Same room test over every placed cell, taking the first match rather than a random
            // one.
            emptyCol = cells.FindIndex((StackCell x) => (x.gridCell.ColumnCount + word.Count < maxRows));
            if (emptyCol >= 0)
            {
                moves.Add(WordMove.Vertical2);
                cellGridPosition.Add(cells[emptyCol].gridCell.startColCell);
                props.Add(moveProbabilities[2]);
            }

            if (moves.Count == 0)
            {
                moves.Add(WordMove.Vertical1);
                cellGridPosition.Add(lastWord.cells.random().gridCell.startColCell);
                props.Add(100);
            }
        }
        else
        {
            StackCell rootColumnCell = null;
            // Cells of the last word whose row offers a supported run at least as long as the new
            // word.
            var fittingCells = lastWord.cells.FindAll(x => x.gridCell.segment() >= word.Count);

            int segmentLen = 0;
            // Without newMethod, or when no cell fits, the anchor is the last word's second cell,
            // so the last word needs at least two cells.
            var anchorCell = remoteData.newMethod && fittingCells.Count > 0? fittingCells[UnityEngine.Random.Range(0, fittingCells.Count)] : lastWord.cells[1];
            // segmentLen is the width of the supported run at the anchor's row, and rootColumnCell
            // becomes the cell beneath the run's leftmost column.
            segmentLen = anchorCell.gridCell.segment(ref rootColumnCell);
            if (segmentLen >= word.Count)
            {
                // The window is clamped so the new horizontal word covers anchorCell's column and stays
                // inside the supporting segment.
                int leftMost = Mathf.Max(rootColumnCell.gridCell.col, anchorCell.gridCell.col - word.Count + 1);
                int rightMost = Mathf.Min(rootColumnCell.gridCell.col + segmentLen - word.Count, anchorCell.gridCell.col);
                moves.Add(WordMove.Horizontal);
                // Example: a run at columns 2..7 (length 6), anchor column 5 and a 3-letter word
                // give leftMost 3 and rightMost 5. The chosen cell lies in the supporting row, and
                // AddHorizontalWord places the word one row above it.
                cellGridPosition.Add(gridCells[rootColumnCell.gridCell.row, UnityEngine.Random.Range(leftMost, rightMost + 1)].cell);
                props.Add(moveProbabilities[0]);
            }

            segmentLen = lastWord.cells.FindIndex((StackCell x) => x.gridCell.ColumnCount + word.Count < maxRows);
            if (segmentLen >= 0)
            {
                moves.Add(WordMove.Vertical2);
                // Here Vertical2 inserts at a random cell of the last word rather than at the
                // column bottom, so the word goes into the middle of that column.
                cellGridPosition.Add(lastWord.cells.random());
                props.Add(moveProbabilities[1]);
            }

            segmentLen = System.Array.FindIndex(cellCounts_v, (int x) => x == 0);
            if (segmentLen < maxCols)
            {
                moves.Add(WordMove.Vertical1);
                // The new column opens where a random placed cell's column stands, and that column
                // shifts right.
                cellGridPosition.Add(cells.random().gridCell.startColCell);
                props.Add(moveProbabilities[2]);
            }

            segmentLen = cells.FindIndex((StackCell x) => x.gridCell.ColumnCount + word.Count < maxRows);
            if (segmentLen >= 0)
            {
                moves.Add(WordMove.Vertical2);
                // Passes the cell itself rather than its column's bottom cell, so the word is
                // inserted at that cell's row.
                cellGridPosition.Add(cells[segmentLen]);
                props.Add(moveProbabilities[3]);
            }

            if (moves.Count == 0)
            {
                moves.Add(WordMove.Vertical1);
                cellGridPosition.Add(cells.random().gridCell.startColCell);
                props.Add(100);
            }
        }

        return moves;
    }

    //0 to the Top
    //1 to the Right
    public void AddVerticalWord(WordObject word, StackCell cell, int type)
    {
        // Type 0 lifts the cells from cell upward by the word length and fills the gap from cell's
        // row up. Type 1 shifts this column, and the occupied cells to its right, one column over,
        // then writes the word upward from cell's row. putCell raises the column count once per
        // letter.
        word.orientation = WordOrientation.Vertical;
        lastWord = word;

        GridCell currentGridCell = cell.gridCell;
        if (type == 0)
        {
            currentGridCell.MoveColumnTop(word.cells.Count);
        }
        else
        {
            currentGridCell.MoveColumnRight();
        }
        currentGridCell.putCell(word.cells[0]);
        cells.Add(currentGridCell.cell);
        for (int i = 1; i < word.cells.Count; ++i)
        {
            currentGridCell.Top.putCell(word.cells[i]);
            currentGridCell = currentGridCell.Top;
            cells.Add(currentGridCell.cell);
        }
    }

    /// <summary>
    /// Inserts the word into the row above cell, starting at cell's column and running right. Each
    /// covered column first lifts its cells at that row by one, so nothing is overwritten.
    /// </summary>
    public void AddHorizontalWord(WordObject word, StackCell cell)
    {
        word.orientation = WordOrientation.Horizontal;
        lastWord = word;

        GridCell rootColumnCell = cell.gridCell.Top;
        for (int i = 0; i < word.cells.Count; ++i)
        {
            rootColumnCell.MoveColumnTop(1);
            rootColumnCell = rootColumnCell.Right;
        }

        rootColumnCell = cell.gridCell.Top;
        for (int i = 0; i < word.cells.Count; ++i)
        {
            rootColumnCell.putCell(word.cells[i]);
            cells.Add(rootColumnCell.cell);
            rootColumnCell = rootColumnCell.Right;
        }
    }


}

/// <summary>
/// One grid slot linked to its four neighbours; row and col are fixed, while cell points at the
/// StackCell occupying the slot, if any.
/// </summary>
public class GridCell
{
    public GridCell Top;
    public GridCell Bottom;
    public GridCell Right;
    public GridCell Left;
    public MGrid mGrid;
    public StackCell cell;
    public int row, col;

    /// <summary>
    /// Links both ways and counts the new occupant in its column; moves that only relocate cells
    /// set the links directly and adjust the counts themselves.
    /// </summary>
    public void putCell(StackCell cell)
    {
        this.cell = cell;
        cell.gridCell = this;
        UpdateV();
    }

    public GridCell(int row, int col, MGrid mGrid)
    {
        this.row = row;
        this.col = col;
        cell = null;
        this.mGrid = mGrid;
    }


    public void UpdateV()
    {
        ++mGrid.cellCounts_v[col];
    }
    /// <summary>
    /// Moves one count from this column to the next, matching a single cell shifted right.
    /// </summary>
    public void UpdateH()
    {
        ++mGrid.cellCounts_v[col + 1];
        --mGrid.cellCounts_v[col];
    }

    public GridCell TopCell(int count)
    {
        return mGrid.gridCells[row + count, col];
    }

    /// <summary>
    /// Because columns fill from row 0, this count is also the row just above the column's top
    /// cell.
    /// </summary>
    public int ColumnCount
    {
        get
        {
            return mGrid.cellCounts_v[col];
        }
    }
    public int segment()
    {
        StackCell t = null;
        return segment(ref t);
    }

    /// <summary>
    /// Counts the adjacent columns, this one included, that have a cell in the row below this slot
    /// and are not full, i.e. how wide a horizontal word in this row could be. leftCell receives
    /// the supporting cell under the leftmost counted column. A full column (count at least maxRows
    /// + 1) gives 0, and a bottom-row slot measures the row above instead.
    /// </summary>
    public int segment(ref StackCell leftCell)
    {
        StackCell t = null;

        if (mGrid.cellCounts_v[col] >= mGrid.maxRows + 1)
        {
            return 0;
        }

        if (row == 0)
            return this.Top.segment(ref leftCell);
        else
        {
            t = Bottom.cell;
            // segment_right runs before segment_left, and only segment_left moves t to the
            // leftmost support.
            int len = segment_right(ref t) + segment_left(ref t) + 1;
            leftCell = t;
            return len;
        }
    }

    private int segment_right(ref StackCell leftCell, int count = 0)
    {
        if (col < mGrid.cols - 1 && Right.Bottom.cell != null && mGrid.cellCounts_v[col + 1] < mGrid.maxRows + 1)
            count = Right.segment_right(ref leftCell, count + 1);
        return count;
    }

    private int segment_left(ref StackCell leftCell, int count = 0)
    {
        if (col > 0 && Left.Bottom.cell != null && mGrid.cellCounts_v[col - 1] < mGrid.maxRows + 1)
            count = Left.segment_left(ref leftCell, count + 1);

        // Runs while the recursion unwinds, so leftCell ends at the support under the
        // farthest-left column reached.
        if (col < leftCell.gridCell.col)
            leftCell = Bottom.cell;
        return count;
    }

    /// <summary>
    /// Moves this cell, and everything stacked above it, up by count rows, handling the top first
    /// so no cell is overwritten. Column counts are left unchanged, and an empty slot returns at
    /// once.
    /// </summary>
    public void MoveColumnTop(int count)
    {
        if (cell == null)
            return;
        if (Top.cell != null)
        {
            Top.MoveColumnTop(count);
        }
        GridCell moveTo = TopCell(count);
        moveTo.cell = cell;
        moveTo.cell.gridCell = moveTo;
        cell = null;
    }

    /// <summary>
    /// Removes the occupant, lowers the column count and drops every cell above it by one row so
    /// the column has no gap.
    /// </summary>
    public void RemoveCell()
    {
        cell = null;
        --mGrid.cellCounts_v[col];
        GridCell bottomGridCell = this;
        while (bottomGridCell.Top.cell != null)
        {
            bottomGridCell.cell = bottomGridCell.Top.cell;
            bottomGridCell.cell.gridCell = bottomGridCell;
            bottomGridCell.Top.cell = null;
            bottomGridCell = bottomGridCell.Top;
        }
    }

    /// <summary>
    /// Shifts this cell right only after the occupied cells to its right and above it have moved,
    /// so each target is empty when written. UpdateH moves the count once per cell.
    /// </summary>
    public void MoveColumnRight()
    {
        if (Right.cell != null)
        {
            Right.MoveColumnRight();
        }
        if (Top.cell != null)
        {
            Top.MoveColumnRight();
        }
        Right.cell = cell;
        Right.cell.gridCell = Right;
        cell = null;
        UpdateH();
    }
    /// <summary>
    /// Shifts this cell one column left, then the cell above it. For a bottom-row cell the occupied
    /// right neighbour follows too, so one call on a column's bottom cell moves that column and the
    /// contiguous block to its right.
    /// </summary>
    public void MoveColumnLeft()
    {
        if (Left == null)
            return;
        if (Left.cell != null)
        {
            Left.MoveColumnLeft();
        }
        Left.cell = cell;
        Left.cell.gridCell = Left;
        cell = null;
        ++mGrid.cellCounts_v[col - 1];
        --mGrid.cellCounts_v[col];
        if (Top.cell != null)
        {
            Top.MoveColumnLeft();
        }
        if (Bottom == null && Right.cell != null)
        {
            Right.MoveColumnLeft();
        }
    }

    /// <summary>
    /// The column's bottom cell, used as the starting point for vertical moves.
    /// </summary>
    public StackCell startColCell
    {
        get
        {
            return mGrid.gridCells[0, col].cell;
        }
    }

    public StackCell randomColCel
    {
        get
        {
            // Random row strictly below this one; for row 0 it yields row 0, because Range(0, 0)
            // returns 0.
            int id = Random.Range(0, row);
            return mGrid.gridCells[id, col].cell;
        }
    }
    public StackCell randomColCel2
    {
        get
        {
            // Random row from 1 up to this row inclusive, or 0 for the bottom row.
            int dis = Random.Range(row > 0? 1 : 0, row + 1);
            return mGrid.gridCells[dis, col].cell;
        }
    }
}

public static class StackCellListExtensions
{
    static int ii = 0;
    public static StackCell random(this List<StackCell> cells)
    {
        // Picks from index 1 to the last, so index 0 is never returned.
        return cells[Random.Range(1, cells.Count)];
    }
}
