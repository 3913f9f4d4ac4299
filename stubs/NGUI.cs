// Stand-in for the NGUI plug-in's widgets: only the members that the game's scripts call. Nothing is drawn; the
// example prints the labels and buttons of the page shown. NGUI's camera sends "OnClick" to a clicked object.
using UnityEngine;

public class UIWidget : MonoBehaviour {
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount = 1;
}
