using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Packs ()
	{
		Game.Load ("PilihPack", 1.5f);
		Game.Tap ("classic", 2.5f);
	}

	[Fact]
	public void The_game_starts_on_the_splash_then_the_title_whose_tap_opens_the_mode_select ()
	{
		int errors = Host.Exceptions;
		Game.Start ();
		Assert.Equal ("Splash", Game.FirstScene);
		Assert.Equal ("Title", Game.SceneAfterSplash);
		Game.Load ("Splash", 1);
		Assert.Single (Host.Objects, o => o.name == "SFX");
		Game.Load ("Title", 1);
		Assert.NotNull (Game.Find ("tapContr"));
		Assert.True (RandomBG.curr);
		Game.Do ("tap 240 400");
		Host.Advance (1.5f);
		Assert.Equal ("PilihPack", Application.loadedLevelName);
		Assert.Equal (-0.4f, Game.Find ("classic").transform.position.x, 2);
		Assert.Equal (0.4f, Game.Find ("timeAttack").transform.position.x, 2);
		Assert.Equal (errors, Host.Exceptions);
	}

	[Fact]
	public void The_mode_select_opens_the_packs_goes_back_and_closes ()
	{
		Packs ();
		Assert.NotNull (Game.Find ("pack1"));
		Assert.False (PilihMode.isFreeMode);
		Game.Tap ("back", 2.5f);
		Assert.Null (Game.Find ("pack1"));
		Assert.Equal (-0.4f, Game.Find ("classic").transform.position.x, 2);
		Game.Tap ("close");
		Assert.True (Host.QuitRequested);
		Host.QuitRequested = false;
	}

	[Fact]
	public void A_pack_shows_its_progress_coloured_by_stars_and_opens_its_levels ()
	{
		Game.Start ();
		int[][] kept = Init.score.Select (s => (int[])s.Clone ()).ToArray ();
		Init.score[0] = Enumerable.Repeat (2, 50).ToArray ();
		Init.score[1] = Enumerable.Repeat (1, 50).ToArray ();
		Init.score[1][7] = 2;
		Init.score[2] = new int[50];
		Init.score[2][0] = 2;
		Init.score[2][1] = 1;
		Packs ();
		var sp = (Color[])typeof (PilihLevel).GetField ("sp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (Game.Find ("pack1").GetComponent<PilihLevel> ());
		string[] points = { "50/50", "50/50", "2/50" };
		for (int i = 0; i < 3; i++) {
			Transform pack = Game.Find ("pack" + (i + 1)).transform;
			Assert.Equal (points[i], pack.FindChild ("point").GetComponent<TextMesh> ().text);
			Assert.Equal (sp[2 - i], pack.FindChild ("kupat").GetComponent<SpriteRenderer> ().color);
		}
		Init.score = kept;
		Game.Tap ("pack2", 2.5f);
		Assert.Equal ("PilihLevel", Application.loadedLevelName);
		Assert.Equal (1, PlayerPrefs.GetInt ("pack"));
	}

	[Fact]
	public void Buying_a_pack_charges_its_gems_and_is_refused_when_gems_are_short ()
	{
		Game.Start ();
		int errors = Host.Exceptions, gems = Init.GEM;
		Init.buyedPack[3] = false;
		Init.GEM = 149;
		Packs ();
		Transform buy = Game.Find ("pack4").transform.FindChild ("Buy");
		Assert.Equal ("150", buy.FindChild ("Price").GetComponent<TextMesh> ().text);
		Game.Tap ("pack4", 0.5f);
		Assert.Equal (0.8f, buy.position.x, 2);
		Game.Tap ("Buy");
		Assert.False (Init.buyedPack[3]);
		Assert.Equal (149, Init.GEM);
		Init.GEM = 150;
		Game.Tap ("Buy");
		Assert.True (Init.buyedPack[3]);
		Assert.Equal (0, Init.GEM);
		Assert.Equal ("0", Game.Text ("gem"));
		Assert.False (buy.gameObject.activeSelf);
		Assert.Equal ("1~1~1~1~1~1", PlayerPrefs.GetString ("buyedPack"));
		Init.GEM = gems;
		Assert.Equal (errors, Host.Exceptions);
	}

	[Fact]
	public void The_level_select_pages_by_tap_and_swipe_goes_back_and_opens_a_level ()
	{
		int errors = Host.Exceptions;
		PlayerPrefs.SetInt ("pack", 0);
		Game.Load ("PilihLevel", 2);
		GameObject page2 = Game.Find ("page2");
		Game.Tap ("next");
		Assert.Equal (0, page2.transform.position.x, 2);
		Assert.False (Game.Find ("next").GetComponent<Collider2D> ().enabled);
		Game.Tap ("prev");
		Assert.Equal (6, page2.transform.position.x, 2);
		Game.Do ("swipe 400 300 150 300");
		Host.Advance (1);
		Assert.Equal (0, page2.transform.position.x, 2);
		Game.Do ("swipe 150 300 400 300");
		Host.Advance (1);
		Assert.Equal (6, page2.transform.position.x, 2);
		Game.Tap ("menu", 3);
		Assert.Equal ("PilihPack", Application.loadedLevelName);
		Assert.NotNull (Game.Find ("pack1"));
		Game.Tap ("pack1", 4);
		Game.Tap (Game.Find ("page1").transform.FindChild ("row1").FindChild ("3").gameObject, 2.5f);
		Assert.Equal ("InGame", Application.loadedLevelName);
		Assert.Equal (2, PlayerPrefs.GetInt ("level"));
		Assert.Equal (errors, Host.Exceptions);
	}

	[Fact]
	public void Settings_switch_music_and_sound_off_and_on_and_hide_the_reward_ad ()
	{
		Packs ();
		Assert.Null (Game.Find ("rewardAd"));
		Game.Tap ("setting");
		Assert.Equal (1.5f, Game.Find ("music").transform.position.y, 2);
		AudioSource bgm = Game.QuietBgm ()[0];
		AudioSource star = Sound.getAudioByID (Sound.SFX_ID.STAR);
		foreach (int v in new[] { 0, 1 }) {
			Game.Tap ("music");
			Assert.Equal (v, PlayerPrefs.GetInt ("bgm_volume"));
			Assert.Equal (v, bgm.volume);
			Game.Tap ("sound");
			Assert.Equal (v, PlayerPrefs.GetInt ("sfx_volume"));
			Assert.Equal (v, star.volume);
		}
		Game.Tap ("closeSetting");
		Assert.Equal (8.5f, Game.Find ("music").transform.position.y, 2);
	}

	[Fact]
	public void The_shop_answers_unpaid_and_adds_a_paid_packs_gems ()
	{
		int errors = Host.Exceptions;
		Game.Load ("PilihPack", 1.5f);
		PlayerPrefs.DeleteKey ("sudahPurchase");
		int gems = Init.GEM;
		Game.Tap ("shop", 1.2f);
		Assert.Equal (0, Game.Find ("Shop").transform.position.x, 2);
		Game.Do ("press gems1");
		Host.Advance (0.2f);
		Assert.Equal (gems, Init.GEM);
		Assert.False (PlayerPrefs.HasKey ("sudahPurchase"));
		SA_Singleton<AndroidInAppPurchaseManager>.instance.MarkPaid ("lorrorix_flow_package_01");
		Game.Do ("press gems1");
		Host.Advance (0.2f);
		Assert.Equal (gems + 200, Init.GEM);
		Assert.Equal ((gems + 200).ToString (), Game.Text ("gem"));
		Assert.False (Iklan.banner.IsVisible);
		Assert.Empty (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases);
		Game.Tap ("closeShop", 1.2f);
		Assert.Equal (-6, Game.Find ("Shop").transform.position.x, 2);
		PlayerPrefs.DeleteKey ("sudahPurchase");
		Init.GEM = gems;
		Assert.Equal (errors, Host.Exceptions);
	}

	[Fact]
	public void The_banner_shows_unless_purchased_and_an_interstitial_follows_a_result ()
	{
		Game.Start ();
		Assert.True (Game.BannerAtStart);
		GoogleMobileAdBanner banner = Iklan.banner;
		PlayerPrefs.SetInt ("sudahPurchase", 1);
		Iklan.banner = null;
		Iklan.Init ();
		Assert.Null (Iklan.banner);
		PlayerPrefs.DeleteKey ("sudahPurchase");
		Iklan.banner = banner;

		int plays = AdsOrbManager.instance.count, shown = AdsOrbManager.instance.interstitials;
		Game.Play (0, 0);
		Assert.Equal (plays + 1, AdsOrbManager.instance.count);
		Game.Move (0, 0, "right");
		Host.Advance (3);
		Assert.Equal (shown + 1, AdsOrbManager.instance.interstitials);
	}
}
