/*
 * Title-screen controller. Start reads the daily-login record (tick, day of month, reward index)
 * from moto_login.dat, picks a random player name if none is set, and shows the reward panel when
 * it is due. award pays that day's gold, advances the index and writes the record back. The
 * buttons toggle panels, start single-player play through the loading scene, or queue messages.
 * Update sends the exit message on Android Escape/Home, and turns "show_more" messages into m_spa
 * = 1, which reveals m_net_start.
 */
using UnityEngine; 
using System.IO ;
using System;
public class login : MonoBehaviour {
	public GameObject m_seting;
	public GameObject m_about;
	public GameObject m_help;
	public GameObject m_net_start;
	public GameObject m_reward_panel;
	public GameObject m_login_panel;
	public UILabel m_player_id;
	public long m_time;
	public int m_reward;
	public int m_day = 1000;
	// Use this for initialization
	void Start () {
		sys.app.play_mus ("sound/mus_2");
	   FileStream fstream = new FileStream(Application.persistentDataPath + "//moto_login.dat",FileMode.OpenOrCreate,FileAccess.ReadWrite);
      BinaryReader br=new BinaryReader(fstream);   
            
      // If the file is empty, the defaults stay in place; since m_day 1000 never matches a day of
      // the month, the reward panel opens on the first launch.
      if(fstream.Length != 0){
		m_time =  br.ReadInt64();
        m_day = br.ReadInt32();
        m_reward = br.ReadInt32();
		}
      fstream.Close();
		if (sys.app.m_player_id.Length == 0) {
				sys.app.m_player_id = (string)sys.app.m_player_name [UnityEngine.Random.Range (0, sys.app.m_player_name.Count)];
		}
		m_player_id.text = sys.app.m_player_id;
		reward ();
	}
	
	void save(){
		Debug.Log(Application.persistentDataPath);
		 FileStream fstream = new FileStream(Application.persistentDataPath + "//moto_login.dat",FileMode.OpenOrCreate,FileAccess.ReadWrite);     
	      BinaryWriter bw=new BinaryWriter(fstream); 
		bw.Write(m_time);  
        bw.Write(m_day);
        bw.Write(m_reward);
      fstream.Close();
	}
	void reward(){
		// The index is capped at 6, the last of the seven day_0..day_6 slots.
		if (m_reward > 6)
			m_reward = 6;
		// If more than 2*24*3600 ticks have passed since the last claim, the streak restarts at
		// index 0. Otherwise a new day of the month opens the panel and keeps the index.
		if (sys.app.get_tick ()  - m_time > 2*24*3600) {
			m_reward = 0;
			m_reward_panel.SetActive(true);
			
		} else if (m_day != DateTime.Now.Day) {
		
			m_reward_panel.SetActive(true);
		}
		
		
		// This runs only while the panel is active: the current index's slot is fully opaque and
		// the others are dimmed to 0.2.
		for (int i=0; i<7 && m_reward_panel.activeSelf; i++) {
			GameObject obj = GameObject.Find ("day_" + i);
			if (m_reward == i) {
					
					obj.GetComponent<UIPanel>().alpha= 1;
			} else {
					obj.GetComponent<UIPanel>().alpha= 0.2f;
			}
		}
	}
	public void award()
	{
		
		sys.app.m_self_ranking = UnityEngine.Random.Range(60000,66666);
		sys.app.m_gold += int.Parse(sys.app.m_commons["day_reward_"+m_reward]);
		m_time = sys.app.get_tick ();
		m_day = System.DateTime.Now.Day;
		// The index advances after paying, so the next claim pays the following day's day_reward_
		// entry, up to the cap applied in reward.
		m_reward ++;
		save ();
		sys.app.save ();
		m_reward_panel.SetActive(false);
	}
	public void help()
	{
		m_help.SetActive(true);	
	}
	public void about()
	{
		m_about.SetActive(true);	
	}
	public void end()
	{
		s_message msg = new s_message ();
		msg.m_type = "moto_send";
		msg.m_ints.Add (101);
		sys.app.m_message.Add (msg);
	}
	public void review()
	{
		s_message msg = new s_message ();
		msg.m_type = "review";
		sys.app.m_message.Add (msg);
	}
	public void show_leader()
	{
		s_message msg = new s_message ();
		msg.m_type = "show_leader";
		sys.app.m_message.Add (msg);
	}
	public void hide_login()
	{
		save();
		m_login_panel.SetActive (false);
	}
	public void show_login()
	{
		
		s_message msg = new s_message ();
		msg.m_type = "moto_send";
		msg.m_ints.Add (102);
		sys.app.m_message.Add (msg);
	}
	public void hide_seting()
	{
		m_about.SetActive(false);	
		m_help.SetActive(false);	
		m_seting.SetActive(false);
	}
	public void seting()
	{
		m_seting.SetActive(true);	
		Debug.Log("显示设置");
	}
	public void net_start()
	{
		if (m_player_id.text.Length != 0) {
			sys.app.m_player_id = m_player_id.text;		
		}
		save ();
		m_login_panel.SetActive(false);
	}
	public void single_start()
	{
		sys.app.m_network = 0;
		sys.app.m_load_name = "select";
		save();
		Application.LoadLevel("loading");
	}
	// Update is called once per frame
	void Update () {
		 if (Application.platform == RuntimePlatform.Android) {
				if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Home)) {
						end ();	
				}
		 }
		if(sys.app.m_spa == 1 && !m_net_start.activeSelf){
			
			m_net_start.SetActive(true);
		}
		// i advances only when nothing is removed, so a removal never skips the message that moves
		// into slot i.
		for(int i=0;i<sys.app.m_message.Count;)
		{
			s_message msg = sys.app.m_message[i] as s_message;	
        	if (msg.m_type == "show_more") {
        				 sys.app.m_spa = 1;
       					sys.app.m_message.RemoveAt (i);	
   				 }else{
					i++;
					}
	
		
		}
	}
}
