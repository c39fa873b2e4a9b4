/*
 * Moto data record holding names, animation, speed, controllability, force, and gold and rmb
 * values.
 */
using UnityEngine;

public class s_moto  {
	public string m_name;
	public string m_show_name;
	public string m_anim;
	public float m_speed;
	public float m_controllability;
	public float m_force;
	public int  m_gold;
	public int m_rmb;
}
