/*
 * A scene singleton that pools AI cars, one pool per table id for each game mode. Each pool's
 * template is built lazily on first access: the car model is instantiated under the manager, given
 * ACarEnemy and AIController, configured from an attribute table, coloured and deactivated. Creat
 * picks the pool for the current mode and readies the car, and Destory returns it. OnCreatACar and
 * OnDestroyACar let listeners track spawns and removals.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    static EnemyManager _instance;
    internal static EnemyManager Instance { get { return _instance; } }
    private Dictionary<int, EntityManager> normalManagers;
    private Dictionary<int, EntityManager> snakeManagers;

    /// <summary>
    /// In normal mode the templates come from the enemy attribute table, with police lights on,
    /// ENEMY_MAX_HP and police colours.
    /// </summary>
    internal Dictionary<int, EntityManager> NormalManagers
    {
        get
        {
            if (normalManagers == null)
            {
                normalManagers = new Dictionary<int, EntityManager>();
                foreach (var id in TableManager.Instance.GetTableIDs(Tables.EnemyAttribute))
                {
                    var enemyTable = (EnemyTable)TableManager.Instance.GetTableItem(Tables.EnemyAttribute, id);
                    GameObject prefab = ((CarTable)TableManager.Instance.GetTableItem(Tables.Car, enemyTable.CarID)).Model;
                    prefab = Instantiate(prefab, transform);
                    var enemy = prefab.AddComponent<ACarEnemy>();
                    prefab.AddComponent<AIController>();

                    // Expects every car model used to have Car_Body01/PoliceLight; Transform.Find
                    // returns null otherwise and this line throws.
                    prefab.transform.Find("Car_Body01/PoliceLight").gameObject.SetActive(true);

                    enemy.SetConfig(GameDefine.ENEMY_MAX_HP, enemyTable.Defence);
                    AMovement movement = prefab.GetComponent<AMovement>();
                    movement.maxVelocity = new AMovement.Direction(enemyTable.MaxVelocity);
                    movement.accelerate = new AMovement.Direction(enemyTable.Aecelerate);
                    movement.decelerate = new AMovement.Direction(enemyTable.Decelerate);
                    movement.maxTurnAngularVelocity = new AMovement.Direction(enemyTable.MaxTurnAncularVelocity);

                    enemy.CarModel.SetBodyColor(SkinManager.Instance.GetIsPliceCarBodyColor(enemyTable.CarID));
                    enemy.CarModel.SetRoofColor(SkinManager.Instance.GetIsPliceCarRoofColor(enemyTable.CarID), new Color(8.0f / 255, 22.0f / 255, 34.0f / 255));
                    enemy.CarModel.SetTexture(SkinManager.Instance.GetPliceCarTextureForId(enemy.CarModel.id));

                    // The template is kept inactive and registered as its pool's model.
                    prefab.SetActive(false);
                    normalManagers.Add(id, new EntityManager(enemy));
                }
            }
            return normalManagers;
        }
    }
    /// <summary>
    /// In snake mode the templates come from the player attribute table instead, with police lights
    /// off, PLAYER_MAX_HP and the colours saved for each car.
    /// </summary>
    internal Dictionary<int, EntityManager> SnakeManagers
    {
        get
        {
            if (snakeManagers == null)
            {
                snakeManagers = new Dictionary<int, EntityManager>();
                foreach (var id in TableManager.Instance.GetTableIDs(Tables.PlayerAttribute))
                {
                    var playerTable = (PlayerTable)TableManager.Instance.GetTableItem(Tables.PlayerAttribute, id);
                    GameObject prefab = ((CarTable)TableManager.Instance.GetTableItem(Tables.Car, playerTable.CarID)).Model;
                    prefab = Instantiate(prefab, transform);
                    prefab.transform.Find("Car_Body01/PoliceLight").gameObject.SetActive(false);
                    var enemy = prefab.AddComponent<ACarEnemy>();
                    prefab.AddComponent<AIController>();

                    enemy.SetConfig(GameDefine.PLAYER_MAX_HP, playerTable.Defence);
                    AMovement movement = prefab.GetComponent<AMovement>();
                    movement.maxVelocity = new AMovement.Direction(playerTable.MaxVelocity);
                    movement.accelerate = new AMovement.Direction(playerTable.Aecelerate);
                    movement.decelerate = new AMovement.Direction(playerTable.Decelerate);
                    movement.maxTurnAngularVelocity = new AMovement.Direction(playerTable.MaxTurnAncularVelocity);

                    int bodyid = GameSave.Instance.GetBodyColor(playerTable.CarID);
                    int roofid = GameSave.Instance.GetRoofColor(playerTable.CarID);
                    enemy.CarModel.SetBodyColor(bodyid, SkinManager.Instance.GetBodyColorId(playerTable.CarID, bodyid));
                    enemy.CarModel.SetRoofColor(SkinManager.Instance.GetRoofColorId(playerTable.CarID, roofid), Color.clear);
                    enemy.CarModel.SetTexture(SkinManager.Instance.GetNormalCarTextureForId(playerTable.CarID));

                    prefab.SetActive(false);
                    snakeManagers.Add(id, new EntityManager(enemy));
                }
            }
            return snakeManagers;
        }
    }
    /// <summary>
    /// Returns a cast copy of the pool's in-use list, so callers can destroy cars while looping
    /// over it. An id missing from the table throws.
    /// </summary>
    internal List<ACarEnemy> InUseCars(int id)
    {
        List<ACarEnemy> datas = null;
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                datas = NormalManagers[id].inUse.ConvertAll<ACarEnemy>((AEntity aEntity) => { return (ACarEnemy)aEntity; });
                break;
            case PlayGameModel.Snake:
                datas = SnakeManagers[id].inUse.ConvertAll<ACarEnemy>((AEntity aEntity) => { return (ACarEnemy)aEntity; });
                break;
        }
        return datas;
    }
    internal GameEvent OnDestroyACar;
    internal GameEvent OnCreatACar;
    private void Awake()
    {
        // Only the first instance becomes Instance; later ones stay in the scene but are not
        // reachable through it.
        if (_instance == null)
        {
            _instance = this;
        }
    }
    internal ACarEnemy Creat(int id, Vector3 position, Vector3 angles)
    {
        ACarEnemy car = null;
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                car = (ACarEnemy)NormalManagers[id].Creat(transform, position, angles);
                break;
            case PlayGameModel.Snake:
                car = (ACarEnemy)SnakeManagers[id].Creat(transform, position, angles);
                // Instantiate names the copy ProbeRange(Clone), so this lookup adds the probe only
                // on a car's first use and reuses it afterwards.
                if (!car.transform.Find("ProbeRange(Clone)"))
                {
                    Instantiate(Resources.Load<GameObject>("Prefab/Scene/ProbeRange"), car.transform);
                }
                // The probe is cleared on every spawn, not only the first.
                car.GetComponentInChildren<ProbeTrigger>().Clear();
                break;
        }
        // SetBody applies the current mode to the car, resetting its segments and HP, so a reused
        // car starts whole.
        car.SetBody();
        // Zeroed so the car starts at rest.
        car.CarMovement.Rigidbody.angularVelocity = Vector3.zero;
        car.CarMovement.Rigidbody.velocity = Vector3.zero;
        if (OnCreatACar != null) OnCreatACar();
        return car;
    }
    internal ACarEnemy Creat(int id, Vector3 position, Vector3 angles, Vector3 velocity)
    {
        return Creat(id, position, angles);
    }
    /// <summary>
    /// Fires OnDestroyACar first, then removes the car's segments before returning the car to its
    /// pool.
    /// </summary>
    internal void Destory(ACarEnemy entity)
    {
        if (OnDestroyACar != null) OnDestroyACar();
        entity.OnDestroyC();
        entity.DestroyEntity();
    }
    internal void DestoryAll()
    {
        // Goes through every pool of the current mode. Each InUseCars call returns a copy, so
        // Destory can shrink the live list during the loop.
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                foreach (var id in NormalManagers.Keys)
                {
                    foreach (var en in InUseCars(id))
                        Destory(en);
                }
                break;
            case PlayGameModel.Snake:
                foreach (var id in SnakeManagers.Keys)
                {
                    foreach (var en in InUseCars(id))
                        Destory(en);
                }
                break;
        }
    }
    /// <summary>
    /// Cars taken from the pool but inactive in the hierarchy are not counted.
    /// </summary>
    internal int GetActiveCount(int id)
    {
        int count = 0;
        foreach (var item in InUseCars(id))
        {
            if (item.gameObject.activeInHierarchy) count++;
        }
        return count;
    }
}
