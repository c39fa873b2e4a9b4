/*
 * On pickup, an entering moto receives item m_item_id, where 4 becomes a random 1–3, plus a
 * whole-number release time of 5–9.
 */
using UnityEngine;

public class item_trigger : MonoBehaviour {
	public int m_item_id;
	void OnTriggerEnter(Collider other)
	{
			
			int id = m_item_id;
			if (id == 4) {
					id = Random.Range (1, 4);
			}
			if (other.gameObject.GetComponent<moto> ().m_player_id == 0) {
					sys.app.play_sound ("sound/car3d_fang");
			}
			other.gameObject.GetComponent<moto> ().m_item_id = id;
			other.gameObject.GetComponent<moto> ().m_release_time = Random.Range (5, 10);//使用时间
			Debug.Log ("道具" + m_item_id);	
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
