/*
 * Base class for the CSV-backed tables. A derived Load calls Init with a table name, reads rows
 * from csvReader while isExist is set, fills fields with the Parse helpers and then calls CleanUp.
 * Init copies Tables/<name>.csv from one folder above Application.dataPath to a _duplicate file
 * and opens that copy with a header-aware CsvReader. CleanUp closes the readers and deletes the
 * copy. The Parse helpers look up a column by header name in the current record, log bad input and
 * return a default, except ParseVector3Field, which throws on a bad number.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using LumenWorks.Framework.IO.Csv;

/// <summary>
/// 所有配置表的基类。
/// 功能：
/// 1. 加载csv使用
/// 2. 加载csv之后将其保存为.asset文件
/// 3. 读取.asset文件数据直接使用
/// 
/// 依赖libcsv.dll
/// </summary>
public class TableDataBase : ScriptableObject
{
    /// <summary>
    /// Path of the temporary copy; Init sets it and CleanUp uses it to delete the file.
    /// </summary>
    private string duplicateTablePath;
    protected string tablePath;

    [HideInInspector]
    public bool isExist = false;

    protected StreamReader streamReader;
    protected CsvReader csvReader;

    protected void Init(string tableName)
    {
        // A table named "shop" maps to Tables/shop.csv, one folder above Application.dataPath.
        this.tablePath = Application.dataPath + "/../Tables/" + tableName + ".csv";

        this.duplicateTablePath = Application.dataPath + "/../Tables/" + tableName + "_duplicate.csv";

        if (File.Exists(this.tablePath))
        {
            try
            {
                // Reading goes through a copy so the CSV can be read while it is open elsewhere;
                // a copy left by an earlier run is replaced, so edits to the CSV are read.
                File.Copy(this.tablePath, this.duplicateTablePath, true);

                this.streamReader = new StreamReader(duplicateTablePath, Encoding.Default);
                // true makes the first row the header, whose names the Parse helpers look up.
                this.csvReader = new CsvReader(this.streamReader, true);
                this.isExist = true;
            }
            catch (Exception ex)
            {
                // A failed copy or open is only logged and isExist is not set, so Load skips its
                // rows and CleanUp.
                Debug.LogError("Load table Error: " + ex.Message);
            }
        }
        else
        {
            Debug.LogWarning("don't have " + tableName);
        }
    }

    /// <summary>
    /// Must only follow a successful Init, because it closes the readers that Init opened.
    /// </summary>
    protected void CleanUp()
    {
        streamReader.Close();
        csvReader.Dispose();

        streamReader = null;
        csvReader = null;

        // After this only the original CSV is left on disk.
        if (File.Exists(this.duplicateTablePath))
        {
            File.Delete(this.duplicateTablePath);
        }
    }

	#region ParseField
	
	protected int ParseIntField(string name)
	{
		int result 		= 0;
		
		// int.TryParse uses the current culture; on failure the field keeps 0 and its column name
		// is logged.
		if (!int.TryParse(csvReader[name], out result))
		{
			Debug.LogError("can not parse int field,name is " + name);
		}
		
		return result;
	}

    protected uint ParseUintField(string name)
    {
        uint result = 0;

        if (!uint.TryParse(csvReader[name], out result))
        {
            Debug.LogError("can not parse uint field,name is " + name);
        }

        return result;
    }
	
	protected float ParseFloatField(string name)
	{
		float result 	= 0;
		
		// The invariant culture makes "1,234.5" parse to 1234.5 whatever the system locale is.
		if (!float.TryParse(csvReader[name], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
		{
			Debug.LogError("can not parse float field,name is " + name);
		}
		
		return result;
	}
	
	protected string ParseStringField(string name)
	{
		string result = csvReader[name];

		// Empty or missing text is logged but still returned, so callers can get an empty string
		// or null.
		if (string.IsNullOrEmpty(result))
		{
			Debug.LogError("string field is null or empty!");
		}
		
		return result;
	}

    protected GameObject ParseGameObjectField(string name)
    {
        GameObject result = null;

        string path = csvReader[name];

        // An empty cell returns null without logging an error.
        if (string.IsNullOrEmpty(path) == false)
        {
            // Newlines in the cell are stripped before Resources.Load, which takes a path under a
            // Resources folder without a file extension.
            path = path.Replace("\n", string.Empty);

            GameObject prefabObj = Resources.Load<GameObject>(path);

            if (prefabObj)
                result = prefabObj;
            else
                Debug.LogError("path error,path is: " + path);
        }

        return result;
    }
	
	protected Vector3 ParseVector3Field(string name)
	{
		Vector3 result	= Vector3.zero;
		
		// Expects "x;y;z", as in "1;2.5;0". A wrong part count logs an error and returns
		// Vector3.zero, while a non-numeric part makes float.Parse throw.
		string[] temp 	= csvReader[name].Split(';');
		
		if (temp.Length == 3)
		{
			result.x 	= float.Parse(temp[0], CultureInfo.InvariantCulture);
			result.y 	= float.Parse(temp[1], CultureInfo.InvariantCulture);
			result.z 	= float.Parse(temp[2], CultureInfo.InvariantCulture);
		}
		else
		{
			Debug.LogError("vector3 field error!");
		}
		
		return result;
	}
	
	protected List<int> ParseIntListField(string name)
	{
		List<int> result = new List<int>();
		
		string[] temp = csvReader[name].Split(';');
		
		for(int i=0;i<temp.Length;i++)
        {
            // "3;;7" yields [3, 7]. A piece that fails to parse is logged and still added as 0, so
            // list positions are kept.
            if (string.IsNullOrEmpty(temp[i]) == false)
            {
                int tempInt = 0;

                if (!int.TryParse(temp[i], out tempInt))
                {
                    Debug.LogError("can not parse int field,name is " + temp[i]);
                }

                result.Add(tempInt);
            }
        }
		
		return result;
	}

    protected List<GameObject> ParseGameObjectListField(string name)
    {
        List<GameObject> result = new List<GameObject>();

        string[] temp = csvReader[name].Split(';');

        for (int i = 0; i < temp.Length; i++)
        {
            if (string.IsNullOrEmpty(temp[i]) == false)
            {
                temp[i] = temp[i].Replace("\n", string.Empty);

                GameObject prefabObj = Resources.Load<GameObject>(temp[i]);

                // A path that does not load is logged and left out, so the list can hold fewer
                // entries than the cell names.
                if (prefabObj)
                    result.Add(prefabObj);
                else
                    Debug.LogError("path error,path is: " + temp[i]);
            }
        }

        return result;
    }

	#endregion
}
