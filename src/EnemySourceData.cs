/*
 * Loads the "MonsterTexture" CSV table into enemySourceList, one SourceData per row. A row holds
 * an id and string columns for a name, a res value and one value for each season. Each text cell
 * is stored as found; an empty one logs an error but is still kept.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

public class EnemySourceData : TableDataBase
{
	[Serializable]
	public class SourceData
	{		
		public int id;//ID
        public string name;
        public string res;
        /// <summary>
        /// One string column per season, each read with ParseStringField, so a row with an empty
        /// season cell adds an error to the log.
        /// </summary>
        public string summer;
        public string autumn;
        public string winter;
        public string spring;
	}
	
	public List<SourceData> enemySourceList = new List<SourceData>();
		
	public void Load()
	{
		Init("MonsterTexture");
		
		if (isExist)
		{
			while (csvReader.ReadNextRecord())
			{
				SourceData ed = new SourceData();
				
                ed.id = ParseIntField("id");
                ed.res = ParseStringField("res");
                ed.name = ParseStringField("name");
                ed.summer = ParseStringField("summer");
                ed.autumn = ParseStringField("autumn");
                ed.winter = ParseStringField("winter");
                ed.spring = ParseStringField("spring");

				// Rows keep their file order, and no index by id is built.
				enemySourceList.Add(ed);
			}
			
			CleanUp();
		}
	}
}
