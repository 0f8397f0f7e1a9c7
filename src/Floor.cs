/*
 * Keeps a square of floor tiles around the target. The target's x and z, divided by floorSize and
 * rounded, give its cell. When the cell changes, tiles more than viewAbleCellDistance cells away
 * on any axis go back to the GameObjectManager pool, and missing tiles in the square around the
 * new cell are taken from the pool, placed, named and initialised. Tiles are stored by x, then y
 * (kept at 0), then z. GetFloorForPos looks up the tile under a world position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Floor : MonoBehaviour
{
    /// <summary>
    /// Integer cell coordinates, created fresh on each Update and compared field by field.
    /// </summary>
    public class PlayerCell
    {
        public int x, y, z;
        public PlayerCell(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
    public float floorSize;
    /// <summary>
    /// Radius in cells; 1 keeps a 3 by 3 block of 9 tiles.
    /// </summary>
    public int viewAbleCellDistance = 1;
    /// <summary>
    /// Until this is set, no tiles are built.
    /// </summary>
    internal Transform target;

    private Dictionary<int, Dictionary<int, Dictionary<int, GameObject>>> allFloor = 
        new Dictionary<int, Dictionary<int, Dictionary<int, GameObject>>>();
    /// <summary>
    /// Null until the first Update with a target, which forces the first build.
    /// </summary>
    PlayerCell lastCell = null;
    private GameObjectManager objectManager;
    public GameObject plane;
    private static Floor _instance;
    public static Floor Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
        // The pool is built from the plane prefab in Awake, so it exists before any Update builds
        // tiles.
        objectManager = new GameObjectManager(plane);
    }
    
    void Update()
    {
        if (target != null)
        {
            TargetPos();
        }
    }
    void TargetPos()
    {
        //计算玩家应该出现的格子  
        PlayerCell nowCell = new PlayerCell(
         Mathf.RoundToInt(target.position.x / floorSize),
         0,
         Mathf.RoundToInt(target.position.z / floorSize));  //floorSize为地图块大小。也可以用地图块的宽和高。未除就为int会取整数
        //当前玩家应该出现的格子和上一次出现的格子不一致了  
        bool hasChange = false;
        // Example: with floorSize 20, x = 29 gives 1.45, which rounds to cell 1, and x = 31 gives
        // 1.55, which rounds to cell 2.
        if (lastCell == null || nowCell.x != lastCell.x || nowCell.y != lastCell.y || nowCell.z != lastCell.z)
        {//当前玩家所在的格子坐标点：nowCell与上一次不同时,更新lastCell的坐标。
            hasChange = true;
            lastCell = nowCell;
        }
        if (hasChange)
        {
            //玩家站立的格子发生变化了
            //  玩家站立的格子的周围n个格子范围之外的地图块都应该被销毁。
            foreach (int k in allFloor.Keys)
            {
                foreach (int km in allFloor[k].Keys)
                {
                    // Iterates over a copy of the keys because tiles are removed from this
                    // dictionary inside the loop.
                    foreach (int km2 in new List<int>(allFloor[k][km].Keys))
                    {
                        // A tile is dropped if any axis differs by more than the radius; with
                        // radius 1 and the cell at x = 2, tiles at x = 0 go.
                        if (Mathf.Abs(k - nowCell.x) > viewAbleCellDistance || Mathf.Abs(nowCell.y - km) > viewAbleCellDistance || Mathf.Abs(nowCell.z - km2) > viewAbleCellDistance)
                        {
                            GameObject item = allFloor[k][km][km2];
                            // The tile is detached and returned to the pool before Clean runs on
                            // it.
                            item.transform.parent = null;
                            objectManager.DestoryObject(item);
                            item.GetComponent<ScenePart>().Clean();
                            // Emptied inner dictionaries stay and are reused by the ContainsKey
                            // checks below.
                            allFloor[k][km].Remove(km2);
                        }
                    }
                }
            }
        }

        //  玩家站立的格子的周围n个格子范围之内的地图块都应该出现，已经出现的地图
        if (lastCell == null || hasChange)
        {
            // Covers nowCell.x minus the radius through plus the radius inclusive, so 2r + 1
            // columns.
            for (int i = -viewAbleCellDistance + nowCell.x; i <= viewAbleCellDistance  + nowCell.x; i++)
            {
                if (!allFloor.ContainsKey(i))
                {
                    allFloor.Add(i, new Dictionary<int, Dictionary<int, GameObject>>());
                }

                int j = 0;
                {
                    if (!allFloor[i].ContainsKey(j))
                    {
                        allFloor[i].Add(j, new Dictionary<int, GameObject>());
                    }
                    for (int k = -viewAbleCellDistance + nowCell.z; k <= viewAbleCellDistance + nowCell.z; k++)
                    {
                        // Tiles that already exist stay; only missing cells get a new tile.
                        if (!allFloor[i][j].ContainsKey(k))
                        {
                            GameObject tempObj = objectManager.Creat();
                            allFloor[i][j].Add(k, tempObj);
                            tempObj.transform.parent = transform;
                            // Example: cell (2, 0, -1) with floorSize 20 is placed at (40, 0,
                            // -20).
                            tempObj.transform.position = new Vector3(i, j, k) * floorSize;
                            tempObj.name = i.ToString() + "_" + j.ToString() + "_" + k.ToString();
                            tempObj.GetComponent<ScenePart>().Init();
                        }
                    }
                }
            }
        }
    }

    public Transform GetFloorForPos(Vector3 Pos)
    {
        foreach (var  item in objectManager.inUse)
        {
            Vector3 itemPos = item.transform.position;

            // The bounds are open, so a point exactly on a tile border matches no tile; with no
            // match the method returns null.
            if (itemPos.x - floorSize / 2 < Pos.x && itemPos.x + floorSize / 2 > Pos.x &&
                itemPos.z - floorSize / 2 < Pos.z && itemPos.z + floorSize / 2 > Pos.z)
            {
                return item.transform;
            }
        }
        return null;
    }
}
