/*
 * Drives a timed loading screen and then builds the car-selection scene. LoadAssets runs the
 * LoadMain coroutine on the lazily created singleton object. The coroutine loads the table data
 * while reporting a growing progress value, then instantiates one display copy of each car in the
 * car table, strips its driving parts and applies the saved skin. It hands the cars to CameraMove
 * before signalling completion through onFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理
/// </summary>
internal class AssetsManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    private static AssetsManager instance;
    /// <summary>
    /// 是否加载完毕
    /// </summary>
    private bool loaded;

    public AssetsManager() { }

    public static AssetsManager Instance
    {
        get
        {
            // The first access creates a new GameObject carrying this component, so callers never
            // need one placed in the scene.
            if (instance == null)
            {
                GameObject managerObject = new GameObject("AssetsManager");
                instance = managerObject.AddComponent<AssetsManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    public void LoadAssets(GameEvent<float> showProgress, GameEvent onFinish)
    {
        StartCoroutine(LoadMain(showProgress, onFinish));
    }

    /// <summary>
    /// 加载主流程
    /// </summary>
    private IEnumerator LoadMain(GameEvent<float> showProgress, GameEvent onFinish)
    {
        float p = 0;

        // Each step runs once per 0.1 s. A step that calls TableManager.Load adds 0.1 to progress,
        // and a step where the table already exists adds 0.05. For example, if the first load
        // succeeds, p reads 0.1, 0.15, 0.2 and so on, and loaded is set on the step after p
        // reaches 1. Since loaded is a field, a second call skips this loop.
        while (!loaded)
        {
            if (p < 1)
            {
                if (TableManager.Instance == null)
                {
                    TableManager.Load();
                    p += 0.1f;
                }
                else
                {
                    p += 0.05f;
                }
            }
            else
            {
                loaded = true;
            }

            showProgress(p);
            yield return new WaitForSeconds(0.1f);
        }

        GameObject choiceCar = Instantiate(Resources.Load<GameObject>("Prefab/Scene/ChoiceCar"));
        List<Transform> carList = new List<Transform>();
        var ids = TableManager.Instance.GetTableIDs(Tables.Car);
        foreach (var id in ids)
        {
            var carT = (CarTable)TableManager.Instance.GetTableItem(Tables.Car, id);
            var car = carT.Model;
            car = Instantiate(car, choiceCar.transform.Find("Cars"));
            var model = car.GetComponent<CarModel>();
            // The copy is for display only, so movement, collision and trails are switched off.
            Destroy(car.GetComponent<CarMovement>());
            car.GetComponent<Collider>().enabled = false;
            var trails = model.GetComponentsInChildren<TrailRenderer>(true);
            foreach (var t in trails)
            {
                t.enabled = false;
            }

            int bodyColorId = GameSave.Instance.GetBodyColor(id);
            int roofColorId = GameSave.Instance.GetRoofColor(id);

            Color roof = new Color(0.03137255f, 0.08627451f, 0.13333334f);
            // Roof colour id 0 gives a fully transparent roof colour; any other id uses the fixed
            // colour above.
            if (roofColorId == 0)
                roof = new Color(0, 0, 0, 0);
            model.SetBodyColor(bodyColorId, SkinManager.Instance.GetBodyColorId(model.id, bodyColorId));
            model.SetRoofColor(SkinManager.Instance.GetRoofColorId(model.id, roofColorId), roof);
            model.SetTexture(SkinManager.Instance.GetNormalCarTextureForId(model.id));

            car.SetActive(true);

            var chassisLight = car.transform.Find("Effect_ChassisLamp");
            chassisLight.gameObject.SetActive(false);

            var body =   car.transform.GetChild(0);
            body.GetChild(2).gameObject.SetActive(false);
            body.GetChild(3).gameObject.SetActive(false);

            carList.Add(car.transform);
        }
        CameraMove.Instance.cars = carList;
        CameraMove.Instance.SortCar();
        choiceCar.SetActive(false);
        onFinish();
    }
}
