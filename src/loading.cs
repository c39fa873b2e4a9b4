/*
 * Loading screen that shows a random tip from tip0..tip11 and fills the bar at twice the elapsed
 * seconds. After sys.app.m_load_time it resets that wait to 0.5 s and loads the scene named in
 * m_load_name.
 */
using UnityEngine;

public class loading : MonoBehaviour {
	float time;
	public Texture2D[] animations;
	int nowFram;
	AsyncOperation async;
	public UISprite m_prograss;
	public UILabel m_tip;
	// Use this for initialization
	void Start () {
		time = 0.0f;
		int tip_id = Random.Range (0, 12);
		m_tip.text = sys.app.m_commons["tip"+tip_id];
	
	}
	
	// Update is called once per frame
	void Update () {
		if (time < sys.app.m_load_time) {
			time += Time.deltaTime;
				m_prograss.fillAmount = time * 2;
		}else 
		{
			sys.app.m_load_time = 0.5f;
			Debug.Log ("loading..." + sys.app.m_load_name);
			Application.LoadLevel (sys.app.m_load_name);
		}
	}
}
