/*
 * Builds a random tile map on a grid of cell structs and hands it to a map controller for display.
 * Awake copies the map size and feature counts from the current dungeon data. GenerateMap seeds
 * random walls inside a solid three-cell wall ring and smooths them with cellular-automaton
 * passes. It then keeps only one flood-connected ground region, retrying until enough open cells
 * remain. Later stages read and rewrite the same shared array in a fixed order: start and finish
 * points (which also mark the inner border band), hills, water, obstacles, two outer border bands
 * and enemies. Cells are value types, so each stage writes changed copies back into the array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every stage works on the shared fields mapElementArray, mapInnerBorders and mapBorders, so the
/// generation methods depend on the call order GenerateMap uses.
/// </summary>
public class HLMapGenerator : HLSingleton<HLMapGenerator>
{
    /// <summary>
    /// None (0) is also the default of a fresh struct; the lookup helpers return it to signal that
    /// no matching cell was found.
    /// </summary>
    public enum HLMapElementType
    {
        None = 0,
        Ground = 1,
        Wall = 2,
        Water = 3,
        StartPoint = 4,
        FinishPoint = 5,
        SpawnPoint = 6,
        Chest = 7,
        Deco = 8,
        Enemy = 9,
        Empty = 10,
        GameStartPoint = 11,
        InnerBorder = 12,
        Border = 13,
        BorderDecorator = 14,
        InnerGround = 15,
        Obstacle = 16
    }
    /// <summary>
    /// FloorWall, SpecialWall and Block take 9, 10 and 11 by implicit numbering after Wall = 8.
    /// </summary>
    public enum HLMapElementLayer { Wall = 8, FloorWall, SpecialWall, Block } // gameObject.layer of wall-like blocks

    /// <summary>
    /// A value type: reading it from the array yields a copy, so any change must be stored back
    /// into mapElementArray[X, Y], as the spawn methods do.
    /// </summary>
    public struct HLMapElement
    {
        /// <summary>
        /// Running counter that InitMap assigns in x-major order, equal to X * MapHeight + Y; on a
        /// 30-high map, cell (2, 5) gets 65.
        /// </summary>
        public int index;

        public int X;

        public int Y;

        public HLMapElementType Type;

        /// <summary>
        /// Set by CanFill when a cell is queued and by the flood loops when it is dequeued; it
        /// keeps a cell from being queued twice and, after the ground fill, marks which cells
        /// belong to the kept region.
        /// </summary>
        public bool FloodFillChecked;

        /// <summary>
        /// Set by GenerateMapBorderElements on ground cells that touch an inner border cell.
        /// </summary>
        public bool isInnerGround;

        public HLMapElement(HLMapElement element)
        {
            this.index = element.index;
            this.X = element.X;
            this.Y = element.Y;
            this.Type = element.Type;
            this.FloodFillChecked = element.FloodFillChecked;
            this.isInnerGround = element.isInnerGround;
        }
    }

    /// <summary>
    /// IsAroundGround treats both bounds as inclusive; the hill, water and obstacle code builds
    /// ranges that are the footprint plus one cell of margin.
    /// </summary>
    public struct HLMapRange
    {
        public int MinX;

        public int MaxX;

        public int MinY;

        public int MaxY;
    }

    /// <summary>
    /// Indexed [x, y] with x in 0..MapWidth-1; DoIteration and DoReplaceTinyArea replace the whole
    /// array, so a reference to an older array goes stale.
    /// </summary>
    private HLMapElement[,] mapElementArray;

    /// <summary>
    /// Filled by GetMapInnerBorderElements and read by GenerateMapBorderElements; entries hold Type
    /// InnerBorder.
    /// </summary>
    private List<HLMapElement> mapInnerBorders = new List<HLMapElement>();

    /// <summary>
    /// Filled by GenerateMapBorderElements and read by GenerateBorderDecorator.
    /// </summary>
    private List<HLMapElement> mapBorders = new List<HLMapElement>();

    public int MapWidth = 30;

    public int MapHeight = 30;

    /// <summary>
    /// Percent threshold for InitMap's wall roll; IsMapValid reuses it as the minimum percentage of
    /// open cells.
    /// </summary>
    private int FillProbability = 40;

    /// <summary>
    /// Number of smoothing passes JudgeIteration runs per attempt.
    /// </summary>
    public int Iteration = 5;

    /// <summary>
    /// ExpandRange/ExpandCount and BornRange/BornCount are the neighbourhood radius and wall-count
    /// threshold pairs that JudgeBlock applies.
    /// </summary>
    private int ExpandRange = 1;

    private int ExpandCount = 5;

    public int BornRange = 2;

    public int BornCount = 2;

    /// <summary>
    /// The map is divided into an AreaXCount by AreaYCount grid of equal areas for enemy and
    /// spawn-point placement; see GetMapRangeByArea.
    /// </summary>
    public int AreaXCount = 5;

    public int AreaYCount = 5;

    public int StartGroundX = 4;

    public int StartGroundY = 4;

    public int FinishGroundX = 4;

    public int FinishGroundY = 4;

    /// <summary>
    /// Bounds for how many enemy picks SpawnEnemy makes in each area.
    /// </summary>
    public int MinPlacePerArea = 1;

    public int MaxPlacePerArea = 2;

    public int TinyAreaCutSizeMin = 1;

    public int TinyAreaCutSizeMax = 2;

    /// <summary>
    /// Hill and water counts and size bounds are overwritten from the dungeon data in Awake.
    /// </summary>
    public int hillCount = 2;

    public int hillMinSize = 1;

    public int hillMaxSize = 14;

    public int waterCount = 2;

    public int waterMinSize = 1;

    public int WaterMaxSize = 14;

    /// <summary>
    /// Bounds for the number of chests SpawnChest draws.
    /// </summary>
    public int chestMinCount = 5;

    public int chestMaxCount = 10;

    /// <summary>
    /// Smoothing passes done so far; InitMap resets it, so each retry runs the full count.
    /// </summary>
    public int CurIteration = 0;

    /// <summary>
    /// Half the longer map side, set in Awake.
    /// </summary>
    private float MinDistanceFromStartToFinish;

    /// <summary>
    /// When true, each JudgeIteration call runs a single pass and shows it, so the smoothing can be
    /// stepped.
    /// </summary>
    private bool IsSkipIteration;

    /// <summary>
    /// Loop cursors of DoIteration, kept as fields; DoIteration resets them at the start of every
    /// pass.
    /// </summary>
    private int curJudgeX;

    private int curJudgeY;

    /// <summary>
    /// When true, the flood-fill stages show the intermediate map.
    /// </summary>
    private bool DebugMode;

    /// <summary>
    /// Copies of the cells that SpawnStartAndFinishPoint placed.
    /// </summary>
    private HLMapElement ElementStart;

    private HLMapElement ElementFinish;

    private HLMapElement elementGameStart;

    public int obstacleCount;

    private void Awake()
    {
        // The settings come from CutSceneManager, so that manager must already hold the current
        // dungeon when this component wakes.
        Dungeon.DungeonData curDungeonData = CutSceneManager.Instance.GetCurDungeonData;
        DungeonMapElementData.MapElementData curDungeonMapElementData = CutSceneManager.Instance.GetCurDungeonMapElementData;
        this.MapWidth = curDungeonMapElementData.mapWidth;
        this.MapHeight = curDungeonMapElementData.mapHeight;
        this.hillCount = curDungeonMapElementData.hillCount;
        this.hillMinSize = curDungeonMapElementData.hillMinSize;
        this.hillMaxSize = curDungeonMapElementData.hillMaxSize;
        // A minimum above the maximum is repaired by raising the maximum to the minimum, so the
        // later random size draw keeps a valid range; water and chests below get the same
        // treatment.
        if (this.hillMinSize > this.hillMaxSize)
        {
            this.hillMaxSize = this.hillMinSize;
            Debug.LogError("error,hillMinSize>hillMaxSize!");
        }
        this.waterCount = curDungeonMapElementData.waterCount;
        this.waterMinSize = curDungeonMapElementData.waterMinSize;
        this.WaterMaxSize = curDungeonMapElementData.waterMaxSize;
        if (this.waterMinSize > this.WaterMaxSize)
        {
            this.WaterMaxSize = this.waterMinSize;
            Debug.LogError("error,waterMinSize>WaterMaxSize!");
        }
        this.obstacleCount = curDungeonMapElementData.ObstacleCount;
        this.chestMinCount = (int)curDungeonData.chestMinCount;
        this.chestMaxCount = (int)curDungeonData.chestMaxCount;
        if (this.chestMinCount > this.chestMaxCount)
        {
            this.chestMaxCount = this.chestMinCount;
            Debug.LogError("error,chestMinCount>chestMaxCount");
        }
        // Example: a 30 by 40 map gives a longer side of 40 and a minimum start-to-finish distance
        // of 20.
        int longerSide = this.MapWidth;
        if (this.MapHeight > longerSide)
        {
            longerSide = this.MapHeight;
        }
        this.MinDistanceFromStartToFinish = (float)longerSide * 0.5f;
        // Maps up to 25 by 25 start with fewer walls (35) than larger ones (40); the same value is
        // the open-area threshold in IsMapValid.
        if (this.MapWidth <= 25 && this.MapHeight <= 25)
        {
            this.FillProbability = 35;
        }
        else
        {
            this.FillProbability = 40;
        }
    }

    public void GenerateMap()
    {
        DateTime start = DateTime.Now;
        this.DebugMode = false;
        this.IsSkipIteration = false;
        int tries = 0;
        // Each attempt builds a fresh random grid, smooths it and keeps one connected ground
        // region. Attempts repeat until IsMapValid passes or 50 attempts are used; after that the
        // last attempt is kept even if it failed.
        do
        {
            this.InitMap();
            this.JudgeIteration();
            this.FloodFillTest();
            tries++;
        } while (!this.IsMapValid() && tries < 50);
        // Order matters. This call marks the inner border and fills mapInnerBorders, which
        // GenerateMapBorderElements needs, and that call fills mapBorders for
        // GenerateBorderDecorator. Hills come before water and obstacles, and each later feature
        // tests the live grid, so it avoids the earlier ones.
        this.SpawnStartAndFinishPoint();
        this.GenerateHills();
        this.GenerateWaters();
        this.GenerateObstacle();
        this.GenerateMapBorderElements();
        this.GenerateBorderDecorator();
        this.SpawnEnemy();
        DateTime end = DateTime.Now;
        TimeSpan timeSpan = end - start;
        Debug.Log("生成地图数据花费 " + timeSpan.Milliseconds + " 毫秒");
        start = DateTime.Now;
        // The controller receives the array itself together with its size.
        HLSingleton<HLMapController>.Instance.ShowMap(this.mapElementArray, this.MapWidth, this.MapHeight);
        end = DateTime.Now;
        timeSpan = end - start;
        Debug.Log("显示地图花费 " + timeSpan.Milliseconds + " 毫秒");
        HLSingleton<HLSpawnItemController>.Instance.SpawnItem();
    }

    private void InitMap()
    {
        this.CurIteration = 0;
        // A new array also clears every FloodFillChecked flag left by the previous attempt.
        this.mapElementArray = new HLMapElement[this.MapWidth, this.MapHeight];
        int index = 0;
        for (int i = 0; i < this.MapWidth; i++)
        {
            for (int j = 0; j < this.MapHeight; j++)
            {
                HLMapElement value = default(HLMapElement);
                value.index = index;
                value.X = i;
                value.Y = j;
                // Cells whose roll falls below FillProbability become walls, so FillProbability
                // works as a percentage.
                int roll = HLUtil.Random(0, 100);
                if (roll < this.FillProbability)
                {
                    value.Type = HLMapElementType.Wall;
                }
                else
                {
                    value.Type = HLMapElementType.Ground;
                }
                this.mapElementArray[i, j] = value;
                index++;
            }
        }
        // Forces a three-cell wall ring on all four sides. DoIteration never judges the outermost
        // ring. Cells in the next two rings keep at least five wall neighbours (three in the outer
        // ring, two in their own), so smoothing never opens the ring. The wall flood fill relies
        // on this to reach every outer wall from (0, 0). Sizes below 3 make these indexes go out
        // of range.
        for (int k = 0; k < this.MapWidth; k++)
        {
            this.mapElementArray[k, 0].Type = HLMapElementType.Wall;
            this.mapElementArray[k, 1].Type = HLMapElementType.Wall;
            this.mapElementArray[k, 2].Type = HLMapElementType.Wall;
            this.mapElementArray[k, this.MapHeight - 1].Type = HLMapElementType.Wall;
            this.mapElementArray[k, this.MapHeight - 2].Type = HLMapElementType.Wall;
            this.mapElementArray[k, this.MapHeight - 3].Type = HLMapElementType.Wall;
        }
        for (int l = 0; l < this.MapHeight; l++)
        {
            this.mapElementArray[0, l].Type = HLMapElementType.Wall;
            this.mapElementArray[1, l].Type = HLMapElementType.Wall;
            this.mapElementArray[2, l].Type = HLMapElementType.Wall;
            this.mapElementArray[this.MapWidth - 1, l].Type = HLMapElementType.Wall;
            this.mapElementArray[this.MapWidth - 2, l].Type = HLMapElementType.Wall;
            this.mapElementArray[this.MapWidth - 3, l].Type = HLMapElementType.Wall;
        }
    }

    private List<HLMapElement> Shuffle()
    {
        // Takes only cells at least two cells from every edge, so a candidate's one-cell margin in
        // IsAroundGround starts inside the array. The list holds struct copies taken now; their
        // Type does not follow later changes to the grid.
        List<HLMapElement> list = new List<HLMapElement>(this.MapWidth * this.MapHeight);
        for (int i = 2; i < this.MapWidth - 2; i++)
        {
            for (int j = 2; j < this.MapHeight - 2; j++)
            {
                list.Add(this.mapElementArray[i, j]);
            }
        }
        // Swaps each position with one chosen from the whole list; Random.Range with int arguments
        // excludes its upper bound, so the index stays below list.Count.
        for (int k = 0; k < list.Count; k++)
        {
            HLMapElement value = list[k];
            int index = UnityEngine.Random.Range(0, list.Count);
            list[k] = list[index];
            list[index] = value;
        }
        return list;
    }

    /// <summary>
    /// Each hill is a block hillWidth wide, filled column by column until hillSize cells are walls.
    /// Example: size 10 with width 3 gives a height of ceil(10/3)=4, and the last column holds only
    /// 1 cell.
    /// </summary>
    private void GenerateHills()
    {
        // All hills share one shuffled list. Each hill takes the first position whose range passes
        // IsAroundGround against the live grid. An earlier hill's cells are walls, so a later hill
        // never touches it.
        List<HLMapElement> list = this.Shuffle();
        for (int i = 0; i < this.hillCount; i++)
        {
            int hillSize = HLUtil.Random(this.hillMinSize, this.hillMaxSize + 1);
            print("hillSize is " + hillSize);
            // Hills of at most half of hillMaxSize count as small and draw their width from the
            // lower pair of bounds; with hillMaxSize 14, sizes up to 7 are small.
            int hillWidth = (hillSize <= this.hillMaxSize / 2) ? HLUtil.Random(2, 4) : HLUtil.Random(3, 5);
            int hillHeight = Mathf.CeilToInt((float)hillSize / (float)hillWidth);
            HLMapRange range = new HLMapRange();
            bool isValid = false;
            foreach (var hlmapElement in list)
            {
                int x = hlmapElement.X;
                int y = hlmapElement.Y;
                // The checked range is the hill's width-by-height footprint starting at (x, y),
                // plus one cell on every side, because IsAroundGround includes MaxX and MaxY.
                // Trace: x = 10, y = 10, width 3, height 4 checks columns 9 to 13 and rows 9 to
                // 14.
                range.MinX = x - 1;
                range.MinY = y - 1;
                range.MaxX = x + hillWidth;
                range.MaxY = y + hillHeight;
                isValid = this.IsAroundGround(range);
                if (isValid)
                {
                    break;
                }
            }
            Debug.LogWarning("GenerateHills,isValid is " + isValid);
            // If no shuffled position fits, this hill is skipped. Filling runs column by column
            // from (x, y). With size 10, width 3 and height 4, columns 10 and 11 take 4 cells each
            // and column 12 takes the remaining 2.
            if (isValid)
            {
                int placed = 0;
                for (int j = range.MinX + 1; j < range.MaxX; j++)
                {
                    for (int k = range.MinY + 1; k < range.MaxY; k++)
                    {
                        if (placed >= hillSize)
                        {
                            break;
                        }
                        this.mapElementArray[j, k].Type = HLMapElementType.Wall;
                        placed++;
                    }
                    if (placed >= hillSize)
                    {
                        break;
                    }
                }
            }
        }
    }

    private void GenerateWaters()
    {
        // Same placement as GenerateHills but writes Water. It runs after the hills, and
        // IsAroundGround accepts only Ground, so a pool keeps at least one cell away from hills
        // and from other pools, diagonals included.
        List<HLMapElement> list = this.Shuffle();
        for (int i = 0; i < this.waterCount; i++)
        {
            int waterSize = HLUtil.Random(this.waterMinSize, this.WaterMaxSize + 1);
            print("waterSize is " + waterSize);
            int waterWidth = (waterSize <= this.WaterMaxSize / 2) ? HLUtil.Random(2, 4) : HLUtil.Random(3, 5);
            int waterHeight = Mathf.CeilToInt((float)waterSize / (float)waterWidth);
            HLMapRange range = new HLMapRange();
            bool isValid = false;
            foreach (var hlmapElement in list)
            {
                int x = hlmapElement.X;
                int y = hlmapElement.Y;
                range.MinX = x - 1;
                range.MinY = y - 1;
                range.MaxX = x + waterWidth;
                range.MaxY = y + waterHeight;
                isValid = this.IsAroundGround(range);
                if (isValid)
                {
                    break;
                }
            }
            Debug.LogWarning("GenerateWaters,isValid is " + isValid);
            if (isValid)
            {
                int placed = 0;
                for (int j = range.MinX + 1; j < range.MaxX; j++)
                {
                    for (int k = range.MinY + 1; k < range.MaxY; k++)
                    {
                        if (placed >= waterSize)
                        {
                            break;
                        }
                        this.mapElementArray[j, k].Type = HLMapElementType.Water;
                        placed++;
                    }
                    if (placed >= waterSize)
                    {
                        break;
                    }
                }
            }
        }
    }

    private void GenerateObstacle()
    {
        // A count of zero or below places nothing; otherwise placement stops at obstacleCount or
        // when the list runs out.
        if (this.obstacleCount > 0)
        {
            List<HLMapElement> list = this.Shuffle();
            HLMapRange range = new HLMapRange();
            int placed = 0;
            for (int i = 0; i < list.Count; i++)
            {
                int x = list[i].X;
                int y = list[i].Y;
                // The range spans x-1..x+1 and y-1..y+1 inclusive, so the cell and all eight
                // neighbours must be Ground. A placed obstacle is no longer Ground, which keeps
                // the next one from touching it, even diagonally.
                range.MinX = x - 1;
                range.MinY = y - 1;
                range.MaxX = x + 1;
                range.MaxY = y + 1;
                if (this.IsAroundGround(range))
                {
                    this.mapElementArray[x, y].Type = HLMapElementType.Obstacle;
                    placed++;
                    if (placed >= this.obstacleCount)
                    {
                        break;
                    }
                }
            }
        }
    }

    private bool IsAroundGround(HLMapRange range)
    {
        // Any cell outside the map or of a type other than Ground makes the whole range fail. An
        // inverted range (Min above Max) checks nothing and returns true.
        for (int i = range.MinX; i < range.MaxX + 1; i++)
        {
            if (i < 0 || i >= this.MapWidth)
            {
                return false;
            }
            for (int j = range.MinY; j < range.MaxY + 1; j++)
            {
                if (j < 0 || j >= this.MapHeight)
                {
                    return false;
                }
                HLMapElementType type = this.mapElementArray[i, j].Type;
                if (type != HLMapElementType.Ground)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void SpawnChest()
    {
        int placed = 0;
        int chestCount = HLUtil.Random(this.chestMinCount, this.chestMaxCount + 1);
        List<HLMapElement> list = this.Shuffle();
        // Walks the shuffled list and turns cells that were Ground when the list was built into
        // chests until chestCount is reached; fewer are placed if such cells run out.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Type == HLMapElementType.Ground)
            {
                if (placed >= chestCount)
                {
                    break;
                }
                this.mapElementArray[list[i].X, list[i].Y].Type = HLMapElementType.Chest;
                placed++;
            }
        }
        Debug.Log("SpawnChest,nums is " + placed);
    }

    private void SpawnEnemy()
    {
        int count = 0;
        // Visits every area of the grid, 25 with the default 5 by 5, and makes a random number of
        // picks in each.
        int areaCount = this.AreaXCount * this.AreaYCount;
        for (int i = 0; i < areaCount; i++)
        {
            int tries = HLUtil.Random(this.MinPlacePerArea, this.MaxPlacePerArea + 1);
            for (int j = 0; j < tries; j++)
            {
                // Each pick is a fresh random Ground cell of the area, so cells that are already
                // enemies drop out. When the area has no Ground left, the pick comes back with
                // Type None and nothing is written.
                HLMapElement randomElementInArea = this.GetRandomElementInArea(i, HLMapElementType.Ground);
                if (randomElementInArea.Type != HLMapElementType.None)
                {
                    // The pick is a copy, so it is stored back into the array.
                    randomElementInArea.Type = HLMapElementType.Enemy;
                    this.mapElementArray[randomElementInArea.X, randomElementInArea.Y] = randomElementInArea;
                    count++;
                }
            }
        }
        Debug.Log("SpawnEnemy,count is " + count);
    }

    private void DebugGenerateMap()
    {
        this.DebugMode = true;
        this.InitMap();
        // With IsSkipIteration set, each later JudgeIteration call runs and shows a single pass.
        this.IsSkipIteration = true;
        this.curJudgeX = 0;
        this.curJudgeY = 1;
        HLSingleton<HLMapController>.Instance.ShowMap(this.mapElementArray, this.MapWidth, this.MapHeight);
    }

    private void JudgeIteration()
    {
        // Does nothing once CurIteration has reached Iteration.
        if (this.CurIteration < this.Iteration)
        {
            if (!this.IsSkipIteration)
            {
                while (this.CurIteration < this.Iteration)
                {
                    this.DoIteration(this.ExpandRange, this.ExpandCount, this.BornRange, this.BornCount);
                }
            }
            else
            {
                this.DoIteration(this.ExpandRange, this.ExpandCount, this.BornRange, this.BornCount);
                HLSingleton<HLMapController>.Instance.ShowMap(this.mapElementArray, this.MapWidth, this.MapHeight);
            }
        }
    }

    private void DoIteration(int expandRange, int expandCount, int bornRange, int bornCount)
    {
        if (this.CurIteration < this.Iteration)
        {
            // Double buffer: every cell is judged against the unchanged previous grid and written
            // into nextMap, so a cell's new type never influences a neighbour in the same pass.
            // Updating in place would make the result depend on scan order.
            HLMapElement[,] nextMap = new HLMapElement[this.MapWidth, this.MapHeight];
            for (int i = 0; i < this.MapWidth; i++)
            {
                for (int j = 0; j < this.MapHeight; j++)
                {
                    nextMap[i, j] = this.mapElementArray[i, j];
                }
            }
            // The outermost ring is only copied into nextMap and never judged.
            this.curJudgeX = 1;
            while (this.curJudgeX < this.MapWidth - 1)
            {
                this.curJudgeY = 1;
                while (this.curJudgeY < this.MapHeight - 1)
                {
                    HLMapElementType type = this.JudgeBlock(this.curJudgeX, this.curJudgeY, expandRange, expandCount, bornRange, bornCount);
                    // Copying the old cell keeps its index, coordinates and flags; only Type
                    // changes.
                    HLMapElement value = new HLMapElement(this.mapElementArray[this.curJudgeX, this.curJudgeY]);
                    value.Type = type;
                    nextMap[this.curJudgeX, this.curJudgeY] = value;
                    this.curJudgeY++;
                }
                this.curJudgeX++;
            }
            this.mapElementArray = nextMap;
            this.CurIteration++;
        }
    }

    private HLMapElementType JudgeBlock(int x, int y, int expandRange, int expandCount, int bornRange, int bornCount)
    {
        HLMapElement element = this.mapElementArray[x, y];
        // With the defaults this counts walls among the 8 cells within range 1 and the 24 cells
        // within range 2, excluding the cell itself; fewer cells count near the map edge.
        int expandWallCount = this.GetFillCountAroundBlock(x, y, expandRange, HLMapElementType.Wall, false);
        int bornWallCount = this.GetFillCountAroundBlock(x, y, bornRange, HLMapElementType.Wall, false);
        HLMapElementType type = element.Type;
        if (element.Type == HLMapElementType.Wall)
        {
            // With ExpandCount 5, a wall survives only with at least 4 wall neighbours out of 8; a
            // wall with 3 walls around it turns to Ground.
            if (expandWallCount < expandCount - 1)
            {
                type = HLMapElementType.Ground;
            }
        }
        else
        {
            if (element.Type == HLMapElementType.Ground)
            {
                // Ground becomes Wall when crowded (5 or more of 8 neighbours are walls) or when
                // its 5 by 5 area is nearly empty (2 or fewer walls in 24 cells, with BornCount
                // 2). The second rule seeds new walls in wide open stretches. Other types keep
                // their type.
                if (expandWallCount >= expandCount || bornWallCount <= bornCount)
                {
                    type = HLMapElementType.Wall;
                }
            }
        }
        return type;
    }

    public int GetFillCountAroundBlock(int x, int y, int steps, HLMapElementType t = HLMapElementType.Wall, bool isIncludeSelf = false)
    {
        int count = 0;
        // Scans the (2*steps+1) square around (x, y) and skips rows and columns outside the map
        // instead of counting them. With steps 1, the corner cell (0, 0) has only 3 neighbours to
        // count.
        for (int i = x - steps; i < x + steps + 1; i++)
        {
            if (i >= 0 && i < this.MapWidth)
            {
                for (int j = y - steps; j < y + steps + 1; j++)
                {
                    if (j >= 0 && j < this.MapHeight)
                    {
                        // The centre cell is skipped unless isIncludeSelf is set.
                        if (i != x || y != j || isIncludeSelf)
                        {
                            if (this.mapElementArray[i, j].Type == t)
                            {
                                count++;
                            }
                        }
                    }
                }
            }
        }
        return count;
    }

    private void FloodFillTest()
    {
        // Marks the ground region connected to the first Ground cell in scan order without
        // changing types, since None means no replacement.
        this.DoFloodFill(HLMapElementType.Ground, HLMapElementType.None);
        // Every ground cell that the fill did not reach becomes Wall, leaving one connected ground
        // region.
        this.FillSeperateBlock();
        // The first Wall in scan order is (0, 0) because of the solid ring. Every wall connected
        // to it becomes Empty, the area outside the playable region.
        this.DoFloodFill(HLMapElementType.Wall, HLMapElementType.Empty);
        // Walls still inside are not connected to the ring, so they are enclosed by ground and
        // turn into Ground. Afterwards the map holds only Ground and Empty cells.
        for (int i = 2; i < this.MapWidth - 2; i++)
        {
            for (int j = 2; j < this.MapHeight - 2; j++)
            {
                if (this.mapElementArray[i, j].Type == HLMapElementType.Wall)
                {
                    this.mapElementArray[i, j].Type = HLMapElementType.Ground;
                }
            }
        }
        if (this.DebugMode)
        {
            HLSingleton<HLMapController>.Instance.ShowMap(this.mapElementArray, this.MapWidth, this.MapHeight);
        }
    }

    private void DoFloodFill(HLMapElementType targetType, HLMapElementType replaceType)
    {
        int seedX = 0;
        int seedY = 0;
        // foreach over a 2D array visits y fastest within each x, so the seed is the matching cell
        // with the lowest x, then the lowest y. If nothing matches, the seed stays at (0, 0).
        foreach (HLMapElement hlmapElement in this.mapElementArray)
        {
            if (hlmapElement.Type == targetType)
            {
                seedX = hlmapElement.X;
                seedY = hlmapElement.Y;
                break;
            }
        }
        Queue<HLMapElement> queue = new Queue<HLMapElement>();
        // The seed is queued without going through CanFill; it is marked when dequeued, before its
        // neighbours are examined.
        queue.Enqueue(this.mapElementArray[seedX, seedY]);
        while (queue.Count > 0)
        {
            HLMapElement cur = queue.Dequeue();
            if (replaceType != HLMapElementType.None)
            {
                this.mapElementArray[cur.X, cur.Y].Type = replaceType;
            }
            this.mapElementArray[cur.X, cur.Y].FloodFillChecked = true;
            if (this.CanFill(cur.X, cur.Y + 1, ref this.mapElementArray, targetType))
            {
                queue.Enqueue(this.mapElementArray[cur.X, cur.Y + 1]);
            }
            if (this.CanFill(cur.X, cur.Y - 1, ref this.mapElementArray, targetType))
            {
                queue.Enqueue(this.mapElementArray[cur.X, cur.Y - 1]);
            }
            // Besides queuing the vertical neighbours, the loop walks left and then right along
            // the row while CanFill succeeds, queuing each cell of the run and its vertical
            // neighbours. CanFill marks cells as it accepts them, so each cell enters the queue at
            // most once, and the region grows through 4-connected neighbours only.
            int i = cur.X - 1;
            int y = cur.Y;
            while (this.CanFill(i, y, ref this.mapElementArray, targetType))
            {
                queue.Enqueue(this.mapElementArray[i, y]);
                if (this.CanFill(i, y + 1, ref this.mapElementArray, targetType))
                {
                    queue.Enqueue(this.mapElementArray[i, y + 1]);
                }
                if (this.CanFill(i, y - 1, ref this.mapElementArray, targetType))
                {
                    queue.Enqueue(this.mapElementArray[i, y - 1]);
                }
                i--;
            }
            i = cur.X + 1;
            while (this.CanFill(i, y, ref this.mapElementArray, targetType))
            {
                queue.Enqueue(this.mapElementArray[i, y]);
                if (this.CanFill(i, y + 1, ref this.mapElementArray, targetType))
                {
                    queue.Enqueue(this.mapElementArray[i, y + 1]);
                }
                if (this.CanFill(i, y - 1, ref this.mapElementArray, targetType))
                {
                    queue.Enqueue(this.mapElementArray[i, y - 1]);
                }
                i++;
            }
        }
    }

    private bool CanFill(int x, int y, ref HLMapElement[,] chkArray, HLMapElementType targetType)
    {
        bool result;
        if (x < 0 || x > this.MapWidth - 1 || y < 0 || y > this.MapHeight - 1)
        {
            result = false;
        }
        else
        {
            // Accepting a cell marks it at once, so the caller must queue it; a later CanFill on
            // the same cell returns false. The array is passed by ref so DoReplaceTinyArea can run
            // it on its own copy.
            if (chkArray[x, y].FloodFillChecked || chkArray[x, y].Type != targetType)
            {
                result = false;
            }
            else
            {
                chkArray[x, y].FloodFillChecked = true;
                result = true;
            }
        }
        return result;
    }

    private void FillSeperateBlock()
    {
        // Changes are gathered during the scan and written afterwards. The gathered cells are the
        // non-Wall (here Ground) cells that the preceding fill left unchecked.
        List<HLMapElement> list = new List<HLMapElement>();
        foreach (HLMapElement hlmapElement in this.mapElementArray)
        {
            if (hlmapElement.Type != HLMapElementType.Wall)
            {
                if (!hlmapElement.FloodFillChecked)
                {
                    HLMapElement item = new HLMapElement(hlmapElement);
                    item.Type = HLMapElementType.Wall;
                    list.Add(item);
                }
            }
        }
        foreach (HLMapElement wall in list)
        {
            this.mapElementArray[wall.X, wall.Y] = wall;
        }
    }

    private void ReplaceTinyArea()
    {
        // Turns wall clusters whose size lies between waterMinSize and WaterMaxSize into water, up
        // to waterCount clusters.
        this.DoReplaceTinyArea(this.waterMinSize, this.WaterMaxSize, HLMapElementType.Wall, HLMapElementType.Water);
    }

    private void DoReplaceTinyArea(int tinyAreaSizeMin, int tinyAreaSizeMax, HLMapElementType targetAreaType, HLMapElementType replaceAreaType)
    {
        int seedX = 0;
        int seedY = 0;
        int replacedCount = 0;
        // Works on a copy with every FloodFillChecked flag cleared, because earlier fills leave
        // flags set; the copy replaces mapElementArray at the end.
        HLMapElement[,] mapCopy = new HLMapElement[this.MapWidth, this.MapHeight];
        foreach (HLMapElement hlmapElement in this.mapElementArray)
        {
            HLMapElement value = new HLMapElement(hlmapElement);
            value.FloodFillChecked = false;
            mapCopy[hlmapElement.X, hlmapElement.Y] = value;
        }
        // The array enumerator reads each element as it is at that moment, so a cell already swept
        // into an earlier region fails the FloodFillChecked test and starts no new region.
        foreach (HLMapElement seed in mapCopy)
        {
            if (!seed.FloodFillChecked)
            {
                if (seed.Type == targetAreaType)
                {
                    seedX = seed.X;
                    seedY = seed.Y;
                    List<HLMapElement> region = new List<HLMapElement>();
                    Queue<HLMapElement> queue = new Queue<HLMapElement>();
                    queue.Enqueue(mapCopy[seedX, seedY]);
                    while (queue.Count > 0)
                    {
                        HLMapElement cur = queue.Dequeue();
                        region.Add(cur);
                        mapCopy[cur.X, cur.Y].FloodFillChecked = true;
                        if (this.CanFill(cur.X, cur.Y + 1, ref mapCopy, targetAreaType))
                        {
                            // The queued items are taken from mapElementArray while the checks use
                            // mapCopy; only X and Y are used afterwards, so the source does not
                            // affect the result.
                            queue.Enqueue(this.mapElementArray[cur.X, cur.Y + 1]);
                        }
                        if (this.CanFill(cur.X, cur.Y - 1, ref mapCopy, targetAreaType))
                        {
                            queue.Enqueue(this.mapElementArray[cur.X, cur.Y - 1]);
                        }
                        int i = cur.X - 1;
                        int y = cur.Y;
                        while (this.CanFill(i, y, ref mapCopy, targetAreaType))
                        {
                            queue.Enqueue(this.mapElementArray[i, y]);
                            if (this.CanFill(i, y + 1, ref mapCopy, targetAreaType))
                            {
                                queue.Enqueue(this.mapElementArray[i, y + 1]);
                            }
                            if (this.CanFill(i, y - 1, ref mapCopy, targetAreaType))
                            {
                                queue.Enqueue(this.mapElementArray[i, y - 1]);
                            }
                            i--;
                        }
                        i = cur.X + 1;
                        while (this.CanFill(i, y, ref mapCopy, targetAreaType))
                        {
                            queue.Enqueue(this.mapElementArray[i, y]);
                            if (this.CanFill(i, y + 1, ref mapCopy, targetAreaType))
                            {
                                queue.Enqueue(this.mapElementArray[i, y + 1]);
                            }
                            if (this.CanFill(i, y - 1, ref mapCopy, targetAreaType))
                            {
                                queue.Enqueue(this.mapElementArray[i, y - 1]);
                            }
                            i++;
                        }
                    }
                    // Regions outside the size bounds stay as they are. With bounds 1 to 14, a
                    // 6-cell wall cluster becomes water and a 20-cell one does not.
                    if (region.Count <= tinyAreaSizeMax && region.Count >= tinyAreaSizeMin)
                    {
                        replacedCount++;
                        foreach (HLMapElement cell in region)
                        {
                            mapCopy[cell.X, cell.Y].Type = replaceAreaType;
                        }
                        // For water, scanning stops once waterCount regions have been converted;
                        // other replace types convert every region within the bounds.
                        if (replaceAreaType == HLMapElementType.Water && replacedCount >= this.waterCount)
                        {
                            break;
                        }
                    }
                }
            }
        }
        this.mapElementArray = mapCopy;
        if (this.DebugMode)
        {
            HLSingleton<HLMapController>.Instance.ShowMap(this.mapElementArray, this.MapWidth, this.MapHeight);
        }
    }

    private bool IsMapValid()
    {
        // Counts cells that are neither Wall nor Empty, which after FloodFillTest means the kept
        // ground region. On a 30 by 30 map with FillProbability 40, more than 360 of the 900 cells
        // must be open.
        int openCount = 0;
        foreach (HLMapElement hlmapElement in this.mapElementArray)
        {
            if (hlmapElement.Type != HLMapElementType.Wall && hlmapElement.Type != HLMapElementType.Empty)
            {
                openCount++;
            }
        }
        float openPercent = (float)openCount / (float)(this.MapWidth * this.MapHeight) * 100f;
        return openPercent > (float)this.FillProbability;
    }

    private HLMapRange GetMapRangeByArea(int areaID)
    {
        // Integer division drops leftovers: a 32-wide map with 5 area columns gives areas 6 wide,
        // and columns 30 and 31 fall in no area.
        int areaWidth = this.MapWidth / this.AreaXCount;
        int areaHeight = this.MapHeight / this.AreaYCount;
        // Out-of-range IDs are clamped to the first or the last area.
        if (areaID > this.AreaXCount * this.AreaYCount - 1)
        {
            areaID = this.AreaXCount * this.AreaYCount - 1;
        }
        else
        {
            if (areaID < 0)
            {
                areaID = 0;
            }
        }
        HLMapRange result = new HLMapRange();
        // Trace for area 7 on a 5 by 5 grid over a 30 by 30 map: column 7 % 5 = 2 gives MinX 12
        // and MaxX 17, and row 7 / 5 = 1 gives MinY 6 and MaxY 11.
        result.MinX = areaID % this.AreaXCount * areaWidth;
        result.MaxX = result.MinX + areaWidth - 1;
        // Areas are numbered row by row, AreaXCount to a row.
        result.MinY = areaID / this.AreaXCount * areaHeight;
        result.MaxY = result.MinY + areaHeight - 1;
        return result;
    }

    private HLMapElement GetRandomElementInArea(int areaID, HLMapElementType type)
    {
        HLMapRange mapRangeByArea = this.GetMapRangeByArea(areaID);
        List<HLMapElement> list = new List<HLMapElement>();
        for (int i = mapRangeByArea.MinX; i < mapRangeByArea.MaxX; i++)
        {
            for (int j = mapRangeByArea.MinY; j < mapRangeByArea.MaxY; j++)
            {
                if (this.mapElementArray[i, j].Type == type)
                {
                    list.Add(this.mapElementArray[i, j]);
                }
            }
        }
        // When nothing matches, the result is a default element with Type None at (0, 0), and
        // callers test Type before using it.
        if (list.Count < 1)
        {
            HLMapElement result = default(HLMapElement);
            result.Type = HLMapElementType.None;
            Debug.LogWarning("GetRandomElementInArea() can't find any specific type of: " + type + " in area: " + areaID);
            return result;
        }
        int index = HLUtil.Random(0, list.Count - 1);
        // Returns a copy, which changes nothing in the grid until it is written back.
        return new HLMapElement(list[index]);
    }

    private HLMapElement GetRandomElementInMapBorder(int borderWidth, HLMapElementType type)
    {
        List<int> list = new List<int>();
        // An ID qualifies when its column or row lies within borderWidth of the area grid's edge.
        // With 5 columns and borderWidth 1, ID 6 (column 1, row 1) does not qualify and ID 9
        // (column 4) does.
        for (int i = 0; i < this.AreaXCount * this.AreaYCount - 1; i++)
        {
            if (i % this.AreaXCount < borderWidth || i % this.AreaXCount > this.AreaXCount - 1 - borderWidth || i / this.AreaXCount < borderWidth || i / this.AreaXCount > this.AreaYCount - 1 - borderWidth)
            {
                list.Add(i);
            }
        }
        HLMapElement element;
        int triesLeft = 50;
        // Tries random qualifying areas up to 50 times until one holds a cell of the requested
        // type; if every try fails, the returned element has Type None.
        do
        {
            int areaID = list[HLUtil.Random(0, list.Count)];
            element = this.GetRandomElementInArea(areaID, type);
            triesLeft--;
        } while (triesLeft > 0 && element.Type == HLMapElementType.None);
        if (triesLeft == 0)
        {
            Debug.LogWarning("Warning: max random retry exceed.");
        }
        return element;
    }

    private HLMapElement GetRandomElementInMapCenter(HLMapElementType type)
    {
        // With a 5 by 5 grid this gives areaX = areaY = 3 and area ID 3 * 5 + 3 = 18.
        int areaX = this.AreaXCount / 2 + 1;
        int areaY = this.AreaYCount / 2 + 1;
        int areaID = areaY * this.AreaXCount + areaX;
        return this.GetRandomElementInArea(areaID, type);
    }

    private bool IsElementTooClose(HLMapElement elementA, HLMapElement elementB, float miniumRange)
    {
        // Euclidean distance: (0, 0) and (3, 4) are 5 apart, which counts as too close for a
        // minimum of 5 because the test is inclusive.
        float distance = Mathf.Sqrt(Mathf.Pow((float)(elementA.X - elementB.X), 2f) + Mathf.Pow((float)(elementA.Y - elementB.Y), 2f));
        return distance <= miniumRange;
    }

    private void SpawnStartAndFinishPoint()
    {
        // Building this list also retypes those cells to InnerBorder and fills mapInnerBorders,
        // which GenerateMapBorderElements later reads.
        List<HLMapElement> mapInnerBorderElements = this.GetMapInnerBorderElements();
        // The list follows x-major scan order, so the start comes from its first third, the cells
        // with the lowest x. The entry is a copy that still reads Empty until retyped here.
        this.ElementStart = mapInnerBorderElements[UnityEngine.Random.Range(0, mapInnerBorderElements.Count / 3)];
        this.ElementStart.Type = HLMapElementType.StartPoint;
        this.mapElementArray[this.ElementStart.X, this.ElementStart.Y] = this.ElementStart;
        // The player start is the first Ground cell found left, up, right or down of the start
        // point.
        this.elementGameStart = this.GetSurroundGroundBlock(this.ElementStart.X, this.ElementStart.Y);
        this.elementGameStart.Type = HLMapElementType.GameStartPoint;
        this.mapElementArray[this.elementGameStart.X, this.elementGameStart.Y] = this.elementGameStart;
        // This random pick from the second half is only a fallback. The loop below prefers the
        // first cell of that half that lies on a straight stretch of inner border, with
        // InnerBorder cells on both sides horizontally or vertically.
        HLMapElement finish = mapInnerBorderElements[UnityEngine.Random.Range(mapInnerBorderElements.Count / 2, mapInnerBorderElements.Count)];
        for (int i = mapInnerBorderElements.Count / 2; i < mapInnerBorderElements.Count; i++)
        {
            // Inner border cells lie between 1 and size-2, so these neighbour reads stay in
            // bounds.
            HLMapElement left = this.mapElementArray[mapInnerBorderElements[i].X - 1, mapInnerBorderElements[i].Y];
            HLMapElement up = this.mapElementArray[mapInnerBorderElements[i].X, mapInnerBorderElements[i].Y + 1];
            HLMapElement right = this.mapElementArray[mapInnerBorderElements[i].X + 1, mapInnerBorderElements[i].Y];
            HLMapElement down = this.mapElementArray[mapInnerBorderElements[i].X, mapInnerBorderElements[i].Y - 1];
            if (left.Type == HLMapElementType.InnerBorder && right.Type == HLMapElementType.InnerBorder)
            {
                finish = mapInnerBorderElements[i];
                break;
            }
            if (up.Type == HLMapElementType.InnerBorder && down.Type == HLMapElementType.InnerBorder)
            {
                finish = mapInnerBorderElements[i];
                break;
            }
        }
        this.ElementFinish = finish;
        this.ElementFinish.Type = HLMapElementType.FinishPoint;
        this.mapElementArray[this.ElementFinish.X, this.ElementFinish.Y] = this.ElementFinish;
    }

    private HLMapElement GetSurroundGroundBlock(int x, int y)
    {
        // Returned when no neighbour is Ground: a default element with Type None at (0, 0).
        // Neighbours are tried left, up, right, down, and an out-of-map neighbour comes back as
        // None.
        HLMapElement none = new HLMapElement();
        HLMapElement left = this.GetMapElementByCoordinates(x - 1, y);
        HLMapElement result;
        if (left.Type == HLMapElementType.Ground)
        {
            result = left;
        }
        else
        {
            HLMapElement up = this.GetMapElementByCoordinates(x, y + 1);
            if (up.Type == HLMapElementType.Ground)
            {
                result = up;
            }
            else
            {
                HLMapElement right = this.GetMapElementByCoordinates(x + 1, y);
                if (right.Type == HLMapElementType.Ground)
                {
                    result = right;
                }
                else
                {
                    HLMapElement down = this.GetMapElementByCoordinates(x, y - 1);
                    if (down.Type == HLMapElementType.Ground)
                    {
                        result = down;
                    }
                    else
                    {
                        result = none;
                    }
                }
            }
        }
        return result;
    }

    private List<HLMapElement> GetMapInnerBorderElements()
    {
        List<HLMapElement> list = new List<HLMapElement>();
        for (int i = 1; i < this.MapWidth - 1; i++)
        {
            for (int j = 1; j < this.MapHeight - 1; j++)
            {
                HLMapElement left = this.mapElementArray[i - 1, j];
                HLMapElement up = this.mapElementArray[i, j + 1];
                HLMapElement right = this.mapElementArray[i + 1, j];
                HLMapElement down = this.mapElementArray[i, j - 1];
                // An Empty cell qualifies when any of its four neighbours is Ground or Wall, so
                // the result is the one-cell band of outside cells that hugs the playable area.
                if (left.Type == HLMapElementType.Ground || up.Type == HLMapElementType.Ground || right.Type == HLMapElementType.Ground || down.Type == HLMapElementType.Ground || left.Type == HLMapElementType.Wall || up.Type == HLMapElementType.Wall || right.Type == HLMapElementType.Wall || down.Type == HLMapElementType.Wall)
                {
                    if (this.mapElementArray[i, j].Type == HLMapElementType.Empty)
                    {
                        // The returned list gets the copy taken before retyping, so its entries
                        // still read Empty, while mapInnerBorders gets the InnerBorder version.
                        list.Add(this.mapElementArray[i, j]);
                        this.mapElementArray[i, j].Type = HLMapElementType.InnerBorder;
                        this.mapInnerBorders.Add(this.mapElementArray[i, j]);
                    }
                }
            }
        }
        return list;
    }

    private void GenerateMapBorderElements()
    {
        // Builds the next band outward: Empty neighbours of each inner border cell become Border,
        // and Ground neighbours get isInnerGround. A cell next to two inner border cells is added
        // only once, because it is no longer Empty when the second one looks at it.
        int i = 0;
        while (i < this.mapInnerBorders.Count)
        {
            HLMapElement innerBorder = this.mapInnerBorders[i];
            // Inner border cells lie between 1 and size-2, so direct indexing of their neighbours
            // stays in range.
            HLMapElement left = this.mapElementArray[innerBorder.X - 1, innerBorder.Y];
            if (left.Type == HLMapElementType.Empty)
            {
                this.mapElementArray[left.X, left.Y].Type = HLMapElementType.Border;
                this.mapBorders.Add(this.mapElementArray[left.X, left.Y]);
            }
            else
            {
                if (left.Type == HLMapElementType.Ground)
                {
                    this.mapElementArray[left.X, left.Y].isInnerGround = true;
                }
            }
            HLMapElement up = this.mapElementArray[innerBorder.X, innerBorder.Y + 1];
            if (up.Type == HLMapElementType.Empty)
            {
                this.mapElementArray[up.X, up.Y].Type = HLMapElementType.Border;
                this.mapBorders.Add(this.mapElementArray[up.X, up.Y]);
            }
            else
            {
                if (up.Type == HLMapElementType.Ground)
                {
                    this.mapElementArray[up.X, up.Y].isInnerGround = true;
                }
            }
            HLMapElement right = this.mapElementArray[innerBorder.X + 1, innerBorder.Y];
            if (right.Type == HLMapElementType.Empty)
            {
                this.mapElementArray[right.X, right.Y].Type = HLMapElementType.Border;
                this.mapBorders.Add(this.mapElementArray[right.X, right.Y]);
            }
            else
            {
                if (right.Type == HLMapElementType.Ground)
                {
                    this.mapElementArray[right.X, right.Y].isInnerGround = true;
                }
            }
            HLMapElement down = this.mapElementArray[innerBorder.X, innerBorder.Y - 1];
            if (down.Type == HLMapElementType.Empty)
            {
                this.mapElementArray[down.X, down.Y].Type = HLMapElementType.Border;
                this.mapBorders.Add(this.mapElementArray[down.X, down.Y]);
            }
            else
            {
                if (down.Type == HLMapElementType.Ground)
                {
                    this.mapElementArray[down.X, down.Y].isInnerGround = true;
                }
            }
            i++;
        }
    }

    private void GenerateBorderDecorator()
    {
        foreach (HLMapElement border in this.mapBorders)
        {
            // Border cells can sit on the map edge, so neighbours are read through
            // GetMapElementByCoordinates, which reports out-of-map cells as None. Only Empty cells
            // become BorderDecorator, which also keeps a cell from being changed twice.
            HLMapElement left = this.GetMapElementByCoordinates(border.X - 1, border.Y);
            if (left.Type == HLMapElementType.Empty && left.Type != HLMapElementType.BorderDecorator)
            {
                this.mapElementArray[border.X - 1, border.Y].Type = HLMapElementType.BorderDecorator;
            }
            HLMapElement up = this.GetMapElementByCoordinates(border.X, border.Y + 1);
            if (up.Type == HLMapElementType.Empty && up.Type != HLMapElementType.BorderDecorator)
            {
                this.mapElementArray[border.X, border.Y + 1].Type = HLMapElementType.BorderDecorator;
            }
            HLMapElement right = this.GetMapElementByCoordinates(border.X + 1, border.Y);
            if (right.Type == HLMapElementType.Empty && right.Type != HLMapElementType.BorderDecorator)
            {
                this.mapElementArray[border.X + 1, border.Y].Type = HLMapElementType.BorderDecorator;
            }
            HLMapElement down = this.GetMapElementByCoordinates(border.X, border.Y - 1);
            if (down.Type == HLMapElementType.Empty && down.Type != HLMapElementType.BorderDecorator)
            {
                this.mapElementArray[border.X, border.Y - 1].Type = HLMapElementType.BorderDecorator;
            }
        }
    }

    private void SpawnSpawnPoint()
    {
        // With a 5 by 5 grid the four IDs are 2, 23, 10 and 14: the middle of the first row,
        // column 3 of the last row, and the first and last areas of the middle row.
        int[] areaIDs = new int[]
        {
            this.AreaXCount / 2,
            this.AreaXCount * this.AreaYCount - this.AreaXCount / 2,
            this.AreaXCount * (this.AreaYCount / 2),
            this.AreaXCount * (this.AreaYCount / 2) + this.AreaXCount - 1
        };
        for (int i = 0; i < 4; i++)
        {
            HLMapElement randomElementInArea = this.GetRandomElementInArea(areaIDs[i], HLMapElementType.Ground);
            // Areas with no Ground get no spawn point.
            if (randomElementInArea.Type != HLMapElementType.None)
            {
                Debug.Log("SpawnPoint at area:" + areaIDs[i] + " " + randomElementInArea.X + "," + randomElementInArea.Y);
                randomElementInArea.Type = HLMapElementType.SpawnPoint;
                this.mapElementArray[randomElementInArea.X, randomElementInArea.Y] = randomElementInArea;
            }
        }
    }

    private HLMapElement TransformBlockAround(HLMapElement centerElement, HLMapElementType toType, int width, int height)
    {
        HLMapElementType type = centerElement.Type;
        // Half-extents use integer division. Centre X = 10 with width 4 gives columns 8 to 11,
        // because the fill loop stops before maxX.
        int minX = centerElement.X - width / 2;
        int maxX = centerElement.X + width / 2;
        int minY = centerElement.Y - height / 2;
        int maxY = centerElement.Y + height / 2;
        // A rectangle that crosses the two-cell margin is shifted inward, and the centre moves to
        // its middle. Example: X = 1 with width 4 gives minX 2, maxX 6 and a new centre X of 4.
        if (minX < 2)
        {
            minX = 2;
            maxX = minX + width;
        }
        if (maxX > this.MapWidth - 2)
        {
            maxX = this.MapWidth - 2;
            minX = maxX - width;
        }
        centerElement.X = (minX + maxX) / 2;
        if (minY < 2)
        {
            minY = 2;
            maxY = minY + height;
        }
        if (maxY > this.MapHeight - 2)
        {
            maxY = this.MapHeight - 2;
            minY = maxY - height;
        }
        centerElement.Y = (minY + maxY) / 2;
        // Every cell in the rectangle becomes toType except the possibly moved centre, which gets
        // the centre's original type. The returned copy carries the new coordinates.
        for (int i = minX; i < maxX; i++)
        {
            for (int j = minY; j < maxY; j++)
            {
                HLMapElement value = this.mapElementArray[i, j];
                if (i == centerElement.X && j == centerElement.Y)
                {
                    value.Type = type;
                }
                else
                {
                    value.Type = toType;
                }
                this.mapElementArray[i, j] = value;
            }
        }
        return centerElement;
    }

    private HLMapElementType GetRandomType(List<HLMapElementType> randomTypeList, List<int> weightList, int overallWeight)
    {
        // Weighted pick: each positive weight is subtracted from the roll until the roll drops
        // below zero. Weights 3, 5, 2 with a roll of 6 give 3, then -2, so the second type wins.
        // Entries with zero or negative weight are never picked, and None comes back if the roll
        // outlasts every weight.
        int roll = HLUtil.Random(0, overallWeight);
        for (int i = 0; i < randomTypeList.Count; i++)
        {
            if (weightList[i] > 0)
            {
                roll -= weightList[i];
                if (roll < 0)
                {
                    return randomTypeList[i];
                }
            }
        }
        return HLMapElementType.None;
    }

    private void DoSpawnHotSpot(int areaID, HLMapElementType type)
    {
        // Sets one random Ground cell of the area to the given type; nothing happens if the area
        // has no Ground.
        HLMapElement randomElementInArea = this.GetRandomElementInArea(areaID, HLMapElementType.Ground);
        if (randomElementInArea.Type != HLMapElementType.None)
        {
            randomElementInArea.Type = type;
            this.mapElementArray[randomElementInArea.X, randomElementInArea.Y] = randomElementInArea;
        }
    }

    public HLMapElement GetMapElementByCoordinates(int X, int Y)
    {
        HLMapElement result;
        // Out-of-map coordinates return a default element (Type None, X and Y 0) instead of
        // throwing, so neighbour scans can run at the map edge.
        if (X < 0 || X >= this.MapWidth || Y < 0 || Y >= this.MapHeight)
        {
            result = default(HLMapElement);
        }
        else
        {
            result = this.mapElementArray[X, Y];
        }
        return result;
    }
}
