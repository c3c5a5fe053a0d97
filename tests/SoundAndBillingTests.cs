/*
 * Drives the game through the Host frame clock and the Game helpers, then reads drawn GUI text and
 * AudioSource state after each simulated step. The tests cover three things: the background music
 * cross-fade, the taps and messages of the two purchasing test scenes, and the two-source fade in
 * the testmb scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndBillingTests
{
	/// <summary>
	/// True when any drawn GUI item holds the given text as a substring, so the checks need not
	/// match whole labels.
	/// </summary>
	static bool Drawn (string text) { return Host.Gui.Any (d => d.text.Contains (text)); }

	[Fact]
	public void The_background_tracks_cross_fade_into_each_other ()
	{
		Game.Start ();
		Sound.BGM_VOLUME = 1;
		AudioSource[] bgm = Game.QuietBgm ();
		AudioSource now = bgm[0], next = bgm[1];
		// Steps one frame at a time until the second source starts, stopping after 7200 frames so
		// that a fade which never starts fails the assertions instead of looping.
		for (int k = 0; k < 7200 && !next.isPlaying; k++) Host.Frame ();
		Assert.InRange (now.time, 78, 103);
		Host.Advance (3);
		Assert.True (now.isPlaying);
		// Three seconds into the fade both tracks sit near half volume; eight seconds later the
		// first has stopped and the second is at full volume.
		Assert.InRange (now.volume, 0.3f, 0.7f);
		Assert.InRange (next.volume, 0.3f, 0.7f);
		Host.Advance (8);
		Assert.False (now.isPlaying);
		Assert.Equal (1, next.volume);
		Assert.NotEqual (now.clip, next.clip);
	}

	[Fact]
	public void The_billing_test_screens_set_up_retrieve_and_answer_unpaid ()
	{
		// The error count is taken first, so the last assertion counts only exceptions raised by
		// these two screens.
		int errors = Host.Exceptions;
		Game.Load ("TesPurchasing", 0.2f);
		Assert.True (Drawn ("STATE_CONNECTED"));
		Assert.True (Drawn ("sudah pernah beli test_unlock_pack_001"));
		Game.Do ("tap 70 760");
		Host.Advance (0.1f);
		Assert.True (Drawn ("Payment not made."));
		Game.Do ("tap 240 450");
		Assert.Equal ("Title", Application.loadedLevelName);

		// Deleting the saved key makes test_purchasing start from the state that draws the next
		// asserted text.
		PlayerPrefs.DeleteKey ("pur");
		Game.Load ("test_purchasing", 0.2f);
		Assert.True (Drawn ("belom"));
		Game.Do ("tap 85 680");
		Host.Advance (0.2f);
		Assert.True (Drawn ("Message : success, Inventory refresh finished."));
		Game.Do ("tap 85 680");
		Host.Frame ();
		Assert.True (Drawn ("finished.1"));
		Assert.Equal (errors, Host.Exceptions);
	}

	[Fact]
	public void The_audio_test_fades_the_second_clip_in_before_the_first_ends ()
	{
		Game.Load ("testmb", 0.2f);
		AudioSource a = Game.Find ("source1").GetComponent<AudioSource> (), b = Game.Find ("source2").GetComponent<AudioSource> ();
		Assert.True (a.isPlaying);
		Assert.False (b.isPlaying);
		Host.Advance (17);
		Assert.True (b.isPlaying);
		Assert.InRange (a.volume, 0.4f, 0.8f);
		// The two volumes must add up to one within three decimal places, so whatever one source
		// loses the other gains.
		Assert.Equal (1, a.volume + b.volume, 3);
		Host.Advance (20);
		Assert.True (a.isPlaying);
	}
}
