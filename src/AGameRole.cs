/*
 * A car in play, player or enemy, with hit points, collision damage, stun, a timed boost, an
 * invulnerable mode and, in snake mode, a chain of Body segments. SetBody and SetPlayGameModel
 * prepare the car for the current mode, and ChangeBody grows or shrinks the chain through a pooled
 * BodyManager. LateUpdate drags the segments along a trail of points laid behind the head. Damage
 * from OnCollisionEnter or Body triggers goes through the HP setter, which stuns the car, updates
 * its look and, at zero, pools it, scatters pickups and fires OnDeath once.
 */
using System.Collections.Generic;
using UnityEngine;

internal class AGameRole : AEntity, IItemAchieve
{
    private CarMovement _carMovement;


    internal void ADDBody()
    {
        ChangeBody(bodys.Count + 1);
    }


    public CarMovement CarMovement
    {
        get
        {
            if (_carMovement == null)
            {
                _carMovement = GetComponent<CarMovement>();
            }
            return _carMovement;
        }
    }
    private CarModel carModel;
    public CarModel CarModel
    {
        get
        {
            if (carModel == null)
            {
                carModel = GetComponent<CarModel>();
            }
            return carModel;
        }
    }

    [SerializeField]
    protected PlayerType myType;
    public PlayerType MyType { get { return myType; } }

    GameEvent onDeath;
    protected float maxcollisionTime;


   

    [SerializeField]
    int hp = 3;
    [SerializeField]
    int HPMax = 3;
    bool isSpeedUp;
    float speedTime;

    bool unDamaged;
    float Mass;
    internal GameEvent<float> OnCollision;
    [SerializeField]
    float defence;
    bool isStun;
    private float stunTime;
    int bodyColorID;
    int roofColorID;
    /// <summary>
    /// Only a real change calls OpenUnDamaged or CloseUnDamaged, so a repeated true cannot
    /// overwrite the saved mass with 10000.
    /// </summary>
    public bool UnDamaged
    {
        get => unDamaged;
        private set
        {
            if (unDamaged != value)
            {
                unDamaged = value;
                if (unDamaged)
                {
                    OpenUnDamaged();
                }
                else
                {
                    CloseUnDamaged();
                }
            }
        }
    }
    /// <summary>
    /// Trail of head positions for the segments, newest at index 0, spaced lenth apart.
    /// </summary>
    List<Vector3> headPathList = new List<Vector3>();
    List<float> headQuaterList = new List<float>();
    List<Body> bodys = new List<Body>();
    internal int GetBodyCount()
    {
        return bodys.Count;
    }
    /// <summary>
    /// False only in snake mode; the result goes to HurtEffect along with the health fraction.
    /// </summary>
    public bool Texiao()
    {
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                return true;
            case PlayGameModel.Snake:
                return false;
        }
        return true;
    }

    public int HP
    {
        get
        {
            // Reads as clamped to 0..HPMax, while the setter stores the raw value, so hp itself
            // can go below zero or above HPMax.
            return Mathf.Max(0, Mathf.Min(HPMax, hp));
        }
        set
        {
            // Any drop below the stored value stuns the car, including the HP -= HP kill.
            if (hp > value)
                IsStun = true;
            hp = value;
            OnHPChanged();
            CarModel.HurtEffect(hp * 1f / HPMax, Texiao());
            if (hp <= 0)
            {
                // OnDeath is copied and cleared before anything else, so it fires at most once. It
                // is invoked last, after the car is pooled and its drops are spawned.
                GameEvent dieEvent = OnDeath;
                OnDeath = null;
                DestroyEntity();
                DeathForCollision();
                if (dieEvent != null) dieEvent();
            }
            // Runs on every change, death included, with the raw fraction: 2 of 3 gives 0.667.
            if (OnCollision != null) OnCollision(hp * 1f / HPMax);
        }
    }
    public virtual void OnHPChanged()
    {
    }
    public bool IsStun
    {
        get { return isStun; }
        set
        {
            // Stunning disables CarMovement for 0.5 s, counted down in Update. The timer is set
            // only when the state actually changes, so a hit while already stunned does not extend
            // it.
            if (isStun != value)
            {
                CarMovement.enabled = !value;
                stunTime = 0.5f;
                isStun = value;
            }
        }
    }
    public Body BodyModel;
    float lenth;
    internal GameEvent OnDeath
    {
        get { return onDeath; }
        set { onDeath = value; }
    }
    EntityManager bodyManager;
    internal EntityManager BodyManager
    {
        get
        {
            if (bodyManager == null)
            {
                bodyManager = new EntityManager(BodyModel);
            }
            return bodyManager;
        }
    }
    public void SetPlayGameModel(PlayGameModel playGameModel)
    {
        Debug.Log(playGameModel);
        // Normal mode clears the chain and refills HP. Snake mode gives the current player 5
        // segments and other cars 5 to 7, since the integer Random.Range excludes 8.
        switch (playGameModel)
        {
            case PlayGameModel.Normal:
                ChangeBody(0);
                Debug.Log(transform + "-----++++++++" + HPMax);
                HP = HPMax;
                break;
            case PlayGameModel.Snake:
                // SetBody calls back into this method; the recursion stops because SetBody assigns
                // BodyModel before the call in snake mode.
                if (BodyModel == null) SetBody();
                if (this == PlayerInfo.Instance.CurretPlayer)
                {
                    ChangeBody(5);
                }
                else
                {
                    ChangeBody(UnityEngine.Random.Range(5, Mathf.Max(5, 8)));
                }
                // In snake mode any single hit kills. The field is set first so that the switch is not
                // taken for damage and does not stun.
                hp = 1;
                HP = 1;
                break;
        }
        if (GetComponentInChildren<ProbeTrigger>()) GetComponentInChildren<ProbeTrigger>().Init();
    }

    public void SetBody()
    {
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                break;
            case PlayGameModel.Snake:
                // Colours the segment template from the colours saved for this car's id, so
                // segments created from it afterwards share them.
                var mTable = (BodyTable)TableManager.Instance.GetTableItem(Tables.Body, CarModel.id);
                var bodyColorID = GameSave.Instance.GetBodyColor(CarModel.id);
                var roofColorID = GameSave.Instance.GetRoofColor(CarModel.id);
                mTable.Body.SetColor(bodyColorID, roofColorID);
                BodyModel = mTable.Body;
                // Segment spacing is one and a half times the collider depth: a depth of 2 gives
                // 3.
                lenth = BodyModel.GetComponent<BoxCollider>().size.z * 1.5f;
                break;
        }
        SetPlayGameModel(GameSave.Instance.PlayGameModel);
    }
    /// <summary>
    /// Grows by creating segments under the scene object named Bodys at the head's pose, or shrinks
    /// by destroying from the tail. From 3 segments, ChangeBody(1) loops 3 - 1 = 2 times over the
    /// fixed count of a copy.
    /// </summary>
    public void ChangeBody(int value)
    {
        if (bodys.Count == 0 && value == 0) return;
        if (value > bodys.Count)
        {
            int count = value - bodys.Count;
            for (int i = 0; i < count; i++)
            {
                Body body = (Body)BodyManager.Creat(GameObject.Find("Bodys").transform, transform.position, transform.eulerAngles);
                bodys.Add(body);
            }
        }
        else
        {
            List<Body> bs = new List<Body>(bodys);
            for (int i = 0; i < bs.Count - value; i++)
            {
                Debug.Log(bodys.Count);
                bodys[bodys.Count - 1].DestroyEntity();
                bodys.RemoveAt(bodys.Count - 1);
            }
        }
        Debug.Log(transform + "" + value + "" + bodys.Count);
    }

    internal bool ContainBody(Body body)
    {
        return bodys.Contains(body);
    }
    private void FixedUpdate()
    {
    }
    private void LateUpdate()
    {
        // Segments follow only once a segment template exists, that is after snake setup.
        if (BodyModel == null) return;
        if (headPathList.Count == 0)
        {
            headPathList.Add(transform.position);
        }
        // Whenever the head is more than lenth from the newest point, points are laid toward it
        // lenth apart. With lenth 3 and a 7 unit move, points at 3 and 6 are added, and the head
        // sits 1 past the newest.
        Vector3 lenghVec = transform.position - headPathList[0];
        float length = lenth;

        while (length < lenghVec.magnitude)
        {
            headPathList.Insert(0, headPathList[0] + lenghVec.normalized * lenth);
            length += lenth;
        }
        if (headPathList.Count > 2)
        {
            // Fraction of the next spacing already covered, 1 / 3 in that example. Each segment i
            // sits that far from point i + 1 toward point i, so the chain slides smoothly between
            // inserted points.
            float lerpValue = (transform.position - headPathList[0]).magnitude / lenth;

            for (int i = 0; i < bodys.Count; i++)
            {
                int pointId = i + 1;
                if (pointId >= headPathList.Count - 1)
                {
                    bodys[i].transform.position = headPathList[headPathList.Count - 1];
                }
                else
                    bodys[i].transform.position = Vector3.Lerp(headPathList[pointId], headPathList[pointId - 1], lerpValue);
                if (pointId <= 1)
                {
                    bodys[i].transform.LookAt(transform, Vector3.up);
                }
                else
                    bodys[i].transform.LookAt(bodys[i - 1].transform, Vector3.up);
            }
            // Only bodys.Count + 2 points are kept, enough for every segment and its lerp partner.
            if (bodys.Count + 2 < headPathList.Count)
            {
                headPathList.RemoveRange(bodys.Count + 2, headPathList.Count - (bodys.Count + 2));
            }
        }
    }
    internal void SetUnDamaged(bool isUnDamaged)
    {
        UnDamaged = isUnDamaged;
    }
    internal override void Init()
    {
        // Ending any stun re-enables CarMovement, and the invulnerability effects start hidden.
        IsStun = false;
        foreach (var item in CarModel.UnDamageEffect)
        {
            item.SetActive(false);
        }

    }
    internal void SetConfig(int hpMax, float def)
    {
        HPMax = hpMax;
        defence = def;
    }

    public virtual void Update()
    {
        if (isSpeedUp)
        {
            // Takes back the 30 added by SpeedUp after a little over one second; isSpeedUp keeps
            // the bonus from stacking.
            speedTime += Time.deltaTime;
            if (speedTime > 1)
            {
                speedTime = 0f;
                isSpeedUp = false;
                GetComponent<CarMovement>().maxVelocity.zUp -= 30f;
            }
        }
        if (IsStun)
        {
            if (stunTime > 0)
            {
                stunTime -= Time.deltaTime;
            }
            else
            {
                IsStun = false;
            }
        }
    }

    public void DeathForCollision()
    {
        switch (GameSave.Instance.PlayGameModel)
        {
            case PlayGameModel.Normal:
                EffectManager.Instance.Creat(2, transform.position, transform.eulerAngles);
                var pos = transform.position;
                // Normal mode scatters EnemyDeathReward pickups of type 0 at random bearings 1 to
                // 10 units away, skipping spots where no floor is found.
                for (int i = 0; i < GameDefine.EnemyDeathReward; i++)
                {
                    Vector3 targetPos = pos + Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0) * (Vector3.forward * UnityEngine.Random.Range(1f, 10f));
                    var tans = Floor.Instance.GetFloorForPos(targetPos);
                    if (tans)
                    {
                        AItem item = ItemManager.Instance.Creat(0, tans, targetPos, Vector3.zero);
                        if (item != null) item.SetTween();
                    }
                }
                break;
            case PlayGameModel.Snake:
                // Snake mode drops a type 2 pickup at each segment, then removes the chain and
                // clears the trail so a later spawn starts fresh.
                foreach (var body in bodys)
                {
                    Vector3 targetPos = body.transform.position;
                    var tans = Floor.Instance.GetFloorForPos(targetPos);
                    if (tans)
                    {
                        AItem item = ItemManager.Instance.Creat(2, tans, targetPos, Vector3.zero);
                        if (item != null) item.SetTween();
                    }
                }
                ChangeBody(0);
                headPathList.Clear();
                headQuaterList.Clear();
                EffectManager.Instance.Creat(0, transform.position, transform.eulerAngles);
                break;
        }
    }
    public void OnDisable()
    {
        // Takes this car off the current player's probe list and clears its trails before the
        // object is reused.
        if (PlayerInfo.Instance.CurretPlayer != null)
            PlayerInfo.Instance.CurretPlayer.GetComponentInChildren<ProbeTrigger>().enemylists.Remove(this);
        TrailRenderer[] tr = transform.GetComponentsInChildren<TrailRenderer>(true);
        foreach (var tr1 in tr)
        {
            tr1.Clear();
        }
    }
    public virtual void SpeedUp()
    {
        if (!isSpeedUp)
        {
            GetComponent<CarMovement>().maxVelocity.zUp += 30f;
            isSpeedUp = true;
        }
    }
    public virtual void RecoveryHp()
    {
        Debug.Log(transform + "--------------" + HP + "---------------" + GameDefine.HEAL_POINT);

        HP += GameDefine.HEAL_POINT;
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody)
        {
            AGameRole role = collision.rigidbody.GetComponent<AGameRole>();
            if (role && !UnDamaged)
            {

                // Damage is DAMAGE_POINT × armour × impulse × massShare, rounded. Defence lowers
                // armour, but never below 0.05, and massShare is the other car's share of the
                // total mass. With defence 0.5, equal masses, an impulse equal to Damage_Impulse
                // and a DAMAGE_POINT of 4, this gives round(4 × 0.5 × 1 × 0.5) = 1.
                float armour = Mathf.Max(0.05f, 1 - defence);
                float massShare = (1 - CarMovement.Rigidbody.mass / (CarMovement.Rigidbody.mass + collision.rigidbody.mass));
                float impulse = collision.impulse.magnitude / GameDefine.Damage_Impulse;
                int hpValue = Mathf.RoundToInt(GameDefine.DAMAGE_POINT * armour * impulse * massShare);
                Debug.Log(transform + "--------------" + HP + "---------------" + hpValue);
                // Hitting an invulnerable player takes all remaining HP. Otherwise the damage is
                // skipped while this car is stunned.
                if (role.unDamaged && role is ACarPlayer)
                {
                    HP -= HP;
                }
                else if (!IsStun)
                {
                    HP -= hpValue;
                }
            }
        }
    }
    internal void OnDestroyC()
    {
        ChangeBody(0);
    }
    private void OpenUnDamaged()
    {
        // Saves the real mass for CloseUnDamaged, then makes the car so heavy that anything it
        // hits gets a massShare near 1 while its own is near 0.
        Mass = GetComponent<Rigidbody>().mass;
        GetComponent<Rigidbody>().mass = 10000;
        foreach (var item in CarModel.UnDamageEffect)
        {
            item.SetActive(true);
        }
        var ani = CarModel.UnDamageEffect[1].GetComponent<Animation>();
        ani.Play("Effect_Charge01_1");
    }
    private void CloseUnDamaged()
    {
        GetComponent<Rigidbody>().mass = Mass;

        CarModel.UnDamageEffect[0].SetActive(false);
        var ani = CarModel.UnDamageEffect[1].GetComponent<Animation>();
        ani.Play("Effect_Charge01_3");
    }
    private void PlayOver()
    {
        foreach (var item in CarModel.UnDamageEffect)
        {
            item.SetActive(false);
        }
    }
}
