/// <summary>
/// The scrolling plane above the play area.
/// </summary>
public class PlaneScrollerScriptTop : PlaneScrollerScript {
	public static PlaneScrollerScriptTop instance;

	void Awake () {
		instance = this;
	}
}
