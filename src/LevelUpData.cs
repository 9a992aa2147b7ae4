/*
 * Loads the "levelup" CSV table into data, one LevelData per row pairing a level number with an
 * experience value, through the base class Init, per-column parsing and CleanUp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 升级对照表
/// </summary>
public class LevelUpData : TableDataBase
{
	[Serializable]
	public class LevelData
	{				
		public int lv;//武器等级',
		public int exp;//升级需要经验值'
	}
	
	public List<LevelData> data = new List<LevelData>();
	
	public void Load()
	{
		Init("levelup");
		
		if (isExist)
		{	
			while (csvReader.ReadNextRecord())
			{
				LevelData ld = new LevelData();
				
				ld.lv = ParseIntField("lv");
				ld.exp = ParseIntField("exp");
		
				// Rows keep their file order, and nothing sorts them by lv.
				data.Add(ld);
			}
				
			CleanUp();
		}
	}
}
