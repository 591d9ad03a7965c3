/// <summary>
/// The scrolling plane below the play area.
/// </summary>
public class PlaneScrollerScriptBottom : PlaneScrollerScript {
	public static PlaneScrollerScriptBottom instance;

	void Awake () {
		instance = this;
	}
}
