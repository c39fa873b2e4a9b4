/*
 * Checks main_game's save and reload, stamina refill, map table, sounds, social reports and time
 * text, each test first stepping three frames so start-up has run. A restart is host.boot followed
 * by a short wait, so a value survives only if both the save and the start-up load carry it.
 */
using UnityEngine;
using Xunit;

public class main_game_tests : game_test {
	[Fact]
	public void every_saved_field_comes_back_after_a_restart () {
		run ("wait 0.05");
		app.m_select_moto = 2; app.m_select_dir = 1; app.m_select_map = 1; app.m_controller = 1; app.m_shijiao = 1;
		app.m_gold = 777; app.m_item_0 = 5; app.m_item_1 = 6; app.m_item_2 = 7; app.m_player_id = "Kim";
		app.m_autodrome[1] = 1; app.m_top_score[1] = 12.5f; app.m_top_star[1] = 3; app.m_moto[2] = 1; app.m_dir[1] = 1;
		// m_time lies 10 minutes ahead, so no stamina point falls due on restart and m_mass comes
		// back as 4.
		app.m_score = 99; app.m_self_ranking = 60001; app.m_mass = 4; app.m_nandu = 2; app.m_time = app.get_tick () + 600;
		app.save ();
		host.boot ();
		run ("wait 0.05");
		Assert.Equal (new object[] { 2, 1, 1, 1, 1, 777, 5, 6, 7, "Kim", 99, 60001, 4, 2 }, new object[] {
			app.m_select_moto, app.m_select_dir, app.m_select_map, app.m_controller, app.m_shijiao, app.m_gold,
			app.m_item_0, app.m_item_1, app.m_item_2, app.m_player_id, app.m_score, app.m_self_ranking, app.m_mass, app.m_nandu });
		// Only entry 1 of m_autodrome and m_dir and entry 2 of m_moto were set; entry 0 of each
		// comes back as 1 without being set.
		Assert.Equal (new object[] { 1, 1 }, app.m_autodrome.GetRange (0, 2).ToArray ());
		Assert.Equal (12.5f, app.m_top_score[1]);
		Assert.Equal (3, app.m_top_star[1]);
		Assert.Equal (new object[] { 1, 0, 1 }, app.m_moto.GetRange (0, 3).ToArray ());
		Assert.Equal (new object[] { 1, 1, 0 }, app.m_dir.GetRange (0, 3).ToArray ());
	}

	[Fact]
	public void stamina_refills_a_point_a_half_hour_to_10_and_difficulty_drops_to_0 () {
		run ("wait 0.05");
		// m_time is when the next point falls due: that one, then one per half hour after it.
		foreach (var (mass, nandu, half_hours, new_mass, new_nandu) in new[] { (2, 5, 3, 6, 2), (8, 5, 20, 10, 0) }) {
			app.m_mass = mass;
			app.m_nandu = nandu;
			// For (2, 5, 3), the point due 3 half hours and a minute ago plus 3 more make 4, so
			// m_mass goes from 2 to 6 and m_nandu drops from 5 to 2; in the second case m_mass
			// stops at 10 and m_nandu at 0.
			app.m_time = app.get_tick () - half_hours * 1800 - 60;
			app.save ();
			host.boot ();
			run ("wait 0.05");
			Assert.Equal (new_mass, app.m_mass);
			Assert.Equal (new_nandu, app.m_nandu);
		}
	}

	[Fact]
	public void each_map_reads_its_own_performance_values () {
		run ("wait 0.05");
		Assert.Equal (new object[] { 1.0f, 1.2f }, ((s_map)app.m_t_map[0]).m_performance.ToArray ());
		Assert.Equal (new object[] { 1.5f, 1.8f, 2.0f }, ((s_map)app.m_t_map[1]).m_performance.ToArray ());
	}

	[Fact]
	public void sound_effects_are_silent_when_muted_and_music_plays_regardless () {
		// receive 100 sets m_sound to 0, so sound effects stay silent until m_sound is 1.
		run ("wait 0.05", "send main_game receive 100");
		app.play_sound ("sound/car3d_fang");
		Assert.False (app.m_play_sound.isPlaying);
		app.play_mus ("sound/mus_2");
		Assert.Equal ("mus_2", app.m_play_mus.clip.name);
		app.m_sound = 1;
		app.play_sound ("sound/car3d_fang");
		Assert.True (app.m_play_sound.isPlaying);
		Assert.Equal ("car3d_fang", app.m_play_sound.clip.name);
	}

	[Fact]
	public void reported_score_and_progress_show_on_leaderboard_and_achievements () {
		run ("wait 0.05");
		app.ReportScore ("moto_total", 1234);
		app.ReportProgress ("first_win", 100);
		string said = run ("send main_game ShowLeaderboard", "send main_game ShowAchievements");
		Assert.Contains ("leaderboard: moto_total 1234", said);
		Assert.Contains ("achievement: first_win 100%", said);
	}

	[Fact]
	public void time_text_shows_minutes_seconds_and_hundredths () {
		run ("wait 0.05");
		Assert.Equal ("02:05", app.get_time_text (3725));
		// 75.456 is 1 minute, 15 seconds and 45 hundredths: the fraction is cut, not rounded to
		// 46.
		Assert.Equal ("01:15:45", app.get_time_text_min (75.456f));
	}
}
