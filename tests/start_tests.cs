/*
 * Checks start-up after three frames, the loading screen's tip and fill, and the way from the
 * title screen to select through loading.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

public class start_tests : game_test {
	[Fact]
	public void start_up_loads_tables_and_save_then_reaches_the_title_screen () {
		string said = run ("wait 0.05");
		Assert.Equal (3, app.m_t_moto.Count);
		Assert.Equal (2, app.m_t_map.Count);
		Assert.Equal (2, app.m_t_directer.Count);
		Assert.Equal (19, app.m_commons.Count);
		Assert.Equal (5, app.m_player_name.Count);
		Assert.True (File.Exists (saved ("savemoto518.dat")));
		Assert.True (File.Exists (saved ("moto_score.dat")));
		Assert.Equal (10, app.m_mass);
		// Request 100 is queued at start-up and appears here as printed text.
		Assert.Contains ("android_send100", said);
		Assert.Equal ("loading", host.m_scene);
		run ("wait 3");
		Assert.Equal ("login", host.m_scene);
		Assert.NotNull (GameObject.Find ("login_panel"));
	}

	[Fact]
	public void loading_screen_shows_a_tip_and_fills_then_loads_the_scene_asked_for () {
		run ("wait 0.1");
		// A tip is one of the twelve common strings tip0 to tip11.
		string[] tips = Enumerable.Range (0, 12).Select (i => app.m_commons["tip" + i]).ToArray ();
		Assert.Contains (find<UILabel> ("tip").text, tips);
		float fill = find<UISprite> ("prograss").fillAmount;
		run ("wait 0.1");
		Assert.True (find<UISprite> ("prograss").fillAmount > fill);
		run ("wait 2.5");
		Assert.Equal ("login", host.m_scene);
		Assert.Equal (0.5f, app.m_load_time);
	}

	[Fact]
	public void single_start_goes_to_select_through_the_loading_screen () {
		run ("wait 3");
		app.m_network = 1;
		// single_start clears m_network and loads select through the loading screen, which takes
		// under half a second here.
		run ("send login single_start", "wait 0.05");
		Assert.Equal ("loading", host.m_scene);
		run ("wait 0.5");
		Assert.Equal ("select", host.m_scene);
		Assert.Equal (0, app.m_network);
	}
}
