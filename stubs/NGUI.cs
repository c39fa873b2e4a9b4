// Stand-in for NGUI's widgets, not NGUI itself: what the game's scripts set on them, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	float m_fill = 1;
	/// <summary>Kept within 0..1, as NGUI does.</summary>
	public float fillAmount { get { return m_fill; } set { m_fill = System.Math.Clamp(value, 0, 1); } }
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1;
}
