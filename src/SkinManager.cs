/*
 * Loads car skin data once, on first access, and answers colour and texture lookups by car id.
 * Scheme rows map a car's body and roof choice indices to colour ids; key -1 serves the GetIsPlice
 * lookups. Colour ids resolve through the Color table. Each texture row gives a normal and a plice
 * texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 皮肤管理器
/// </summary>
public class SkinManager
{
    private static SkinManager _instance;
    /// <summary>
    /// 保存车身色与皮肤对应的表格
    /// </summary>
    private Dictionary<int, ACarTexture> CarTextureDict = new Dictionary<int, ACarTexture>();
    /// <summary>
    /// 保存方案与车身之间的关系表
    /// </summary>
    private Dictionary<int, ACarScheme> CarSchemeDict = new Dictionary<int, ACarScheme>();
    /// <summary>
    /// 私有化构造，外部不能通过构造字段是生成对象
    /// </summary>
    private SkinManager() { }
    /// <summary>
    /// 全局访问入口
    /// </summary>
    public static SkinManager Instance {
        get {
            // Built on first access, so TableManager must already hold the Skin and Texture tables
            // by then.
            if (_instance == null) {
                _instance = new SkinManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    private void Init() {
        #region Scheme
        // One scheme per Skin row, keyed by row id; a duplicate id makes Dictionary.Add throw.
        foreach (var id in TableManager.Instance.GetTableIDs(Tables.Skin)) {
            ACarScheme temp = ((SchemeTable)TableManager.Instance.GetTableItem(Tables.Skin, id)).CarScheme;
            CarSchemeDict.Add(id, temp);
        }
        #endregion

        #region  Texture
        foreach (var id in TableManager.Instance.GetTableIDs(Tables.Texture)) {
            // Reads the same Texture row twice, first for the plice texture and then for the
            // normal one.
            var t1 = ((TextureTable)TableManager.Instance.
                    GetTableItem(Tables.Texture, id)).PliceTexture;
            var t2 = ((TextureTable)TableManager.Instance.
                    GetTableItem(Tables.Texture, id)).NormalTexture;
            CarTextureDict.Add(id,new ACarTexture( t1,t2));
        }
            
        #endregion
    }

    internal Dictionary<int, int> GetBodyColorIdForId(int id) {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        // Returns a fresh dictionary holding only non-negative keys, so the -1 entry is left out.
        foreach(int key in CarSchemeDict[id].bodyColorDict.Keys) {
            if (key >= 0)
                dic.Add(key, CarSchemeDict[id].bodyColorDict[key]);
        }
        return dic;
    }
    internal Dictionary<int, int> GetRoofColorIdForId(int id) {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (int key in CarSchemeDict[id].roofColorDict.Keys) {
            if (key >= 0)
                dic.Add(key, CarSchemeDict[id].roofColorDict[key]);
        }
        return dic;
    }
    internal Color GetIsPliceCarBodyColor(int id) {
        // Reads the colour id stored under key -1.
        return ((ColorTable)TableManager.Instance.GetTableItem(Tables.Color, CarSchemeDict[id].bodyColorDict[-1])).TheColor;
    }
    internal Color GetIsPliceCarRoofColor(int id) {
        return ((ColorTable)TableManager.Instance.GetTableItem(Tables.Color, CarSchemeDict[id].roofColorDict[-1])).TheColor;
    }

    internal Color GetBodyColorId(int id, int index) {
        // The index maps through the car's scheme to a colour id, which is then resolved in the
        // Color table. A missing car id or index throws KeyNotFoundException.
        return ((ColorTable)TableManager.Instance.GetTableItem(Tables.Color, CarSchemeDict[id].bodyColorDict[index])).TheColor;
    }
    internal Color GetRoofColorId(int id, int index) {
        return ((ColorTable)TableManager.Instance.GetTableItem(Tables.Color, CarSchemeDict[id].roofColorDict[index])).TheColor;    }

    internal Color GetColorForId(int colorid) {
        return ((ColorTable)TableManager.Instance.GetTableItem(Tables.Color, colorid)).TheColor;
    }

    internal Texture2D GetPliceCarTextureForId(int id) {
        return CarTextureDict[id].plicetexture;
    }
    internal Texture2D GetNormalCarTextureForId(int id) {
        return CarTextureDict[id].normaltexture;
    }
}

/// <summary>
/// Parses strings like "0_3|1_5" into {0: 3, 1: 5}: entries split on '|', and each key and colour
/// id split on '_'. A malformed entry makes int.Parse throw, and a repeated key makes Add throw.
/// </summary>
public class ACarScheme {
    public Dictionary<int, int> bodyColorDict = new Dictionary<int, int>();
    public Dictionary<int, int> roofColorDict = new Dictionary<int, int>();
    public ACarScheme(string bodyNumbers, string roofNumbers) {
        string[] bodys = bodyNumbers.Split('|');
        foreach (var item in bodys) {
            var temps = item.Split('_');
            bodyColorDict.Add(int.Parse(temps[0]), int.Parse(temps[1]));
        }
        string[] roof = roofNumbers.Split('|');
        foreach (var item in roof) {
            var temps = item.Split('_');
            roofColorDict.Add(int.Parse(temps[0]), int.Parse(temps[1]));
        }
    }
}
/// <summary>
/// Holds the two textures loaded for one texture row.
/// </summary>
public class ACarTexture {
    public Texture2D plicetexture;
    public Texture2D normaltexture;
    public ACarTexture( Texture2D _plicetexture,  Texture2D _normaltexture) {
        this.plicetexture = _plicetexture;
        this.normaltexture = _normaltexture;
    }
}
