/*
 * Builds the dungeon's 3D block map from the grid that HLMapGenerator produces and answers queries
 * about it. Awake swaps the inspector prefab and weight lists for the current dungeon's data, and
 * Start fetches the map layer. ShowMap then spawns one block per grid element by weighted random
 * pick, stores it in blockArray at its X and Y, and writes those values and its type into its
 * HLBlock. ShowBorder walks blockArray to swap edge cells for border prefabs, and the lookup
 * methods turn world positions into cells by dividing by WorldScaleRate. Update applies view
 * switches requested through SwitchView, moving the main camera to a top-down view of the whole
 * map and back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HLMapController : HLSingleton<HLMapController>
{    
    /// <summary>
    /// Parent of every spawned block. It is set in Start, so ShowMap and ShowBorder need Start to
    /// have run first.
    /// </summary>
    private GameObject MapLayer;
    
    /// <summary>
    /// Fallback instance used when a weighted pick finds no prefab or a null entry, and when a
    /// border cell has no matching border list.
    /// </summary>
    public GameObject NULLPrefab;
    
    [Space(20), Header("Root Block")]
    
    public List<GameObject> GroundPrefabList;
    /// <summary>
    /// Each weight list runs parallel to the prefab list above it: entry i weights prefab i, and
    /// entries of zero or less are never picked.
    /// </summary>
    public List<int> GroundPrefabWeightList;
    
    public List<GameObject> WallPrefabList;
    public List<int> WallPrefabWeightList;

    public List<GameObject> WallBorderPrefabList;
    public List<int> WallBorderPrefabWeightList;
    

    public List<GameObject> WaterBorderPrefabList;
    public List<int> WaterBorderPrefabWeightList;
    
    public List<GameObject> DecoPrefabList;
    public List<int> DecoPrefabWeightList;
    
    public List<int> EnemyPrefabList;
    public List<int> EnemyPrefabWeightList;

    public List<GameObject> WaterPrefabList;
    public List<int> WaterPrefabWeightList;
    
    public List<GameObject> BorderDecoratorPrefabList;
    public List<int> BorderDecoratorWeightList;

    public List<GameObject> ObstaclePrefabList;
    public List<int> ObstacleWeightList;

    [Space(20), Header("Foreground Root Block")]
    public GameObject StartPrefab;
    public GameObject FinishPrefab;
    public GameObject ChestPrefab; 
    public GameObject EmptyPrefab;
    public GameObject SpawnPointPrefab;

    /// <summary>
    /// World size of one grid cell. Cell (X, Y) is placed at X * WorldScaleRate on x and Y *
    /// WorldScaleRate on z, and the position lookups divide by this value.
    /// </summary>
    public float WorldScaleRate;

	public List<Transform> innerGrounds = new List<Transform>();
	public List<Transform> allGrounds = new List<Transform>();

	/// <summary>
	/// Receives the "Chest" child of each spawned chest's "Model" object in ShowMap.
	/// </summary>
	public List<GameObject> chestList;
    
    private int MapWidth;
    private int MapHeight;

    /// <summary>
    /// IsWorldViewForUIThread is the requested view, flipped by SwitchView. IsWorldView is the view
    /// currently applied, and DoSwitchView brings the two into line on the next Update.
    /// </summary>
    private bool IsWorldView;
    private bool IsWorldViewForUIThread;
    /// <summary>
    /// Camera pose saved on entering world view and restored on leaving it.
    /// </summary>
    private Vector3 camInitialPos;
    private Vector3 camInitialEulerAngle;
    
    /// <summary>
    /// Spawned blocks indexed [X, Y], using the same coordinates as the generator's grid. It is
    /// null before the first ShowMap and after CleanMap.
    /// </summary>
    private GameObject[,] blockArray; 

    /// <summary>
    /// Set by ShowMap. WithoutStartBlock measures from StartBlock, and SetFinishBlockOrientation
    /// turns FinishBlock.
    /// </summary>
    public GameObject StartBlock;
    public GameObject FinishBlock;
    public GameObject GameStartBlock;
    
    private void Awake()
    {
        // A zero scale would stack every block at the origin and make the position lookups divide
        // by zero.
        if (Mathf.Approximately(WorldScaleRate, 0))
        {
            WorldScaleRate = 1;
        }
        camInitialPos = Camera.main.transform.position;

        // Each non-empty list or set prefab in the current dungeon's data replaces the inspector
        // value, and empty lists keep it. Prefab and weight lists are swapped separately, so a
        // pair can end up mixing dungeon and inspector values. Deco and water border lists are
        // never replaced here.
        DungeonMapElementData.MapElementData mapElementData = CutSceneManager.Instance.GetCurDungeonMapElementData;
        if (mapElementData.GroundPrefabList.Count != 0) { GroundPrefabList = mapElementData.GroundPrefabList; }
        if (mapElementData.GroundPrefabWeightList.Count != 0) { GroundPrefabWeightList = mapElementData.GroundPrefabWeightList; }

        if (mapElementData.WallPrefabList.Count != 0) { WallPrefabList = mapElementData.WallPrefabList; }
        if (mapElementData.WallPrefabWeightList.Count != 0) { WallPrefabWeightList = mapElementData.WallPrefabWeightList; }
      
        if (mapElementData.WallBorderPrefabList.Count != 0) { WallBorderPrefabList = mapElementData.WallBorderPrefabList; }
        if (mapElementData.WallBorderPrefabWeightList.Count != 0) { WallBorderPrefabWeightList = mapElementData.WallBorderPrefabWeightList; }

        // Enemy lists come from the dungeon data rather than the element data, with the weights
        // taken from StartEnemyWeigh.
        Dungeon.DungeonData dungeonData = CutSceneManager.Instance.GetCurDungeonData;
        if (dungeonData.EnemyPrefabList.Count != 0) { EnemyPrefabList = dungeonData.EnemyPrefabList; }
        if (dungeonData.StartEnemyWeigh.Count != 0) { EnemyPrefabWeightList = dungeonData.StartEnemyWeigh; }

        if (mapElementData.WaterPrefabList.Count != 0) { WaterPrefabList = mapElementData.WaterPrefabList; }
        if (mapElementData.WaterPrefabWeightList.Count != 0) { WaterPrefabWeightList = mapElementData.WaterPrefabWeightList; }

        if (mapElementData.ObstaclePrefabList.Count != 0) { ObstaclePrefabList = mapElementData.ObstaclePrefabList; }
        if (mapElementData.ObstacleWeightList.Count != 0) { ObstacleWeightList = mapElementData.ObstacleWeightList; }

        if (mapElementData.StartPrefab) { StartPrefab = mapElementData.StartPrefab; }
        if (mapElementData.FinishPrefab) { FinishPrefab = mapElementData.FinishPrefab; }

        if (mapElementData.BorderDecoratorPrefabList.Count != 0) { BorderDecoratorPrefabList = mapElementData.BorderDecoratorPrefabList; }
        if (mapElementData.BorderDecoratorWeightList.Count != 0) { BorderDecoratorWeightList = mapElementData.BorderDecoratorWeightList; }
    }
	
    // Use this for initialization
    void Start()
    {
        MapLayer = HLSceneController.Instance.GetLayer(HLSceneController.LayerType.Map);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Polled every frame so that a view switch requested through SwitchView takes effect on
        // the next frame.
        DoSwitchView();
    }

    /// <summary>
    /// Outside world view, and once a map exists, collects the blocks whose "Model" renderer and
    /// "Unrevealed" renderer are both visible to a camera this frame.
    /// </summary>
    private void VisionCheck()
    {
        if (IsWorldView) return;

        if (blockArray == null) return;

        List<GameObject> visionBlock = new List<GameObject>();

        for (int x = 0; x < blockArray.GetLength(0); x++)
        {
            for (int y = 0; y < blockArray.GetLength(1); y++)
            {
                var tempBlock = blockArray[x, y];
                // Every block needs a "Model" child with a Renderer here. The "Unrevealed" child
                // below is optional.
                bool isInVision = blockArray[x, y].transform.FindChild("Model").GetComponent<Renderer>().isVisible;
                if (!isInVision) continue;

                var unrevealed = tempBlock.transform.FindChild("Unrevealed");

                if(unrevealed != null && unrevealed.GetComponent<Renderer>() != null && unrevealed.GetComponent<Renderer>().isVisible)
                {
                    visionBlock.Add(tempBlock);
                }
            }
        }
    }

    public void GenerateMap()
    {
        HLSingleton<HLMapGenerator>.Instance.GenerateMap();
    }

    public void ShowMap(HLMapGenerator.HLMapElement[,] mapData, int mapWidth, int mapHeight)
    {        
        // Clearing first drops the previous map's blocks and ground lists, so blockArray and the
        // lists then describe only the new map.
        CleanMap();

        MapWidth = mapWidth;
        MapHeight = mapHeight;
        blockArray = new GameObject[mapWidth, mapHeight];

        // Totals are computed once per map for these lists. The other types sum their weights
        // again for each cell.
        int totalGroundWeight = GetOverallWeight(GroundPrefabWeightList);
        
        int totalWallWeight = GetOverallWeight(WallPrefabWeightList);
        
        int totalEnemyWeight = GetOverallWeight(EnemyPrefabWeightList);

        int totalWaterWeight = GetOverallWeight(WaterPrefabWeightList);
        
        for (int blockX = 0; blockX < MapWidth; blockX++)
        {
            for (int blockY = 0; blockY < MapHeight; blockY++)
            {
                HLMapGenerator.HLMapElement mapElement = mapData[blockX, blockY];

                GameObject block = null;

                if (mapElement.Type == HLMapGenerator.HLMapElementType.Ground)
                {
                    block = GetPrefabByWeight(GroundPrefabList, GroundPrefabWeightList, totalGroundWeight);
					// These lists hold the transforms of the spawned blocks. CleanMap clears them
					// with the blocks it removes, so they hold this map's blocks only.
					if (mapElement.isInnerGround)
						innerGrounds.Add(block.transform);
					allGrounds.Add(block.transform);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Wall)
                {
                    block = GetPrefabByWeight(WallPrefabList, WallPrefabWeightList, totalWallWeight);
                    Vector3 eulerAngle = Vector3.zero;
                    // Walls get an absolute yaw that is a multiple of 90 degrees, replacing any
                    // yaw the prefab had. The border-like types below add to the prefab's yaw
                    // instead.
                    eulerAngle.y = 90 * HLUtil.Random(0, 4);
                    block.transform.eulerAngles = eulerAngle;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Water)
                {
                    block = GetPrefabByWeight(WaterPrefabList, WaterPrefabWeightList, totalWaterWeight);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.StartPoint)
                {
                    block = Instantiate(StartPrefab);
                    StartBlock = block;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.GameStartPoint)
                {
                    // GameStartPoint and Enemy cells are drawn with ground prefabs. Unlike Ground
                    // cells, they are not added to allGrounds or innerGrounds.
                    block = GetPrefabByWeight(GroundPrefabList, GroundPrefabWeightList, totalGroundWeight);
                    GameStartBlock = block;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Deco)
                {
                    int totalDecoWeight = GetOverallWeight(DecoPrefabWeightList);
                    block = GetPrefabByWeight(DecoPrefabList, DecoPrefabWeightList, totalDecoWeight);

                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.FinishPoint)
                {
                    block = Instantiate(FinishPrefab);
                    FinishBlock = block;
                }                
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Chest)
                {
                    block = Instantiate(ChestPrefab);
                    // The chest prefab must contain a "Model" child holding a "Chest" child.
                    GameObject chestModel = block.transform.Find("Model").gameObject;
                    GameObject chest = chestModel.transform.Find("Chest").gameObject;
                    chestList.Add(chest);
                }               
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Enemy)
                {
                    block = GetPrefabByWeight(GroundPrefabList, GroundPrefabWeightList, totalGroundWeight);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.None)
                {
                    // None cells are logged as errors and still filled with ground, so blockArray
                    // has no hole.
                    Debug.LogError("BlockType: None!");
                    block = GetPrefabByWeight(GroundPrefabList, GroundPrefabWeightList, totalGroundWeight);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Empty)
                {
                    block = Instantiate(EmptyPrefab);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.SpawnPoint)
                {
                    block = Instantiate(SpawnPointPrefab);
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Border)
                {
                    block = GetPrefabByWeight(WallBorderPrefabList, WallBorderPrefabWeightList, GetOverallWeight(WallBorderPrefabWeightList));
                    var eulerAngle = block.transform.eulerAngles;
                    eulerAngle.y += 90 * HLUtil.Random(0, 4);
                    block.transform.eulerAngles = eulerAngle;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.InnerBorder)
                {
                    block = GetPrefabByWeight(WallBorderPrefabList, WallBorderPrefabWeightList, GetOverallWeight(WallBorderPrefabWeightList));
                    var eulerAngle = block.transform.eulerAngles;
                    eulerAngle.y += 90 * HLUtil.Random(0, 4);
                    block.transform.eulerAngles = eulerAngle;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.BorderDecorator)
                {
                    block = GetPrefabByWeight(BorderDecoratorPrefabList, BorderDecoratorWeightList, GetOverallWeight(BorderDecoratorWeightList));
                    var eulerAngle = block.transform.eulerAngles;
                    eulerAngle.y += 90 * HLUtil.Random(0, 4);
                    block.transform.eulerAngles = eulerAngle;
                }
                else if (mapElement.Type == HLMapGenerator.HLMapElementType.Obstacle)
                {
                    block = GetPrefabByWeight(ObstaclePrefabList, ObstacleWeightList, GetOverallWeight(ObstacleWeightList));
                    var eulerAngle = block.transform.eulerAngles;
                    eulerAngle.y += 90 * HLUtil.Random(0, 4);
                    block.transform.eulerAngles = eulerAngle;
                }

                // Placement uses the element's own X and Y, not the loop indices, so each element
                // must carry coordinates inside the map. For example, with WorldScaleRate 2,
                // element (3, 4) lands at (6, 0, 8).
                Vector3 blockPosition = Vector3.zero;
                blockPosition.x = mapElement.X * WorldScaleRate;
                blockPosition.z = mapElement.Y * WorldScaleRate;
                block.transform.parent = MapLayer.transform;
                if (mapElement.Type == HLMapGenerator.HLMapElementType.BorderDecorator)
                {
                    // The 0.7 drop is in world units and is not scaled by WorldScaleRate.
                    blockPosition.y -= 0.7f;
                }
                block.transform.position = blockPosition;
                Vector3 scale = new Vector3(WorldScaleRate, WorldScaleRate, WorldScaleRate);
                block.transform.localScale = scale;

                // ShowBorder, IsBorder, GetBlocksInRange and GetRandomBlock later read back the X,
                // Y and Type written here. A block without HLBlock is logged and stored anyway.
                if(block.GetComponent<HLBlock>() != null)
                {
                    block.GetComponent<HLBlock>().X = mapElement.X;
                    block.GetComponent<HLBlock>().Y = mapElement.Y;
                    block.GetComponent<HLBlock>().Type = mapElement.Type;
                }
                else
                {
                    Debug.LogError("Block " + mapElement.Type + " doesn't have HLBlock script attached!");
                }

                blockArray[mapElement.X, mapElement.Y] = block;
            }
        }

        // The ground collider covers the whole map in world units and is one unit thick. For
        // example, a 20 by 15 map at scale 2 gives 40 by 1 by 30.
        Vector3 groundColliderSize = Vector3.zero;
        groundColliderSize.x = MapWidth * WorldScaleRate;
        groundColliderSize.y = 1;
        groundColliderSize.z = MapHeight * WorldScaleRate;

        // This runs after the loop because it reads the finish block's neighbours from the now
        // complete blockArray.
        SetFinishBlockOrientation();

        HLSceneController.Instance.SetGroundColliderSize(groundColliderSize);


    }

    /// <summary>
    /// Points the finish block's forward axis at its first neighbour carrying HLGroundBlock or
    /// HLBlockGrass. It checks left (X - 1), top (Y + 1), right (X + 1) and bottom (Y - 1) in that
    /// order, and leaves the rotation as it was if none qualifies. The lookups have no bounds
    /// checks, so the finish cell must lie at least one cell in from the map edge.
    /// </summary>
    private void SetFinishBlockOrientation ()
    {
        var finishBlock = FinishBlock.GetComponent<HLBlockFinish>();
        if (finishBlock)
        {
            var left = blockArray[finishBlock.X - 1, finishBlock.Y];
            var top = blockArray[finishBlock.X, finishBlock.Y + 1];
            var right = blockArray[finishBlock.X + 1, finishBlock.Y];
            var bottom = blockArray[finishBlock.X, finishBlock.Y - 1];

            if (left.GetComponent<HLGroundBlock>() != null || left.GetComponent<HLBlockGrass>() != null)
            {
                FinishBlock.transform.forward = left.transform.position - FinishBlock.transform.position;
            }
            else if (top.GetComponent<HLGroundBlock>() != null || top.GetComponent<HLBlockGrass>() != null)
            {
                FinishBlock.transform.forward = top.transform.position - FinishBlock.transform.position;
            }
            else if (right.GetComponent<HLGroundBlock>() != null || right.GetComponent<HLBlockGrass>() != null)
            {
                FinishBlock.transform.forward = right.transform.position - FinishBlock.transform.position;
            }
            else if (bottom.GetComponent<HLGroundBlock>() != null || bottom.GetComponent<HLBlockGrass>() != null)
            {
                FinishBlock.transform.forward = bottom.transform.position - FinishBlock.transform.position;
            }

        }
    }

    /// <summary>
    /// Wall edges are replaced first, then Empty edges, and each pass reads blockArray as the
    /// previous one left it.
    /// </summary>
    public void DoShowBorder()
    {
        ShowBorder(HLMapGenerator.HLMapElementType.Wall);
        ShowBorder(HLMapGenerator.HLMapElementType.Empty);
    }

    /// <summary>
    /// Finds each cell of targetType that touches a differently typed side neighbour and replaces
    /// it with a border block taken from its own clone.
    /// </summary>
    public void ShowBorder(HLMapGenerator.HLMapElementType targetType)
    {
        Dictionary<HLMapGenerator.HLMapElementType, List<GameObject>> borderBlocksDic = new Dictionary<HLMapGenerator.HLMapElementType, List<GameObject>>();

        // The outer loops seed a breadth-first walk from each unchecked cell, so every cell is
        // eventually dequeued and marked once. Duplicate queue entries are dropped by the check
        // after Dequeue.
        bool[,] isCheckedArray = new bool[MapWidth, MapHeight];
        Queue<GameObject> chkQueue = new Queue<GameObject>();

        for (int chkX = 0; chkX < MapWidth; chkX++)
        {
            for (int chkY = 0; chkY < MapHeight; chkY++)
            {
                if (isCheckedArray[chkX, chkY]) continue;

                chkQueue.Enqueue(blockArray[chkX, chkY]);
                while (chkQueue.Count > 0)
                {
                    GameObject curBlock = chkQueue.Dequeue();
                    int curX = curBlock.GetComponent<HLBlock>().X;
                    int curY = curBlock.GetComponent<HLBlock>().Y;

                    if (isCheckedArray[curX, curY])
                    {
                        continue;
                    }

                    // IsBorder returns false unless the cell is targetType, so every collected
                    // block has targetType and the dictionary ends with at most one key.
                    bool isBorderBlock = IsBorder(curX, curY, blockArray, targetType);

                    isCheckedArray[curX, curY] = true;

                    if (isBorderBlock)
                    {
                        HLMapGenerator.HLMapElementType borderBlockType = curBlock.GetComponent<HLBlock>().Type;
                        if (!borderBlocksDic.ContainsKey(borderBlockType))
                        {
                            borderBlocksDic.Add(borderBlockType, new List<GameObject>());
                        }
                        borderBlocksDic[borderBlockType].Add(curBlock);
                        // Border cells are recorded but not expanded, so the walk continues only
                        // from non-border cells.
                        continue;
                    }

                    EnqueueSurroundBlock(curX, curY, blockArray, isCheckedArray, ref chkQueue);
                }
            }
        }

        foreach (var borderDic in borderBlocksDic)
        {
            var borderBlockType = borderDic.Key;
            var borderBlocks = borderDic.Value;
            int waterBorderOverallWeight = GetOverallWeight(WaterBorderPrefabWeightList);
            int wallBorderOverallWeight = GetOverallWeight(WallBorderPrefabWeightList);
            foreach (var borderBlock in borderBlocks)
            {
                var posX = borderBlock.GetComponent<HLBlock>().X;
                var posY = borderBlock.GetComponent<HLBlock>().Y;

                // Empty borders are always replaced. Other types are skipped when
                // IsBorderNeedsToBeShown finds a same-type neighbour backed by ground.
                if ((borderBlockType != HLMapGenerator.HLMapElementType.Empty && !IsBorderNeedsToBeShown(blockArray, posX, posY)))
                {
                    continue;
                }

                GameObject block = null;
                if (borderBlockType == HLMapGenerator.HLMapElementType.Wall)
                {
                    block = GetPrefabByWeight(WallBorderPrefabList, WallBorderPrefabWeightList, wallBorderOverallWeight);
                }
                if (borderBlockType == HLMapGenerator.HLMapElementType.Empty)
                {
                    block = GetPrefabByWeight(WallBorderPrefabList, WallBorderPrefabWeightList, wallBorderOverallWeight);
                }
                else if (borderBlockType == HLMapGenerator.HLMapElementType.Water)
                {
                    block = GetPrefabByWeight(WaterBorderPrefabList, WaterBorderPrefabWeightList, waterBorderOverallWeight);
                }

                // Types without a border list here leave block null and get NULLPrefab.
                if (block == null)
                {
                    block = Instantiate(NULLPrefab);
                }
                block.GetComponent<HLBlock>().X = posX;
                block.GetComponent<HLBlock>().Y = posY;

                block.transform.parent = MapLayer.transform;
                block.transform.position = borderBlock.transform.position;
                // The new block takes the old one's position, rotation and scale, then gets a
                // further random quarter turn on y.
                block.transform.rotation = borderBlock.transform.rotation;
                
                var eulerAngle = block.transform.eulerAngles;
                eulerAngle.y += 90 * HLUtil.Random(0, 4);
                block.transform.eulerAngles = eulerAngle;

                var localScale = borderBlock.transform.localScale;
                block.transform.localScale = localScale;

                // Only X and Y were copied, so the Type later read for this cell comes from the
                // new prefab's own HLBlock.
                blockArray[posX, posY] = block;

                Destroy(borderBlock);
            }
        }       
    }

    /// <summary>
    /// Returns true when the cell is targetType and at least one in-bounds side neighbour has some
    /// other type that is neither StartPoint nor FinishPoint. Off-map sides count as matching. For
    /// example, a Wall at (0, 3) with Walls at (1, 3) and (0, 2) and Ground at (0, 4) is a border.
    /// With a FinishPoint at (0, 4) instead, it is not.
    /// </summary>
    private bool IsBorder(int X, int Y, GameObject[,] blockArray, HLMapGenerator.HLMapElementType targetType)
    {
        HLMapGenerator.HLMapElementType currentBlockType = blockArray[X, Y].GetComponent<HLBlock>().Type;

        if (currentBlockType != targetType)
        {
            return false;
        }

        if (X - 1 >= 0)
        {
            HLMapGenerator.HLMapElementType leftBlockType = blockArray[X - 1, Y].GetComponent<HLBlock>().Type;
            if (leftBlockType != targetType && leftBlockType != HLMapGenerator.HLMapElementType.StartPoint && leftBlockType != HLMapGenerator.HLMapElementType.FinishPoint)
            {
                return true;
            }
        }

        if (X + 1 < MapWidth)
        {
            HLMapGenerator.HLMapElementType rightBlockType = blockArray[X + 1, Y].GetComponent<HLBlock>().Type;
            if (rightBlockType != targetType && rightBlockType != HLMapGenerator.HLMapElementType.StartPoint && rightBlockType != HLMapGenerator.HLMapElementType.FinishPoint)
            {
                return true;
            }
        }

        if (Y - 1 >= 0)
        {
            HLMapGenerator.HLMapElementType bottomBlockType = blockArray[X, Y - 1].GetComponent<HLBlock>().Type;
            if (bottomBlockType != targetType && bottomBlockType != HLMapGenerator.HLMapElementType.StartPoint && bottomBlockType != HLMapGenerator.HLMapElementType.FinishPoint)
            {
                return true;
            }
        }

        if (Y + 1 < MapHeight)
        {
            HLMapGenerator.HLMapElementType topBlockType = blockArray[X, Y + 1].GetComponent<HLBlock>().Type;
            if (topBlockType != targetType && topBlockType != HLMapGenerator.HLMapElementType.StartPoint && topBlockType != HLMapGenerator.HLMapElementType.FinishPoint)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Queues each in-bounds side neighbour not yet checked. A neighbour can be queued more than
    /// once before it is dequeued.
    /// </summary>
    private void EnqueueSurroundBlock(int X, int Y, GameObject[,] blockArray, bool[,] isCheckedArray, ref Queue<GameObject> chkQueue)
    {
        if (X - 1 >= 0)
        {
            if (!isCheckedArray[X - 1, Y]) chkQueue.Enqueue(blockArray[X - 1, Y]);
        }

        if (X + 1 < MapWidth)
        {
            if (!isCheckedArray[X + 1, Y]) chkQueue.Enqueue(blockArray[X + 1, Y]);
        }

        if (Y - 1 >= 0)
        {
            if (!isCheckedArray[X, Y - 1]) chkQueue.Enqueue(blockArray[X, Y - 1]);
        }

        if (Y + 1 < MapHeight)
        {
            if (!isCheckedArray[X, Y + 1]) chkQueue.Enqueue(blockArray[X, Y + 1]);
        }
    }

    /// <summary>
    /// Returns false when, in any of the four directions, the next cell has this cell's type and
    /// the cell after it is Ground. Directions with fewer than two cells to the edge are skipped.
    /// For example, a Wall at X = 5 with a Wall at 4 and Ground at 3 is not shown.
    /// </summary>
    private bool IsBorderNeedsToBeShown(GameObject[,] blockArray, int X, int Y)
    {
        HLMapGenerator.HLMapElementType currentBlockType = blockArray[X, Y].GetComponent<HLBlock>().Type;

        if (X - 2 >= 0)
        {
            if (blockArray[X-1, Y].GetComponent<HLBlock>().Type == currentBlockType)
            {
                if (blockArray[X - 2, Y].GetComponent<HLBlock>().Type == HLMapGenerator.HLMapElementType.Ground)
                {
                    return false;
                }
            }
        }

        if (X + 2 <= MapWidth - 1)
        {
            if (blockArray[X + 1, Y].GetComponent<HLBlock>().Type == currentBlockType)
            {
                if (blockArray[X + 2, Y].GetComponent<HLBlock>().Type == HLMapGenerator.HLMapElementType.Ground)
                {
                    return false;
                }
            }
        }

        if (Y - 2 >= 0)
        {
            if (blockArray[X, Y - 1].GetComponent<HLBlock>().Type == currentBlockType)
            {
                if (blockArray[X, Y - 2].GetComponent<HLBlock>().Type == HLMapGenerator.HLMapElementType.Ground)
                {
                    return false;
                }
            }
        }

        if (Y + 2 <= MapHeight - 1)
        {
            if (blockArray[X, Y + 1].GetComponent<HLBlock>().Type == currentBlockType)
            {
                if (blockArray[X, Y + 2].GetComponent<HLBlock>().Type == HLMapGenerator.HLMapElementType.Ground)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Every block was parented to the map layer, so removing that layer's objects removes the
    /// whole map. A null blockArray makes VisionCheck return early until the next ShowMap.
    /// </summary>
    public void CleanMap()
    {
        HLSceneController.Instance.RemoveObjectsFromLayer(HLSceneController.LayerType.Map);
        HLInteractableObjectController.Instance.ClearRegist();
        innerGrounds.Clear();
        allGrounds.Clear();
        blockArray = null;
    }

    private void DoSwitchView()
    {
        if (IsWorldView == IsWorldViewForUIThread) { return; }

        // Entering world view detaches the camera from its target and saves its pose before moving
        // it.
        if (IsWorldViewForUIThread)
        {
            HLCameraController.Instance.Target = null;
            camInitialPos = Camera.main.transform.position;
            camInitialEulerAngle = Camera.main.transform.eulerAngles;

            IsWorldView = true;
            Vector3 newCameraPos = Vector3.zero;

            // The height is the larger map side times 4 times WorldScaleRate, and x and z aim at
            // the centre using integer halves. For example, a 20 by 15 map at scale 2 gives (20,
            // 160, 14), since 15 / 2 is 7.
            if (MapWidth >= MapHeight)
            {
                newCameraPos.y = MapWidth;
            }
            else
            {
                newCameraPos.y = MapHeight;
            }


            newCameraPos.y *= Mathf.Pow(2, 2);
            newCameraPos.y *= WorldScaleRate;
            newCameraPos.x = MapWidth / 2 * WorldScaleRate;
            newCameraPos.z = MapHeight / 2 * WorldScaleRate;
            Camera.main.transform.position = newCameraPos;

            Vector3 newCameraEulerAngle = Vector3.zero;
            // A pitch of 90 degrees points the camera straight down.
            newCameraEulerAngle.x = 90;
            Camera.main.transform.eulerAngles = newCameraEulerAngle;
        }
        else
        {
            // Restores the pose saved on entering world view and hands the camera back to
            // following the main character.
            Camera.main.transform.position = camInitialPos;
            Camera.main.transform.eulerAngles = camInitialEulerAngle;
            HLCameraController.Instance.Target = HLGameController.Instance.MainCharacter;
        }
        // This is needed for the return branch, because only the world-view branch set IsWorldView
        // itself.
        IsWorldView = IsWorldViewForUIThread;
    }

    /// <summary>
    /// Only records the request, and Update applies it. Two calls in one frame therefore cancel
    /// out.
    /// </summary>
    public void SwitchView()
    {
        IsWorldViewForUIThread = !IsWorldViewForUIThread;
    }

    /// <summary>
    /// Draws a number with HLUtil.Random(0, overallWeight) and subtracts positive weights in list
    /// order until the number drops below zero, then instantiates that prefab. For example, weights
    /// [3, 0, 2] with a draw of 4 give 4 - 3 = 1, skip the zero, then 1 - 2 = -1, which picks the
    /// third prefab. A draw not below the sum of positive weights yields NULLPrefab. weightList
    /// must be at least as long as prefabList.
    /// </summary>
    private GameObject GetPrefabByWeight(List<GameObject> prefabList, List<int> weightList, int overallWeight)
    {
        int chooseNum = HLUtil.Random(0, overallWeight);
        for (int i = 0; i < prefabList.Count; i++)
        {
            if (weightList[i] <= 0) continue;

            chooseNum -= weightList[i];

            if (chooseNum < 0)
            {
                if (prefabList[i] == null)
                {
                    Debug.LogWarning("WARNING: Block missing!");
                    return Instantiate(NULLPrefab);
                }
                return Instantiate(prefabList[i]);
            }
        }

        return Instantiate(NULLPrefab);
    }

    /// <summary>
    /// Sums only positive weights, matching what GetPrefabByWeight subtracts. For example, [3, -1,
    /// 2] gives 5, and an empty list gives 0.
    /// </summary>
    private int GetOverallWeight(List<int> weightList)
    {
        int result = 0;
        foreach (int temp in weightList)
        {
            if (temp <= 0) continue;
            result += temp;
        }
        return result;
    }

    public HLMapGenerator.HLMapElement GetMapElementByPosition(Vector3 position)
    {
        // Casting truncates toward zero. For example, scale 2 and x = 7.9 give 3.95, so X = 3, and
        // x values just below zero also map to cell 0.
        int X = (int)(position.x / WorldScaleRate);
        int Y = (int)(position.z / WorldScaleRate);
        // The answer comes from the generator's grid, not from the spawned blocks.
        return HLSingleton<HLMapGenerator>.Instance.GetMapElementByCoordinates(X, Y);
    }

    public HLBlock GetBlockByPosition(Vector3 position)
    {
        int X = (int)(position.x / WorldScaleRate);
        int Y = (int)(position.z / WorldScaleRate);
        // There is no bounds check here, so the position must lie over the map.
        return blockArray[X, Y].GetComponent<HLBlock>();        
    }

    /// <summary>
    /// 获取某点向外递增至一定范围上，给定类型的所有地块
    /// </summary>
    /// <param name="position">出发点</param>
    /// <param name="type">地块类型</param>
    /// <param name="minDistance">查询范围最小值（不包含）</param>
    /// <param name="maxDistance">查询范围最大值）</param>
    /// <returns>符合要求的地图数组</returns>
    public List<HLBlock> GetBlocksInRange(Vector3 position, HLMapGenerator.HLMapElementType type, int minDistance, int maxDistance)
    {
        HLMapGenerator.HLMapElement sourceMapElement = GetMapElementByPosition(position);
        // A None source cell is logged and yields null instead of a list.
        if(sourceMapElement.Type == HLMapGenerator.HLMapElementType.None)
        {
            Debug.LogError("Invalid search position:" + position);
            return null;
        }

        #region compute search iteration parameters
        // The window is the square of cells within maxDistance on each axis, clipped to the map.
        int xMin = sourceMapElement.X - maxDistance;
        if (xMin < 0)
        {
            xMin = 0;
        }

        int xMax = sourceMapElement.X + maxDistance;
        if (xMax >= MapWidth)
        {
            xMax = MapWidth - 1;
        }

        int yMin = sourceMapElement.Y - maxDistance;
        if (yMin < 0)
        {
            yMin = 0;
        }

        int yMax = sourceMapElement.Y + maxDistance;
        if (yMax >= MapHeight)
        {
            yMax = MapHeight - 1;
        }
        #endregion

        List<HLBlock> result = new List<HLBlock>();

        for(int x = xMin; x <= xMax; x++)
        {
            for(int y = yMin; y <= yMax; y++)
            {
                var block = blockArray[x, y].GetComponent<HLBlock>();
                if(block.Type != type)
                {
                    continue;
                }

                // Manhattan distance is tested only against minDistance, and a cell at exactly
                // that distance is kept. The square window alone sets the far limit, so a corner
                // cell at maxDistance on both axes is included with distance 2 * maxDistance.
                var distance = Math.Abs(sourceMapElement.X - x) + Math.Abs(sourceMapElement.Y - y);
                if (distance < minDistance)
                {
                    continue;
                }

                result.Add(block);
            }
        }

        return result;
    }

    /// <summary>
    /// 从定点向外扩张，直到出现地图上满足给定类型的格子大于等于需求个数，返回所有符合条件的格子
    /// </summary>
    /// <param name="position">出发点</param>
    /// <param name="type">目标地图类型</param>
    /// <param name="needCount">目标地图格子个数</param>
    /// <returns></returns>
    public List<HLBlock> GetBlocksInRange(Vector3 position, HLMapGenerator.HLMapElementType type, int needCount)
    {
        HLMapGenerator.HLMapElement sourceMapElement = GetMapElementByPosition(position);

        int existCount = 0;
        int distance = 1;
        
        do
        {
            // The count always uses Ground, whatever type is asked for, and the loop ends only
            // once the count reaches needCount.
            existCount = HLSingleton<HLMapGenerator>.Instance.GetFillCountAroundBlock(sourceMapElement.X, sourceMapElement.Y, distance
                , HLMapGenerator.HLMapElementType.Ground, true);
            // distance is raised after each query, so the final search radius is one more than the
            // radius that met the count. For example, with needCount 5, counts of 3 at radius 1
            // and 6 at radius 2 end the loop at distance 3.
            distance++;
        } while (existCount < needCount);

        return GetBlocksInRange(position, type, 0, distance);
    }

    public GameObject GetRandomBlock ()
    {
        int count = 0;
        while (true)
        {
            // Accepts only Ground cells at least 6 world units from StartBlock. After 101 misses
            // it logs an error and returns null.
            int x = HLUtil.Random(0, blockArray.GetLength(0) - 1);
            int y = HLUtil.Random(0, blockArray.GetLength(1) - 1);

            if (blockArray[x, y].GetComponent<HLBlock>().Type == HLMapGenerator.HLMapElementType.Ground && WithoutStartBlock(blockArray[x, y]))
            {
                return blockArray[x, y];
            }
            count++;
            
            if (count > 100)
            {
                Debug.LogError("get random block not found");
                return null;
            }
        }
    }

    public bool WithoutStartBlock (GameObject block)
    {
        // Measures the straight 3D distance between the two positions, so StartBlock must already
        // have been set by ShowMap.
        if (Vector3.Distance(StartBlock.transform.position, block.transform.position) >= 6) { return true; }
        return false;
    }
}
