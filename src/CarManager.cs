/*
 * Loads a comma-separated car list once, on first use of Instance, and maps each numeric id to the
 * prefab named in the second field under Prefab/.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarManager
{

    private static CarManager _instance;
    private TextAsset text;
    private Dictionary<int, ACarPlayer> playerCars = new Dictionary<int, ACarPlayer>();

    private CarManager()
    {
        Init();
    }
    public static CarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CarManager();
            }
            return _instance;
        }
    }
    private void Init()
    {
        text = Resources.Load<TextAsset>("Text/CarsFile");
        string[] lines = text.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in lines)
        {
            Debug.Log(item);
            string[] result = item.Split(',');
            // A repeated id makes Dictionary.Add throw, and a non-numeric first field makes
            // int.Parse throw.
            playerCars.Add(int.Parse(result[0]), Resources.Load<ACarPlayer>("Prefab/" + result[1]));
            Debug.Log(result[1]);
        }
    }
    internal ACarPlayer GetAPlayerCar(int id)
    {
        // An id that is not in the file throws KeyNotFoundException.
        return playerCars[id];
    }
}
