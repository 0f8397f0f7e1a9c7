/*
 * Row types for the game's data tables, each built from one comma-separated text line whose first
 * column is the row id. Constructors parse the columns, split some further on '|', and load
 * referenced assets from Resources. Body and car rows instantiate their prefab once under a shared
 * root object and keep it inactive as a template. A bad number makes a parse call throw, and too
 * few columns throw IndexOutOfRangeException.
 */
using System;
using UnityEngine;
/// <summary>
/// 抽象表格
/// </summary>
public abstract class ATableBase {
    /// <summary>
    /// Set by each subclass constructor from column 0.
    /// </summary>
    protected int _ID;
    /// <summary>
    /// id,可以看成是在表格中位置
    /// </summary>
    public int ID {
        get {
            return _ID;
        }
    }
}

public class BodyTable : ATableBase {
    internal Body Body;
    static GameObject root;
    /// <summary>
    /// Columns are the id, then a prefab name under Prefab/Body/.
    /// </summary>
    public BodyTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        Body cTemp = Resources.Load<Body>("Prefab/Body/" + temps[1]);
        Body = GameObject.Instantiate(cTemp, Root.transform);
        // The instantiated copy, not the loaded asset, gets the row id on both its CarModel and
        // Body components.
        Body.GetComponent<CarModel>().id = _ID;
        Body.gameObject.SetActive(false);
        Body.id = _ID;
    }

    public static GameObject Root {
        get {
            // Unity's overloaded bool check also treats a destroyed root as missing, so a new one
            // is made.
            if (!root) {
                root = new GameObject("BodyTable");
            }
            return BodyTable.root;
        }
    }
}
public class CarTable : ATableBase {
    private GameObject model;
    static GameObject root;
    /// <summary>
    /// Columns are the id, then a prefab path under Prefab/.
    /// </summary>
    public CarTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        var temp = Resources.Load<GameObject>("Prefab/" + temps[1]);
        model = GameObject.Instantiate(temp, Root.transform);
        // The stored model carries the row id in its CarModel and stays inactive as a template.
        model.GetComponent<CarModel>().id = _ID;
        model.SetActive(false);
    }

    public static GameObject Root {
        get {
            if (!root) {
                root = new GameObject("CarTable");
            }
            return CarTable.root;
        }
    }

    public GameObject Model {
        get {
            return model;
        }
    }
}

public class ColorTable : ATableBase {
    private Color color;
    /// <summary>
    /// Reads lines shaped like "id,h|s|v|a". Hue in degrees is divided by 360 and the other three
    /// by 255. For example, "4,180|255|255|128" gives HSV (0.5, 1, 1), which is cyan, with alpha of
    /// about 0.5.
    /// </summary>
    public ColorTable(String colorStr) {
        string[] temps = colorStr.Split(',');
        string[] colors = temps[1].Split('|');
        _ID = int.Parse(temps[0]);

        color = Color.HSVToRGB(float.Parse(colors[0]) / 360, float.Parse(colors[1]) / 255, float.Parse(colors[2]) / 255);
        color.a = float.Parse(colors[3]) / 255;
    }

    public Color TheColor {
        get {
            return color;
        }
    }
}
public class EnemyTable : ATableBase {
    int carID;
    float[] maxVelocity;
    float[] aecelerate;
    float[] decelerate;
    float[] maxTurnAncularVelocity;
    float defence;
    /// <summary>
    /// Columns are the id, the car id, four '|'-separated float lists (max velocity, acceleration,
    /// deceleration, max turn angular velocity), then defence. For example,
    /// "5,2,10|12,1|2,3,4,30,0.5" gives MaxVelocity [10, 12], Aecelerate [1, 2] and Defence 0.5.
    /// Each list is as long as its number of pieces.
    /// </summary>
    public EnemyTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        carID = int.Parse(temps[1]);

        string[] temps2 = temps[2].Split('|');
        maxVelocity = new float[temps2.Length];
        for (int i = 0; i < maxVelocity.Length; i++) {
            maxVelocity[i] = float.Parse(temps2[i]);
        }

        string[] temps3 = temps[3].Split('|');
        aecelerate = new float[temps3.Length];
        for (int i = 0; i < aecelerate.Length; i++) {
            aecelerate[i] = float.Parse(temps3[i]);
        }

        string[] temps4 = temps[4].Split('|');
        decelerate = new float[temps4.Length];
        for (int i = 0; i < decelerate.Length; i++) {
            decelerate[i] = float.Parse(temps4[i]);
        }

        string[] temps5 = temps[5].Split('|');
        maxTurnAncularVelocity = new float[temps5.Length];
        for (int i = 0; i < maxTurnAncularVelocity.Length; i++) {
            maxTurnAncularVelocity[i] = float.Parse(temps5[i]);
        }

        defence = float.Parse(temps[6]);
    }

    public float[] MaxVelocity {
        get {
            return maxVelocity;
        }
    }

    public float[] Aecelerate {
        get {
            return aecelerate;
        }
    }

    public float[] Decelerate {
        get {
            return decelerate;
        }
    }

    public float[] MaxTurnAncularVelocity {
        get {
            return maxTurnAncularVelocity;
        }
    }

    public int CarID {
        get {
            return carID;
        }
    }

    public float Defence {
        get {
            return defence;
        }
    }
}

public class PlayerTable : ATableBase {
    int carID;
    float[] maxVelocity;
    float[] aecelerate;
    float[] decelerate;
    float[] maxTurnAncularVelocity;
    float defence;
    /// <summary>
    /// Same column layout as EnemyTable. PlayerManager wraps each list in a movement direction and
    /// uses CarID to choose the car model.
    /// </summary>
    public PlayerTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        carID = int.Parse(temps[1]);

        string[] temps2 = temps[2].Split('|');
        maxVelocity = new float[temps2.Length];
        for (int i = 0; i < maxVelocity.Length; i++) {
            maxVelocity[i] = float.Parse(temps2[i]);
        }

        string[] temps3 = temps[3].Split('|');
        aecelerate = new float[temps3.Length];
        for (int i = 0; i < aecelerate.Length; i++) {
            aecelerate[i] = float.Parse(temps3[i]);
        }

        string[] temps4 = temps[4].Split('|');
        decelerate = new float[temps4.Length];
        for (int i = 0; i < decelerate.Length; i++) {
            decelerate[i] = float.Parse(temps4[i]);
        }

        string[] temps5 = temps[5].Split('|');
        maxTurnAncularVelocity = new float[temps5.Length];
        for (int i = 0; i < maxTurnAncularVelocity.Length; i++) {
            maxTurnAncularVelocity[i] = float.Parse(temps5[i]);
        }

        defence = float.Parse(temps[6]);
    }

    public float[] MaxVelocity {
        get {
            return maxVelocity;
        }
    }

    public float[] Aecelerate {
        get {
            return aecelerate;
        }
    }

    public float[] Decelerate {
        get {
            return decelerate;
        }
    }

    public float[] MaxTurnAncularVelocity {
        get {
            return maxTurnAncularVelocity;
        }
    }

    public int CarID {
        get {
            return carID;
        }
    }

    public float Defence {
        get {
            return defence;
        }
    }
}
public class SchemeTable : ATableBase {
    private ACarScheme carScheme;
    /// <summary>
    /// Columns are the id, the body scheme string and the roof scheme string, which ACarScheme
    /// parses.
    /// </summary>
    public SchemeTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        carScheme = new ACarScheme(temps[1], temps[2]);
    }

    public ACarScheme CarScheme {
        get {
            return carScheme;
        }
    }
}
public class TaskTable : ATableBase {
    private ATask task;

    public TaskTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        // Column 4 picks the task type, from "1" to "5". Any other value leaves task null, and the
        // SetTask call below then throws.
        switch(temps[4]) {
            case "1":
                task = new ActiveTask();
                break;
            case "2":
                task = new MoneyTask();
                break;
            case "3":
                task = new ComboTask();
                break;
            case "4":
                task = new WealthTask();
                break;
            case "5":
                task = new ActiveForNoUseItemTask();
                break;
        }
        // Passes columns 1 and 2 as text, column 3 as an integer and column 5 as text.
        task.SetTask(temps[1], temps[2], int.Parse(temps[3]),temps[5]);
    }

    public ATask Task {
        get {
            return task;
        }
    }
}
public class TextureTable : ATableBase {
    private Texture2D plicetexture;
    private Texture2D normaltexture;

    /// <summary>
    /// Column 1 names the normal texture and column 2 the plice one, both under
    /// Texture/MainTexture/. Resources.Load returns null for a missing name.
    /// </summary>
    public TextureTable(String config) {
        string[] temps = config.Split(',');
        _ID = int.Parse(temps[0]);
        plicetexture = Resources.Load<Texture2D>("Texture/MainTexture/" + temps[2]);
        normaltexture = Resources.Load<Texture2D>("Texture/MainTexture/" + temps[1]);
    }

    public Texture2D PliceTexture {
        get {
            return plicetexture;
        }
    }

    public Texture2D NormalTexture {
        get {
            return normaltexture;
        }
    }


}
