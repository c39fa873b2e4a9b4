/*
 * Checks the race on map_0: the item shop, the item pickup and the homing missile. Each test loads
 * the race from the title screen, finds objects by the names the host gives them and steps frames
 * with wait, so Start, Update and delayed destroys come in order.
 */
using UnityEngine;
using Xunit;

public class race_tests : game_test {
	/// <summary>From the title screen into the race on map_0, before its first frame.</summary>
	void race () {
		run ("wait 3", "send main_game load_scene map_0");
		// LoadLevel builds the scene inside a frame, so frames go one at a time until host reports
		// map_0; objects made during that frame are not in its snapshot and have not started.
		while (host.m_scene != "map_0") {
			run ("wait 0.0167");
		}
	}

	[Fact]
	public void item_shop_shows_one_price_panel_and_sells_for_gold () {
		race ();
		item_shop shop = find<item_shop> ("shop");
		run ("send shop show_rmb");
		Assert.True (shop.m_rmb.activeSelf && !shop.m_gold.activeSelf);
		run ("send shop show_gold");
		Assert.True (!shop.m_rmb.activeSelf && shop.m_gold.activeSelf);
		app.m_gold = 5000;
		run ("send shop gold_buy_missile");
		// 5000 less 1200 leaves 3800, and m_item_1 goes from 3 to 4; the label follows, and a
		// restart keeps the count.
		Assert.Equal (3800, app.m_gold);
		Assert.Equal (4, app.m_item_1);
		Assert.False (shop.gameObject.activeSelf);
		Assert.Equal ("4", find<UILabel> ("missile_num").text);
		host.boot ();
		run ("wait 0.05");
		Assert.Equal (4, app.m_item_1);
	}

	[Fact]
	public void too_little_gold_or_real_money_buys_nothing () {
		race ();
		GameObject shop = GameObject.Find ("shop");
		app.m_gold = 1200;
		// 1200 gold buys no bomb, yet the shop still closes.
		run ("send shop gold_buy_bomb");
		Assert.False (shop.activeSelf);
		shop.SetActive (true);
		string said = run ("send shop rmb_buy_bomb", "send shop rmb_buy_missile", "send shop rmb_buy_upspeed", "wait 0.05");
		Assert.Contains ("android_send14\n", said);
		Assert.Contains ("android_send13\n", said);
		Assert.Contains ("android_send15\n", said);
		Assert.Equal (new[] { 1200, 3, 3, 3 }, new[] { app.m_gold, app.m_item_0, app.m_item_1, app.m_item_2 });
	}

	[Fact]
	public void a_rider_touching_the_pickup_gets_an_item_and_only_the_player_hears_it () {
		race ();
		run ("trigger item moto_1");
		moto rival = find<moto> ("moto_1");
		Assert.InRange (rival.m_item_id, 1, 3);
		Assert.InRange (rival.m_release_time, 5, 9);
		// No clip has been set on m_play_sound yet, so a null clip shows that the rival's pickup
		// played nothing.
		Assert.Null (app.m_play_sound.clip);
		run ("trigger item moto_0");
		Assert.InRange (find<moto> ("moto_0").m_item_id, 1, 3);
		Assert.Equal ("car3d_fang", app.m_play_sound.clip.name);
	}

	[Fact]
	public void missile_homes_on_the_rival_stops_it_and_explodes () {
		race ();
		item_missile missile = find<item_missile> ("missile");
		find<moto> ("moto_1").transform.position = new Vector3 (-8, 0.8f, 100); // a little left: across heading 0/360
		missile.m_player_id = 100;
		// With owner 100 the missile is expected to hold z 20 through 30 frames.
		run ("wait 0.5");
		Assert.Equal (20, missile.transform.position.z);
		missile.m_player_id = 0;
		run ("wait 0.05");
		Assert.True (missile.m_speed >= 160);
		run ("wait 0.6");
		// The implicit bool is false once the object is destroyed.
		Assert.False (missile.gameObject);
		Assert.Equal (0, find<moto> ("moto_1").m_speed);
		Assert.Equal (100, find<moto> ("moto_0").m_speed);
		Assert.NotNull (GameObject.Find ("firexplosion(Clone)"));
		run ("wait 1");
		Assert.Null (GameObject.Find ("firexplosion(Clone)"));
	}

	[Fact]
	public void missile_passes_its_owner_and_riders_off_its_heading_and_explodes_off_the_road () {
		race ();
		item_missile missile = find<item_missile> ("missile");
		find<moto> ("moto_0").transform.position = new Vector3 (0, 0.8f, 40);
		find<moto> ("moto_1").transform.position = new Vector3 (30, 0.8f, 25);
		run ("wait 0.5");
		Assert.True (missile.gameObject);
		Assert.Equal (0, missile.transform.localEulerAngles.y);
		Assert.Equal (100, find<moto> ("moto_0").m_speed);
		Assert.Equal (100, find<moto> ("moto_1").m_speed);
		// x 100 lies outside the ground box, which spans x -20..20, so one frame later the missile
		// has exploded off the road.
		missile.transform.position = new Vector3 (100, 0.8f, 100);
		run ("wait 0.0167");
		Assert.False (missile.gameObject);
		Assert.NotNull (GameObject.Find ("firexplosion(Clone)"));
	}
}
