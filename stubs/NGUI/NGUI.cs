// Stand-in for the NGUI plug-in: widgets that hold the value scripts set, and NGUITools.SetActive.
using UnityEngine;

public class UISlider : MonoBehaviour {
	public float value = 1f;
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public static class NGUITools {
	public static void SetActive (GameObject go, bool state) {
		go.SetActive(state);
	}
}
