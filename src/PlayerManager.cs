/*
 * Builds and hands out the player's car. On first use it creates one EntityManager per
 * player-attribute row, each from a hidden, configured copy of that row's car model. Creat takes a
 * car from that manager and applies the saved body and roof colours. It adds a probe range if
 * needed, makes the car the current player, and points the floor and camera at it before raising
 * OnCreatPlayer. Destory raises OnDestroyplayer and tears the car down. CreatCarFormID hands out a
 * bare car without any of this setup.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 玩家管理器
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public void Init() {
    }

    private static PlayerManager _instance;
    /// <summary>
    /// 全局访问入口
    /// </summary>
    internal static PlayerManager Instance
    {
        get
        {
            return _instance;
        }
    }


    private Dictionary<int, EntityManager> managers;

    internal GameEvent OnCreatPlayer;
    internal GameEvent OnDestroyplayer;

    internal Dictionary<int, EntityManager> Managers
    {
        get
        {
            // Built lazily, so the table data is read only on first access.
            if (managers == null)
            {
                managers = new Dictionary<int, EntityManager>();
                foreach (var item in TableManager.Instance.GetTableIDs(Tables.PlayerAttribute))
                {
                    PlayerTable playerTable = (PlayerTable)TableManager.Instance.GetTableItem(Tables.PlayerAttribute, item);
                    CarTable carTable = (CarTable)TableManager.Instance.GetTableItem(Tables.Car, playerTable.CarID);


                    // Each template is a hidden instance under this manager. Its police light is
                    // switched off, an ACarPlayer is added, and the row's speed, acceleration,
                    // deceleration and turn values plus the normal texture are applied, so every
                    // copy starts with them.
                    GameObject temp = Instantiate(carTable.Model, transform);
                    temp.transform.Find("Car_Body01/PoliceLight").gameObject.SetActive(false);
                    ACarPlayer player = temp.AddComponent<ACarPlayer>();
                    player.SetConfig(GameDefine.PLAYER_MAX_HP, playerTable.Defence);
                    AMovement movement = temp.GetComponent<AMovement>();
                    movement.maxVelocity = new AMovement.Direction(playerTable.MaxVelocity);
                    movement.accelerate = new AMovement.Direction(playerTable.Aecelerate);
                    movement.decelerate = new AMovement.Direction(playerTable.Decelerate);
                    movement.maxTurnAngularVelocity = new AMovement.Direction( playerTable.MaxTurnAncularVelocity);
                    player.CarModel.SetTexture(SkinManager.Instance.GetNormalCarTextureForId(player.CarModel.id));
                    temp.SetActive(false);
                    managers.Add(item, new EntityManager(player));
                }
            }
            return managers;
        }
    }

    private void Awake()        
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private void Update() {
    }

    #region public
    internal ACarPlayer Creat(int id, Vector3 position, Vector3 angles) 
    {
        // These are the saved colour indices for this car. A roof value of 0 also selects a
        // transparent roof specular instead of the dark gray.
        int body = GameSave.Instance.GetBodyColor(id);
        int roof = GameSave.Instance.GetRoofColor(id);
        ACarPlayer tempc = 
            (ACarPlayer)(Managers[id].Creat(transform, position, angles));
        // Instantiate names copies with a "(Clone)" suffix, so this check adds the probe range
        // only once per car object.
        if (!tempc.transform.Find("ProbeRange(Clone)")) {
            Instantiate(Resources.Load<GameObject>("Prefab/Scene/ProbeRange"), tempc.transform);
        }
        // The car is the current player before SetBody, so its probe is set up as the player's.
        PlayerInfo.Instance.CurretPlayer = tempc;
        tempc.SetBody();
        // Roof specular of RGB 8, 22, 34 out of 255.
        Color gray = new Color(8 / 255f, 22 / 255f, 34 / 255f);
        if (roof == 0) {
            gray = new Color(0,0,0,0);
        }
        tempc.CarModel.SetBodyColor(body, SkinManager.Instance.GetBodyColorId(tempc.CarModel.id, body));
        tempc.CarModel.SetRoofColor(SkinManager.Instance.GetRoofColorId(tempc.CarModel.id, roof), gray);

        // Floor and camera both follow the new car.
        Floor.Instance.target = tempc.transform;
        MainCameraMove.Instance.target = tempc.gameObject;
        // Clears the probe trigger once the car is placed and coloured.
        tempc.GetComponentInChildren<ProbeTrigger>().Clear();

        if (OnCreatPlayer != null) {
            OnCreatPlayer();
        }
        return tempc;
    }
    /// <summary>
    /// 创建玩家
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rotation"></param>
    internal ACarPlayer Creat(int id, Vector3 position, Vector3 angles, Vector3 velocity) 
    {
        // Zeroes linear and angular velocity, so the car starts at rest wherever it was placed.
        ACarPlayer temp = Creat(id, position, angles);
        temp.CarMovement.Rigidbody.velocity = Vector3.zero;
        temp.CarMovement.Rigidbody.angularVelocity = Vector3.zero;
        return temp;
    }
    /// <summary>
    /// 销毁玩家
    /// </summary>
    internal void Destory(ACarPlayer entity)
    {
        // The event fires before the car's own teardown runs.
        if (OnDestroyplayer != null) {
            OnDestroyplayer();
        }
        entity.OnDestroyC();
        entity.DestroyEntity();
    }
    /// <summary>
    /// 产生车模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    internal ACarPlayer CreatCarFormID(int id) {
        // Gives a car at the origin under this manager, with none of Creat's colour, camera or
        // event setup.
        return (ACarPlayer)Managers[id].Creat(transform,  Vector3.zero, Vector3.zero);
    }
    /// <summary>
    /// 产生车模型
    /// </summary>
    /// <param name="id"></param>
    /// <param name="trans"></param>
    /// <returns></returns>
    internal ACarPlayer CreatCarFormID(int id, Transform trans) {
        return (ACarPlayer)Managers[id].Creat(trans, Vector3.zero, Vector3.zero);
    }
    #endregion
}
