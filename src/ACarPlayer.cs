/*
 * The player's car adds a camera shake to the shared collision damage and has a boost ability on a
 * cooldown. The cooldown counts down every frame, and its progress is reported through
 * CDCallBacll.
 */
using System;
using UnityEngine;

internal class ACarPlayer : AGameRole
{
    private float speedUpCD;
    public float SpeedUpCD
    {
        get { return speedUpCD; }
        set
        {
            speedUpCD = value;
            // Reports readiness from 0 to 1. With a cooldown of 10 and 4 seconds left it passes
            // (10 - 4) / 10 = 0.6, and with none left it passes 1, so Init's reset to zero reports
            // the boost as ready.
            if (CDCallBacll != null) CDCallBacll((GameDefine.PlayerSpeedUpCD - speedUpCD) / GameDefine.PlayerSpeedUpCD);
        }
    }
    public Action<float> CDCallBacll;
    public override void OnCollisionEnter(Collision col)
    {
        base.OnCollisionEnter(col);
        MainCameraMove.Instance.Shake(1, transform.position);
    }
    public void StartGame()
    {
    }
    public void CloseLight()
    {
        var ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in ps)
        {
            item.gameObject.SetActive(false);
        }
        transform.Find("Effect_ChassisLamp").gameObject.SetActive(false);
    }
    internal override void Init()
    {
        base.Init();
        myType = PlayerType.Player;
        SpeedUpCD = 0;
    }
    public override void OnHPChanged()
    {
        base.OnHPChanged();
        // When HP reaches zero, renders the second child camera of the main camera once by hand.
        if (HP <= 0)
            Camera.main.transform.GetChild(1).GetComponent<Camera>().Render();
    }
    public override void Update()
    {
        base.Update();

        if (SpeedUpCD > 0)
        {
            SpeedUpCD -= Time.deltaTime;
        }
    }
    public void OnExClick()
    {
        SpeedUp();
        SpeedUpCD = GameDefine.PlayerSpeedUpCD;
    }
}
