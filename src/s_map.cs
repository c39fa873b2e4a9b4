/*
 * Map data record: names, asset-name strings, NPC count, gold, reward, rounds and an untyped
 * performance list.
 */
using UnityEngine;
using System.Collections;
public class s_map {
	public string m_name;
	public string m_show_name;
	public string m_point;
	public string m_swa;
	public string m_minmap;
	public int m_npc_moto;
	public int m_gold;
	public int m_reward;
	public int m_round;
	public ArrayList m_performance = new ArrayList ();
}
