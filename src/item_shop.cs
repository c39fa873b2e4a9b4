/*
 * Shop panel that lets the player switch between a gold pane and an rmb pane. A gold purchase
 * costs m_item_game, increments one of three item counters in sys.app, and saves; it then closes
 * the panel and refreshes autodrome's item display. An rmb purchase only queues a "moto_send"
 * message on sys.app.m_message, carrying code 13, 14 or 15.
 */
using UnityEngine;

public class item_shop : MonoBehaviour {
	public GameObject m_rmb ;
	public GameObject m_gold;
	public int m_item_game = 1200;
	void show_rmb()
	{
		m_gold.SetActive(false);
		m_rmb.SetActive (true);
	}
	void show_gold()
	{
		m_gold.SetActive(true);
		m_rmb.SetActive (false);
	}
	void gold_buy_bomb()
	{
		// The check is strict, so a balance exactly equal to the price (1200 by default) cannot
		// buy. The panel hides whether or not the purchase happened.
		if (sys.app.m_gold > m_item_game) {
				sys.app.m_gold -= m_item_game;
				sys.app.m_item_0 ++;
				sys.app.save();
				
		}
		hide ();
		update_item ();
	}
	void gold_buy_missile()
	{
		if (sys.app.m_gold > m_item_game) {
				sys.app.m_gold -= m_item_game;
				sys.app.m_item_1 ++;
				sys.app.save();
				
		}
		hide ();
		update_item ();
	}
	void gold_buy_upspeed()
	{
		if (sys.app.m_gold > m_item_game) {
				sys.app.m_gold -= m_item_game;
				sys.app.m_item_2 ++;
				sys.app.save();
		}
		hide ();
		update_item ();
	}
	void update_item()
	{
		autodrome.GetInstance().update_item ();
	}
	void rmb_buy_bomb(){
		s_message mesg = new s_message ();
		mesg.m_type = "moto_send";
		mesg.m_ints.Add (14);
		sys.app.m_message.Add (mesg);
		
	}
	void rmb_buy_missile()
	{
		s_message mesg = new s_message ();
		mesg.m_type = "moto_send";
		mesg.m_ints.Add (13);
		sys.app.m_message.Add (mesg);
	}
	void rmb_buy_upspeed(){
		s_message mesg = new s_message ();
		mesg.m_type = "moto_send";
		mesg.m_ints.Add (15);
		sys.app.m_message.Add (mesg);
	}
	
	void hide()
	{
		gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
