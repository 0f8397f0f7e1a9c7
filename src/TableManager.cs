/*
 * Loads text configuration tables from Resources once and serves their rows by table and ID. Load
 * creates the single instance, whose constructor reads all nine tables; Instance returns null
 * until Load has run. Each table file is split into lines, comment lines are skipped, each
 * remaining line is parsed by the row type that matches its table, and rows are stored by their
 * ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TXT配置表管理器
/// </summary>
/// <remarks>该管理器只管理TXT配置表，不关心EXCEL等其他导出格式的配置表</remarks>
class TableManager
{
	// 管理器单例
	private static TableManager instance;

	// 配置表键值对字典
	private Dictionary<Tables, Dictionary<int, ATableBase>> tableDict = new Dictionary<Tables, Dictionary<int, ATableBase>>();
	
	private TableManager()
    {
		// Loading happens eagerly here, and the CarUnlock rows build ACar and AColor objects that
		// read PlayerPrefs.
		tableDict.Add(Tables.Car, LoadTabel(Tables.Car));
        tableDict.Add(Tables.Color, LoadTabel(Tables.Color));
        tableDict.Add(Tables.CarUnlock, LoadTabel(Tables.CarUnlock));
        tableDict.Add(Tables.Skin, LoadTabel(Tables.Skin));
        tableDict.Add(Tables.Task, LoadTabel(Tables.Task));
        tableDict.Add(Tables.PlayerAttribute, LoadTabel(Tables.PlayerAttribute));
        tableDict.Add(Tables.EnemyAttribute, LoadTabel(Tables.EnemyAttribute));
        tableDict.Add(Tables.Texture, LoadTabel(Tables.Texture));
        tableDict.Add(Tables.Body, LoadTabel(Tables.Body));
	}

	/// <summary>
	/// 获取指定配置表的ID索引集合
	/// </summary>
	/// <param name="table">Table.</param>
	public int[] GetTableIDs(Tables table)
	{
		// 当前表配置所有ID的集合
		List<int> idList = new List<int>();

		// 如果字典中有要引用的表配置则保存到当前作用域的字典对象中
		if (tableDict.ContainsKey(table))
		{
			// Copies the keys, so callers get a fresh array; an unknown table yields an empty one.
			idList.AddRange(tableDict[table].Keys);
		}

		return idList.ToArray();
	}

	// 找到制定表内对应ID的配置
	public ATableBase GetTableItem(Tables table, int ID)
	{
		ATableBase tableItem = null;

		// A missing table or ID yields null rather than throwing.
		if (tableDict.ContainsKey(table) && tableDict[table].ContainsKey(ID))
		{
			tableItem = tableDict[table][ID];
		}

		return tableItem;
	}

	/// <summary>
	/// 获取管理器实例
	/// </summary>
	public static TableManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// 加载方法
	/// </summary>
	public static void Load()
	{
		if (instance == null)
		{
			instance = new TableManager();
		}
	}

	/// <summary>
	/// 获取寻址路径
	/// </summary>
	/// <param name="table">Table.</param>
	private string GetPath(Tables table)
	{
		switch (table)
		{
			case Tables.Car:
				return "Text/CarsFile";
            case Tables.Skin:
				return "Text/CarSchemeFile";
			case Tables.Task:
				return "Text/TaskFile";
			case Tables.CarUnlock:
				return "Text/UnlockFile";
			case Tables.Color:
				return "Text/SkinFile";
			case Tables.PlayerAttribute:
				return "Text/PlayerAttributeFile";
			case Tables.EnemyAttribute:
				return "Text/EnemyAttributeFile";
			case Tables.Texture:
				return "Text/MainTextureFile";
             case Tables.Body:
				return "Text/BodyFile";
        }
       
		return string.Empty;
	}

	/// <summary>
	/// 对TXT配置表的加载与解析
	/// </summary>
	/// <returns>The tabel.</returns>
	/// <param name="table">Table.</param>
	private Dictionary<int, ATableBase> LoadTabel(Tables table)
	{
		Dictionary<int, ATableBase> dict = new Dictionary<int, ATableBase>();

		// Resources.Load returns null for a missing asset, and reading text from it then throws.
		TextAsset asset = Resources.Load<TextAsset>(GetPath(table));
		
		//必须处理兼容不同操作系统的新行格式
		// 去除空行
		string[] lines = asset.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		// A CRLF pair would leave an empty entry between \r and \n; RemoveEmptyEntries drops it
		// along with blank lines.
		foreach (string line in lines)
		{
			// 去除注释
			if (line.IndexOf("#") == 0)
			{
				// Only a # in the first column marks a comment; a line with # after leading spaces
				// is parsed as a row.
				continue;
			}
			ATableBase config = LoadConfig(table, line);

			// KEY冲突检测
			if (config != null && !dict.ContainsKey(config.ID))
			{
                
                // On a duplicate ID the first row wins and later ones are silently dropped.
                dict.Add(config.ID, config);
				
			}


		}

		return dict;
	}

    /// <summary>
    /// 对加载的每一行配置进行解析
    /// </summary>
    /// <returns>The config.</returns>
    /// <param name="table">Table.</param>
    /// <param name="config">Config.</param>
    private ATableBase LoadConfig(Tables table, string config)
	{
			// Row constructors parse the line themselves, so a malformed line throws out of the
			// load; a table with no case here yields null and is skipped.
			switch (table)
			{
				case Tables.Car:
					return new CarTable(config);
				case Tables.Color:
					return new ColorTable(config);
				case Tables.CarUnlock:
					return new UnlockTable(config);
				case Tables.Skin:
					return new SchemeTable(config);
				case Tables.Task:
					return new TaskTable(config);
				case Tables.PlayerAttribute:
					return new PlayerTable(config);
				case Tables.EnemyAttribute:
					return new EnemyTable(config);
				case Tables.Texture:
					return new TextureTable(config);
				case Tables.Body:
					return new BodyTable(config);
			}

			return null;
	}
}
