/*
 * Acts as the persistent controller of the game. On start it sizes the unlock and score lists with
 * defaults, reads the XML resource tables into template lists and a key/value dictionary, restores
 * saved progress from a binary file, and then asks load_scene for "login". Other code reaches it
 * through sys.app and queues s_message objects in m_message; Update passes that queue to message()
 * every frame, which forwards some entries to the iOS or Android side through moto_send. m_mass
 * and m_time form a refill timer that adds one unit per 30 minutes up to 10 and is kept across
 * sessions by save and load.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// 主游戏类。程序主控。
/// </summary>
public class main_game : MonoBehaviour {
	/// <summary>
	/// Bound from the process itself ("__Internal"); moto_send calls it only when the platform is
	/// IPhonePlayer.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "ios_send")] 
	public static extern int ios_send(int type, int val);
	public int m_select_moto = 0;
	public int m_select_dir = 0;
	public int m_select_map = 0;
	public int m_controller = 0;
	public int m_shijiao = 0;
	public int m_nandu = 0;
	public long m_time = 0;
	public int m_score = 0;
	public AudioSource m_play_sound;
	public AudioSource m_play_mus;
	public float m_now_score = 0;
	public int m_now_gold = 0;
	public int m_now_ranking = 0;
	public int m_self_ranking = 0;
	public int m_network = 0;
	public int m_review_num = 0;
	public string m_player_id = "";
	public int m_spa = 0;
	/// <summary>
	/// These counts set both the list lengths built in Start and how many records load and save
	/// expect, so changing one misaligns every field after it in an existing save file.
	/// </summary>
	private int m_autodrome_num=6;
	private int m_moto_num=66;
	private int m_direct_num=66;
	/// <summary>
	/// Entries are boxed values, and save unboxes them with (int) or (float), so each list must
	/// keep exactly that element type or the cast throws InvalidCastException.
	/// </summary>
	public ArrayList m_autodrome=new ArrayList(); // 跑道是否开启
	public ArrayList m_top_score=new ArrayList(); // 跑道最高分
	public ArrayList m_top_star=new ArrayList(); // 跑道星数
	public ArrayList m_moto=new ArrayList(); // 摩托是都购买
	public ArrayList m_dir=new ArrayList(); // 车手是都购买
	public int m_sound=1;
	/// <summary>
	/// Only a fresh install keeps this default, because load overwrites it from the save file
	/// whenever that file has data.
	/// </summary>
	public int m_gold=30000;
	public int m_mass=10;
	public int m_item_0=3;
	public int m_item_1=3;
	public int m_item_2=3;
	public ArrayList m_t_moto=new ArrayList(); // 摩托
	public ArrayList m_t_map=new ArrayList(); // 地图
	public ArrayList m_t_directer=new ArrayList(); // 玩家
	public ArrayList m_message=new ArrayList ();
	public string m_load_name="login";
	public int m_ad=1;
	public float m_load_time=2.6f;
	public ArrayList m_player_name=new ArrayList(); // 玩家姓名
	public ArrayList m_temp_player_name=new ArrayList(); // 玩家姓名
	// 以下是共用参数定义
	public Dictionary<string,string> m_commons=new Dictionary<string,string>();
	/// <summary>
	/// Set only on Android in Start, and moto_send only calls jo on that platform.
	/// </summary>
	AndroidJavaClass jc = null;
	AndroidJavaObject jo=null;
	/// <summary>
	/// 初始化。读取游戏数据、战网数据，初始化获得奖杯功能。
	/// </summary>
	void Start () {
		// Assigned first because load and save reach this object through sys.app.
		sys.app = this;
		if(Application.platform == RuntimePlatform.Android)
		{
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		}
		for(int i=0;i<m_autodrome_num;i++){
			m_autodrome.Add (0);
			m_top_score.Add (0.0f);
			m_top_star.Add (0);
		}
		for(int i=0;i<m_moto_num;i++){
			m_moto.Add (0);
		}
		for(int i=0;i<m_direct_num;i++){
			m_dir.Add (0);
		}
		// Index 0 of each list is owned from the start, so a fresh save has one motorcycle, one
		// driver and one track available.
		m_moto[0]=1;
		m_dir[0]=1;
		m_autodrome[0]=1;
		m_select_moto = 0;
		m_select_dir = 0;
		m_mass = 10;
		// Keeps this object and all of its state alive when load_scene changes scenes.
		DontDestroyOnLoad (gameObject);
		// Must run after the lists are filled, since load writes into them by index.
		load ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Authentication completes asynchronously and reports its result to HandleAuthenticated.
		Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	#region 

	void HandleAuthenticated(bool success) {
		Debug.Log("*** HandleAuthenticated: success = " + success);

		// The friend and achievement loads that follow only write their results to the log.
		if (success == true) {
			Social.localUser.LoadFriends(HandleFriendsLoaded);
			
			Social.LoadAchievements(HandleAchievementsLoaded);
			Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);
		}
	}
	
	void HandleFriendsLoaded(bool success) {
		Debug.Log("*** HandleFriendsLoaded: success = " + success);
		
		foreach (IUserProfile friend in Social.localUser.friends) {
			Debug.Log("*   friend = " + friend.ToString());
		}
	}
	
	void HandleAchievementsLoaded(IAchievement[] achievements) {
		Debug.Log("*** HandleAchievementsLoaded");
		
		foreach (IAchievement achievement in achievements) {
			Debug.Log("*   achievement = " + achievement.ToString());
		}
	}
	
	void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) {
		Debug.Log("*** HandleAchievementDescriptionsLoaded");
		
		foreach (IAchievementDescription achievementDescription in achievementDescriptions) {
			Debug.Log("*   achievementDescription = " + achievementDescription.ToString());
		}
	}

	/// <summary>
	/// Does nothing when the user is not authenticated; ReportScore, ShowAchievements and
	/// ShowLeaderboard follow the same rule.
	/// </summary>
	public void ReportProgress(string achievementId, double progress) {
		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}
	
	void HandleProgressReported(bool success) {
		Debug.Log("*** HandleProgressReported: success = " + success);
	}
	
	public void ShowAchievements() {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}
	}
	
	public void ReportScore(string leaderboardId,long score)
	{
		Debug.Log("提交分数");
		if (Social.localUser.authenticated) {
			Social.ReportScore(score, leaderboardId, HandleScoreReported);
		}

	}
	
	public void HandleScoreReported(bool success) {
		Debug.Log("*** HandleScoreReported: success = " + success);
	}
	
	public void ShowLeaderboard() {
		Debug.Log("显示积分榜");
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}
	}
#endregion
	/// <summary>
	/// 获取时间
	/// </summary>
	/// <returns>time.</returns>
	public long get_tick(){
		// Ticks count 100-nanosecond units, so dividing by 10,000,000 gives whole seconds of local
		// time; m_time and the refill timer are measured in these seconds.
		return DateTime.Now.Ticks/10000000L;
	}
	/// <summary>
	/// 获取min：sec
	/// </summary>
	/// <returns>The time text.</returns>
	/// <param name="time">Time.</param>
	public string get_time_text(int time){
		// For example, time 3725 gives 3725/60 = 62, and 62%60 = 2, so "02", plus seconds "05",
		// which yields "02:05"; whole hours are dropped.
		string min=(time/60%60).ToString();
		if(min.Length<2){
			min="0"+min;
		}
		string sec=(time%60).ToString();
		if(sec.Length<2){
			sec="0"+sec;
		}
		return min+":"+sec;
	}

	public string get_time_text_min(float time){
		string min=((int)(time/60)%60).ToString();
		if(min.Length<2){
			min="0"+min;
		}
		string sec=((int)time%60).ToString();
		if(sec.Length<2){
			sec="0"+sec;
		}
		// For example, 73.456 gives "01", then 73%60 = 13, then (int)7345.6 % 100 = 45, which
		// yields "01:13:45"; the last field is hundredths of a second.
		string ms=((int)(time*100)%100).ToString();
		if(ms.Length<2){
			ms="0"+ms;
		}
		return min+":"+sec+":"+ms;
	}
	/// <summary>
	/// 序列化读取游戏分数和本地排名
	/// </summary>
	void read_score(){
		// The file holds two Int32 values, m_score then m_self_ranking; when the file is empty,
		// both fields keep their current values.
		FileStream fs = new FileStream(Application.persistentDataPath+"//moto_score.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader br=new BinaryReader(fs);
		
		if (fs.Length>0) {
            m_score = br.ReadInt32();
			m_self_ranking = br.ReadInt32();
        }
		fs.Close();
	}
	/// <summary>
	/// 序列化储存橙游戏分数和本地排名
	/// </summary>
	void write_score(){
		FileStream fs = new FileStream(Application.persistentDataPath+"//moto_score.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter brw=new BinaryWriter(fs);
		// The write order must match the read order in read_score.
		brw.Write (m_score);
		brw.Write(m_self_ranking);
		fs.Close();
	}
	/// <summary>
	/// 策划数据读取。
	/// </summary>
	void load(){
		XmlDocument doc=new XmlDocument();
		
		
		TextAsset ti=Resources.Load("t_moto") as TextAsset ;
		// GetAttribute returns an empty string for a missing attribute, so a missing numeric
		// attribute makes int.Parse or float.Parse throw and stops the whole load.
		doc.LoadXml(ti.text);
		XmlElement rootElement=doc.DocumentElement;
		XmlNodeList root_list=rootElement.SelectNodes("moto");
		foreach(XmlElement ele in root_list){
			s_moto sm=new s_moto();
			sm.m_controllability=float.Parse(ele.GetAttribute("controllability"));
			sm.m_speed=float.Parse(ele.GetAttribute("speed"));
			sm.m_force=float.Parse(ele.GetAttribute("force"));
			sm.m_gold=int.Parse(ele.GetAttribute("gold"));
			sm.m_name=ele.GetAttribute("name");
			sm.m_show_name=ele.GetAttribute("show_name");
			sm.m_anim=ele.GetAttribute("anim");
			sm.m_rmb=int.Parse(ele.GetAttribute("rmb"));
			Debug.Log("摩托模板"+sm.m_name);
			m_t_moto.Add(sm);
		}
		
		ti=Resources.Load("t_map") as TextAsset ;
		doc.LoadXml(ti.text);
		rootElement=doc.DocumentElement;
		root_list=rootElement.SelectNodes("map");
		foreach(XmlElement ele in root_list){
			s_map sm=new s_map();
			sm.m_show_name=ele.GetAttribute("name_show");
			sm.m_name=ele.GetAttribute("name");
			sm.m_point=ele.GetAttribute("point");
			sm.m_swa=ele.GetAttribute("swa");
			sm.m_npc_moto=int.Parse(ele.GetAttribute("npc_moto"));
			sm.m_gold=int.Parse(ele.GetAttribute("gold"));
			sm.m_reward=int.Parse(ele.GetAttribute("reward"));
			sm.m_minmap=ele.GetAttribute("min_map");
			sm.m_round=int.Parse(ele.GetAttribute("round"));
			XmlNodeList list=ele.SelectNodes("performance");
			foreach(XmlElement ele1 in list){
				// Adds the values in document order, one per performance child element.
				sm.m_performance.Add(float.Parse(ele1.GetAttribute("value")));
			}
			Debug.Log("地图模板"+sm.m_name);
			m_t_map.Add(sm);
		}
		
		ti=Resources.Load("t_directer") as TextAsset ;
		doc.LoadXml(ti.text);
		rootElement=doc.DocumentElement;
		root_list=rootElement.SelectNodes("directer");
		foreach(XmlElement ele in root_list){
			s_directer sm=new s_directer();
			sm.m_name=ele.GetAttribute("name");
			sm.m_show_name=ele.GetAttribute("show_name");
			sm.m_gold=int.Parse(ele.GetAttribute("gold"));
			sm.m_rmb=int.Parse(ele.GetAttribute("rmb"));
			sm.m_tili=float.Parse(ele.GetAttribute("tili"));
			sm.m_jiqiao=float.Parse(ele.GetAttribute("jiqiao"));
			sm.m_pinghen=float.Parse(ele.GetAttribute("pinghen"));
			Debug.Log("车手模板"+sm.m_name);
			m_t_directer.Add(sm);
		}
		
		ti=Resources.Load("t_common") as TextAsset ;
		doc.LoadXml(ti.text);
		rootElement=doc.DocumentElement;
		root_list=rootElement.SelectNodes("common");
		foreach(XmlElement ele in root_list){
			
			Debug.Log("共用参数"+ele.GetAttribute("key")+"="+ele.GetAttribute("value"));
			m_commons.Add(ele.GetAttribute("key"),ele.GetAttribute("value"));
			
		}
		
		print (Application.persistentDataPath);
		// The layout read below must match save() field for field and type for type.
		FileStream fs = new FileStream(Application.persistentDataPath+"//savemoto518.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader br=new BinaryReader(fs);
		
		// On first run the defaults set up in Start are written out, which creates the save file.
		if (fs.Length == 0) {
			fs.Close();
			save();
		}
		else {
			m_select_moto=br.ReadInt32();
			m_select_dir=br.ReadInt32();
			m_select_map=br.ReadInt32();
			m_controller=br.ReadInt32();
			m_sound=br.ReadInt32();
			m_shijiao=br.ReadInt32();
			m_gold=br.ReadInt32();
			m_mass=br.ReadInt32();
			m_time=br.ReadInt64();
			m_nandu=br.ReadInt32();
			m_item_0=br.ReadInt32();
			m_item_1=br.ReadInt32();
			m_item_2=br.ReadInt32();
			// Reads the length-prefixed string written by BinaryWriter.Write(string) in save.
			m_player_id=br.ReadString();
			for(int i=0;i<m_autodrome_num;i++){
				m_autodrome[i]=br.ReadInt32();
				m_top_score[i]=br.ReadSingle();
				m_top_star[i]=br.ReadInt32();
			}
			for(int i=0;i<m_moto_num;i++){
				m_moto[i]=br.ReadInt32();
			}
			for(int i=0;i<m_direct_num;i++){
				m_dir[i]=br.ReadInt32();
			}

		}
		fs.Close();
		read_score();
		TextAsset names=Resources.Load("player_name") as TextAsset;
		String name="";
		// Splits the text on CR or LF and keeps only pieces longer than one character, so "\r\n"
		// pairs add no empty names; for example, "Tom\r\nA\n" yields only "Tom".
		for(int i=0;i<names.text.Length;i++){
			if(names.text[i]=='\r'||names.text[i]=='\n'){
				if(name.Length>1){
					m_player_name.Add(name);
				}
				name="";
				continue;
			}
			name+=names.text[i];
		}
		// Counts whole 30-minute periods since m_time. For example, m_time 3700 seconds in the
		// past gives 3700/1800 = 2, so m_mass gains 2 and m_nandu loses 2, floored at 0; Update
		// clamps m_mass to 10 afterwards.
		long mass=(get_tick()-m_time)/(30*60);
		m_mass+=(int)mass;
		m_nandu-=(int)mass;
		if(m_nandu<0){
			m_nandu=0;
		}

		// Sound is switched on at every launch whatever value was saved.
		m_sound=1;
		// message() handles this on the first Update and calls moto_send(100, 0); in the Windows
		// editor it is echoed back to receive("100"), which sets m_sound to 0.
		s_message message=new s_message();
		message.m_type="moto_send";
		message.m_ints.Add(100);
		sys.app.m_message.Add(message);
		load_scene("login");
	}
	/// <summary>
	/// 加载场景
	/// </summary>
	/// <param name="name">场景名字.</param>
	public void load_scene(string name){
		// The requested name is stored in m_load_name, and the fixed scene "loading" is loaded in
		// its place.
		m_load_name=name;
		Application.LoadLevel("loading");
	}
	/// <summary>
	/// 序列化储存全局变量
	/// </summary>
	public void save(){

		// The layout is 12 Int32 values with m_time as an Int64 between m_mass and m_nandu, then
		// the player id string, then 6 × (int, float, int), then 66 + 66 ints.
		FileStream fs = new FileStream(Application.persistentDataPath+"//savemoto518.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter brw=new BinaryWriter(fs);
		brw.Write(m_select_moto);
		brw.Write(m_select_dir);
		brw.Write(m_select_map);
		brw.Write(m_controller);
		brw.Write(m_sound);
		brw.Write(m_shijiao);
		brw.Write(m_gold);
		brw.Write(m_mass);
		brw.Write(m_time);
		brw.Write(m_nandu);
		brw.Write(m_item_0);
		brw.Write(m_item_1);
		brw.Write(m_item_2);
		brw.Write(sys.app.m_player_id);
		for(int i=0;i<m_autodrome_num;i++){
			brw.Write((int)m_autodrome[i]);
			brw.Write((float)m_top_score[i]);
			brw.Write((int)m_top_star[i]);
		}
		for(int i=0;i<m_moto_num;i++){
			brw.Write((int)m_moto[i]);
		}
		for(int i=0;i<m_direct_num;i++){
			brw.Write((int)m_dir[i]);
		}
		Debug.Log("储存记录");
		fs.Close();
		// Each save also rewrites the score file.
		write_score();
	}
	/// <summary>
	/// 播放声效
	/// </summary>
	/// <param name="name">音频名字.</param>
	public void play_sound(string name){
		// m_sound mutes sound effects only; play_mus does not check it.
		if(m_sound==0){
			return;
		}
		AudioClip ac=Resources.Load(name) as AudioClip;
		m_play_sound.clip=ac;
		m_play_sound.Play();
	}
	/// <summary>
	/// 播放音乐
	/// </summary>
	/// <param name="name">音频名字.</param>
	public void play_mus(string name){
		AudioClip ac=Resources.Load(name) as AudioClip;
		m_play_mus.clip=ac;
		m_play_mus.Play();
	}
	
	//--------------IOS与Android交互  使用插件 插件名  AppleBridge.m/.h与 MetroJavaCode.cs-------------------
	/// <summary>
	/// IOS与Android开放交互。
	/// </summary>
	/// <param name="type">消息类型-参考AppleBridge.m消息定义</param>
	/// <param name="val">可传参整形val</param>
	public void moto_send(int type, int val) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {            
			ios_send(type, val);
		}else if(Application.platform == RuntimePlatform.Android){
			// Uses the activity captured in Start; no call is made on platforms other than iOS and
			// Android, though the log line still prints.
			jo.Call("android_send", type, val);
		}
		print("android_send"+type);
	}
	/// <summary>
	///  IOS与Android接受消息后调用
	/// </summary>
	/// <param name="message">Message.</param>
	public void add_gold(string message){
		// int.Parse throws on non-numeric text; the new total is saved at once.
		m_gold+=int.Parse(message);
		save();
	}
	/// <summary>
	///  IOS与Android 消息处理后调用
	/// </summary>
	/// <param name="message">100 关闭声音 101 显示更多 小于20 解锁</param>
	public void receive(string message){
		// Every incoming message first queues hide_wait, even ones that are later ignored or fail
		// to parse.
		s_message hide_wait=new s_message();
		hide_wait.m_type="hide_wait";
		sys.app.m_message.Add(hide_wait);
		if(message=="100"){
			m_sound=0;
		}else if(message=="101"){
			s_message more=new s_message();
			more.m_type="show_more";
			sys.app.m_message.Add(more);
		}else{
			// Any other numeric string below 20, negatives included, queues an unlock carrying
			// that number. Values from 20 up, apart from 100 and 101, only produce hide_wait, and
			// non-numeric text throws here.
			if(int.Parse(message)<20){
				s_message unlock=new s_message();
				unlock.m_type="unlock";
				unlock.m_ints.Add(int.Parse(message));
				sys.app.m_message.Add(unlock);
			}
		}
	}

	/// <summary>
	/// 内部通信控制台 
	/// sys.app.m_message.Add(message); 加入Message s_message类型
	/// </summary>
	void message(){
		// i advances only past unrecognised types. Handled entries are removed, so the next entry
		// shifts into slot i, and unrecognised ones stay in the queue.
		int i=0;
		while(i<sys.app.m_message.Count){
			s_message msg=sys.app.m_message[i] as s_message;
			if(msg.m_type=="end_game"){
				moto_send(101,0);
				sys.app.m_message.RemoveAt(i);
			}else if(msg.m_type=="show_leader"){
				sys.app.ShowLeaderboard();
				sys.app.m_message.RemoveAt(i);
			}else if(msg.m_type=="review"){
				sys.app.moto_send(8,0);
				sys.app.m_message.RemoveAt(i);
			}else if(msg.m_type=="moto_send"){
				sys.app.moto_send((int)msg.m_ints[0],0);
				print ((int)msg.m_ints[0]);
				// In the Windows editor the native reply is simulated by passing the code straight
				// back to receive.
				if(Application.platform==RuntimePlatform.WindowsEditor){
					receive(((int)msg.m_ints[0]).ToString());
				}
				sys.app.m_message.RemoveAt(i);
			}else{
				i++;
			}
		}
	}
	void Update(){
		message ();
		
		// Adds one unit whenever the stored time has passed and the count is below 10, then
		// schedules the next one 1800 seconds later; for example, 7 becomes 8 with the next unit
		// due at now + 1800.
		if(sys.app.m_mass<10&&sys.app.m_time<sys.app.get_tick()){
			sys.app.m_time=sys.app.get_tick()+30*60;
			sys.app.m_mass+=1;
		}
		// Clamps to the range 0 to 10 every frame, which also limits the offline bonus added in
		// load.
		if(m_mass>10){
			m_mass=10;
		}else if(m_mass<0){
			m_mass=0;
		}
	}
}
