/*
 * Loads the "Monster" CSV table into enemyList, one EnemyData per row. Each row holds level, type,
 * name, speed, attack, life and exp, read through the base class Init, per-column parsing and
 * CleanUp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LumenWorks.Framework.IO.Csv;

public class EnemyAttributeData : TableDataBase
{
	[Serializable]
	public class EnemyData
	{		
		public int level;//等级ID',
		public int type;//怪物类型[请注意与前面的枚举对应]',
		public string name;//名称',
		public float speed;//移动速度',
		public int attack;//攻击力',
		public int life;//生命值',
		public int exp;//经验值'
	}
	
	public List<EnemyData> enemyList = new List<EnemyData>();
		
	public void Load()
	{
		
		Init("Monster");
		
		if (isExist)
		{
			while (csvReader.ReadNextRecord())
			{
				EnemyData ed = new EnemyData();
				
                ed.level = ParseIntField("level");
				ed.type = ParseIntField("type");
                ed.name = ParseStringField("name");
				ed.speed = ParseFloatField("speed");

				ed.attack = ParseIntField("attack");
				ed.life = ParseIntField("life");
				
				ed.exp = ParseIntField("exp");
		
				// Rows keep their file order, and no index by level or type is built.
				enemyList.Add(ed);
			}
			
			CleanUp();
		}
	}
}
