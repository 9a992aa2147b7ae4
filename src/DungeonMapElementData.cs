/*
 * Loads the "DungeonMapElementData" CSV table into a list of map layout settings, one
 * MapElementData per row. A row holds section and progress ids, map size, hill, water and obstacle
 * counts and sizes, and single start and finish prefabs. For ground, walls, wall borders, water,
 * border decorations and obstacles it also holds a prefab list, each read next to an int list from
 * a matching weight column. Load follows the base class cycle: Init opens a copy of the table,
 * each record is parsed by column name, and CleanUp closes and deletes the copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

public class DungeonMapElementData : TableDataBase
{
	/// <summary>
	/// Serializable so Unity can keep the rows in this ScriptableObject's list.
	/// </summary>
	[Serializable]
	public class MapElementData
	{
		public int id;
		
        /// <summary>
        /// 章节ID
        /// </summary>
        public int sectionID;
        /// <summary>
        /// 小关卡ID
        /// </summary>
		public int progressID;

        /// <summary>
        /// 地图长
        /// </summary>
		public int mapWidth;
        /// <summary>
        /// 地图宽
        /// </summary>
        public int mapHeight;
		
        /// <summary>
        /// Three separate int columns; Load does not check that the minimum is below the maximum.
        /// </summary>
        public int hillCount;
		public int hillMinSize;
		public int hillMaxSize;
		
        /// <summary>
        /// Read like the hill values, with no check between the minimum and the maximum.
        /// </summary>
        public int waterCount;
		public int waterMinSize;
		public int waterMaxSize;
		
        /// <summary>
        /// 地面预设集合
        /// </summary>
		public List<GameObject> GroundPrefabList = new List<GameObject>();
        /// <summary>
        /// 地面预设集合对应的权重
        /// </summary>
		public List<int> GroundPrefabWeightList = new List<int>();

		/// <summary>
		/// The prefab list and its weight list come from two columns, and Load does not compare
		/// their lengths. A prefab path that fails to load is dropped from the list, while its
		/// weight entry stays.
		/// </summary>
		public List<GameObject> WallPrefabList = new List<GameObject>();
		public List<int> WallPrefabWeightList = new List<int>();
		
        public List<GameObject> WallBorderPrefabList = new List<GameObject>();
		public List<int> WallBorderPrefabWeightList = new List<int>();
		
        public List<GameObject> WaterPrefabList = new List<GameObject>();
		public List<int> WaterPrefabWeightList = new List<int>();
		
        /// <summary>
        /// 边缘的装饰预设
        /// </summary>
        public List<GameObject> BorderDecoratorPrefabList = new List<GameObject>();
        /// <summary>
        /// 对应的权重
        /// </summary>
        public List<int> BorderDecoratorWeightList = new List<int>();
		
        /// <summary>
        /// A single prefab path. An empty cell leaves this null with no log; a path that does not
        /// load logs an error and also leaves null.
        /// </summary>
        public GameObject StartPrefab;
        public GameObject FinishPrefab;
		
        public List<GameObject> ObstaclePrefabList = new List<GameObject>();
		public List<int> ObstacleWeightList = new List<int>();
        /// <summary>
        /// The order of reads in Load does not matter, because every cell is looked up by header
        /// name in the current record.
        /// </summary>
        public int ObstacleCount;
	}
	
	/// <summary>
	/// Load appends without clearing, so calling it twice holds every row twice.
	/// </summary>
	public List<MapElementData> mapElementData = new List<MapElementData>();
	
	public void Load()
	{		
		Init("DungeonMapElementData");
		
		if (isExist)
		{
			while (csvReader.ReadNextRecord())
			{
				MapElementData td = new MapElementData();
				
                // Columns are found by header name, so their order in the CSV can change freely.
                td.id = ParseIntField("id");
                td.sectionID = ParseIntField("sectionID");
                td.progressID = ParseIntField("progressID");
                td.mapWidth = ParseIntField("mapWidth");
				td.mapHeight = ParseIntField("mapHeight");
				
                td.hillCount = ParseIntField("hillCount");
				td.hillMinSize = ParseIntField("hillMinSize");
				td.hillMaxSize = ParseIntField("hillMaxSize");
				
                td.waterCount = ParseIntField("waterCount");
				td.waterMinSize = ParseIntField("waterMinSize");
				td.waterMaxSize = ParseIntField("waterMaxSize");
				
                td.GroundPrefabList = ParseGameObjectListField("GroundPrefabList");
				td.GroundPrefabWeightList = ParseIntListField("GroundPrefabWeightList");

				td.WallPrefabList = ParseGameObjectListField("WallPrefabList");
				td.WallPrefabWeightList = ParseIntListField("WallPrefabWeightList");
				
                td.WallBorderPrefabList = ParseGameObjectListField("WallBorderPrefabList");
				td.WallBorderPrefabWeightList = ParseIntListField("WallBorderPrefabWeightList");
				
                td.WaterPrefabList = ParseGameObjectListField("WaterPrefabList");
				td.WaterPrefabWeightList = ParseIntListField("WaterPrefabWeightList");
				
                td.BorderDecoratorPrefabList = ParseGameObjectListField("BorderDecoratorPrefabList");
				td.BorderDecoratorWeightList = ParseIntListField("BorderDecoratorWeightList");
				
                td.StartPrefab = ParseGameObjectField("StartPrefab");
                td.FinishPrefab = ParseGameObjectField("FinishPrefab");
                td.ObstacleCount = ParseIntField("ObstacleCount");
				td.ObstaclePrefabList = ParseGameObjectListField("ObstaclePrefabList");
				td.ObstacleWeightList = ParseIntListField("ObstacleWeightList");
		
				mapElementData.Add(td);
			}
			
			// Must come after the loop, because the loop reads from the copy that this closes and
			// deletes.
			CleanUp();
		}	
	}
}
