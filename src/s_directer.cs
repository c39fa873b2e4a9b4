/*
 * Plain data record holding names, gold and rmb values, and three float stats.
 */
using UnityEngine;

public class s_directer  {
	public string m_name;
	public string m_show_name;
	public int m_gold;
	public int m_rmb;
	public float m_tili;
	public float m_jiqiao;
	public float m_pinghen;
}
