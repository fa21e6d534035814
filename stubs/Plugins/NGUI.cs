// Stand-in for NGUI: widgets that hold the sprite name, text, input or toggle value the game sets or reads.
using UnityEngine;

public class UISprite : MonoBehaviour { public string spriteName; }

public class UILabel : MonoBehaviour { public string text = ""; }

// what is typed shows in the input's label
public class UIInput : MonoBehaviour
{
	public UILabel label;
	string text = "";
	public string value { get { return text; } set { text = value; if (label != null) label.text = value; } }
}

public class UIToggle : MonoBehaviour { public bool value; }
