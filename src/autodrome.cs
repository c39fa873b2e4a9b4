/*
 * Registers itself in Awake as the one instance that GetInstance returns, keeps the list riders
 * add themselves to, and on update_item shows sys.app's three item counts in its labels.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 赛场管理。比赛场景唯一，醒来时登记自己。
/// </summary>
public class autodrome : MonoBehaviour {
	static autodrome m_instance;
	public ArrayList m_motos = new ArrayList(); // 车手的 GameObject
	public UILabel m_bomb_num;
	public UILabel m_missile_num;
	public UILabel m_upspeed_num;
	void Awake () {
		m_instance = this;
	}
	public static autodrome GetInstance () {
		return m_instance;
	}
	/// <summary>
	/// 显示道具数量
	/// </summary>
	public void update_item () {
		m_bomb_num.text = sys.app.m_item_0.ToString ();
		m_missile_num.text = sys.app.m_item_1.ToString ();
		m_upspeed_num.text = sys.app.m_item_2.ToString ();
	}
}
