/// <summary>
/// Parses one comma-separated unlock row. Field 2 is the car ID and field 1 the car's unlock
/// condition. Fields 3 and 4 hold underscore-separated body and roof color conditions, and each
/// becomes an AColor indexed by its position; e.g. "A_B_C" gives colors 0, 1 and 2.
/// </summary>
public class UnlockTable : ATableBase {
	private ACar aCar;
	private AColor[] bodycolors;
	private AColor[] roofcolors;
	public UnlockTable(string config): base () {
		string[] configs = config.Split (new char[]{ ',' });
		this._ID = int.Parse (configs [2]);
		aCar = new ACar (configs [1], this._ID);
		string[] colors = configs [3].Split (new char[]{ '_' });
		bodycolors = new AColor[colors.Length];
		for (int i = 0; i < bodycolors.Length; i++) {
			bodycolors[i]=new AColor(_ID,i, colors[i],"body");
		}
		string[] roof = configs [4].Split (new char[]{ '_' });
		roofcolors = new AColor[roof.Length];
		for (int i = 0; i < roofcolors.Length; i++) {
			roofcolors[i]=new AColor(_ID,i, roof[i],"roof");
		}
		
	}

	public ACar Car {
		get {
			return aCar;
		}
	}

	public AColor[] BodyColors {
		get {
			return bodycolors;
		}
	}

	public AColor[] RoofColors {
		get {
			return roofcolors;
		}
	}



}
