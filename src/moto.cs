using UnityEngine;

/// <summary>
/// 车手。m_player_id 为 0 的是玩家。
/// </summary>
public class moto : MonoBehaviour {
	public int m_player_id;
	public float m_speed;
	public int m_item_id;
	public float m_release_time; // 道具使用时间
	void Start () {
		autodrome.GetInstance ().m_motos.Add (gameObject);
	}
}
