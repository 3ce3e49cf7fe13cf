// Stand-in for the NGUI UI widgets the game's scripts use: labels, sprites, sliders, text inputs and the
// UI camera. Not NGUI; see README.md. Each is a component on a game object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = Color.white;
	public float fillAmount = 1f;
}

/// <summary>value and sliderValue are one value, from 0 to 1.</summary>
public class UISlider : MonoBehaviour
{
	public float value;
	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

/// <summary>Typing sets the text of its label.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string text { get { return label.text; } set { label.text = value; } }
}

public class UICamera : MonoBehaviour
{
	/// <summary>The camera that draws the UI.</summary>
	public static Camera currentCamera;
}
