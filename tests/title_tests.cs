/*
 * Checks the title screen reached after three seconds: music and the player's name, the daily
 * reward panel and its streak kept in moto_login.dat, the settings, help, about and login panels,
 * and requests and native replies passing through main_game's message queue.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class title_tests : game_test {
	login title () {
		run ("wait 3");
		return find<login> ("login");
	}
	float[] day_alphas (login lg) {
		return Enumerable.Range (0, 7).Select (i => find<UIPanel> ("day_" + i).alpha).ToArray ();
	}

	[Fact]
	public void title_screen_plays_music_names_the_player_and_highlights_day_0 () {
		login lg = title ();
		Assert.True (app.m_play_mus.isPlaying);
		Assert.Equal ("mus_2", app.m_play_mus.clip.name);
		Assert.True (File.Exists (saved ("moto_login.dat")));
		Assert.Contains (app.m_player_id, app.m_player_name.Cast<string> ());
		Assert.Equal (app.m_player_id, lg.m_player_id.text);
		Assert.True (lg.m_reward_panel.activeSelf);
		// Day 0 is lit at alpha 1, and the other six are dimmed to 0.2.
		Assert.Equal (new float[] { 1, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f }, day_alphas (lg));
	}

	[Fact]
	public void award_pays_the_day_reward_saves_and_is_not_offered_again_the_same_day () {
		login lg = title ();
		int gold = app.m_gold;
		run ("send login award");
		Assert.Equal (gold + 100, app.m_gold);
		Assert.False (lg.m_reward_panel.activeSelf);
		// 16 bytes: a long and two ints, the layout the streak test writes.
		Assert.Equal (16, new FileInfo (saved ("moto_login.dat")).Length);
		host.boot ();
		lg = title ();
		Assert.Equal (gold + 100, app.m_gold);
		// A second boot on the same day leaves the panel hidden and pays nothing more.
		Assert.Equal (1, lg.m_reward);
		Assert.False (lg.m_reward_panel.activeSelf);
	}

	[Fact]
	public void streak_goes_on_within_two_days_is_capped_at_day_6_and_restarts_after () {
		// Each case is seconds away, saved streak and day shown: an hour away with streak 3 shows
		// day 3, streak 9 is capped at day 6, and three days away restarts at day 0.
		foreach (var (away, streak, day) in new[] { (3600L, 3, 3), (3600L, 9, 6), (3 * 24 * 3600L, 3, 0) }) {
			using (BinaryWriter bw = new BinaryWriter (File.Create (saved ("moto_login.dat")))) {
				// Seconds since year one: DateTime ticks are 100 ns, so ticks are divided by 10^7.
				bw.Write (System.DateTime.Now.Ticks / 10000000L - away);
				bw.Write (0); // a day of no month: the reward is due
				bw.Write (streak);
			}
			host.boot ();
			login lg = title ();
			Assert.Equal (day, lg.m_reward);
			Assert.Equal (1, find<UIPanel> ("day_" + day).alpha);
			// Exactly one of the seven panels is lit, and the rest stay at 0.2.
			Assert.Equal (6, day_alphas (lg).Count (a => a == 0.2f));
		}
	}

	[Fact]
	public void settings_help_and_about_open_and_hide_seting_closes_them () {
		login lg = title ();
		run ("send login seting", "send login help", "send login about");
		Assert.True (lg.m_seting.activeSelf && lg.m_help.activeSelf && lg.m_about.activeSelf);
		run ("send login hide_seting");
		Assert.False (lg.m_seting.activeSelf || lg.m_help.activeSelf || lg.m_about.activeSelf);
	}

	[Fact]
	public void network_start_keeps_a_typed_name_and_login_panel_hides_and_shows () {
		login lg = title ();
		run ("type player_id Zed", "send login net_start");
		Assert.Equal ("Zed", app.m_player_id);
		Assert.False (lg.m_login_panel.activeSelf);
		lg.m_login_panel.SetActive (true);
		// type with no text empties the label, and net_start then keeps the earlier name Zed.
		run ("type player_id", "send login net_start");
		Assert.Equal ("Zed", app.m_player_id);
		lg.m_login_panel.SetActive (true);
		run ("send login hide_login");
		Assert.False (lg.m_login_panel.activeSelf);
		Assert.Contains ("android_send102", run ("send login show_login", "wait 0.05"));
	}

	[Fact]
	public void exit_review_and_leaderboard_go_through_the_message_queue () {
		title ();
		app.ReportScore ("moto_best", 4321);
		string said = run ("send login end", "send login review", "send login show_leader", "wait 0.05");
		Assert.Contains ("android_send101", said);
		Assert.Contains ("android_send8", said);
		Assert.Contains ("leaderboard: moto_best 4321", said);
		// After the frame, every queued message has been handled and the queue is empty.
		Assert.Empty (app.m_message);
	}

	[Fact]
	public void native_replies_mute_show_net_start_queue_unlocks_and_add_gold () {
		login lg = title ();
		run ("send main_game receive 100", "send main_game receive 5");
		Assert.Equal (0, app.m_sound);
		// receive 5 queues two hide_wait messages and an unlock carrying 5.
		Assert.Equal (new[] { "hide_wait", "hide_wait", "unlock" }, app.m_message.Cast<s_message> ().Select (m => m.m_type));
		Assert.Equal (5, app.m_message.Cast<s_message> ().Last ().m_ints[0]);
		run ("send main_game receive 101", "wait 0.05");
		// net_start is shown once a frame has handled reply 101.
		Assert.True (lg.m_net_start.activeSelf);
		int gold = app.m_gold;
		run ("send main_game add_gold 500");
		host.boot ();
		run ("wait 0.05");
		// add_gold is saved: the gold survives a restart.
		Assert.Equal (gold + 500, app.m_gold);
	}

	[Fact]
	public void in_the_windows_editor_a_request_is_echoed_to_receive () {
		Application.platform = RuntimePlatform.WindowsEditor;
		host.boot ();
		run ("wait 0.05");
		Assert.Equal (0, app.m_sound); // code 100, queued at start-up, comes back as the reply
	}
}
