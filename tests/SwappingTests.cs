/*
 * Plays gestures through Game.Do and checks the direction that Swapping records for each one.
 */
using UnityEngine;
using Xunit;

public class SwappingTests
{
	/// <summary>
	/// Reads the shared Swapping.swap state, so the result reflects what the gesture just played
	/// left there.
	/// </summary>
	static Swapping.TipeSwap After (string gesture)
	{
		Game.Do (gesture);
		return Swapping.swap.arah;
	}

	[Fact]
	public void A_quick_press_move_release_gives_its_direction_a_slow_or_short_one_none ()
	{
		Game.Load ("test_purchasing");
		Assert.Equal (Swapping.TipeSwap.right, After ("swipe 100 400 300 420"));
		Assert.Equal (Swapping.TipeSwap.left, After ("swipe 300 400 100 380"));
		// A release with a larger y counts as up, and a small sideways drift does not change the
		// dominant axis.
		Assert.Equal (Swapping.TipeSwap.up, After ("swipe 240 300 250 500"));
		Assert.Equal (Swapping.TipeSwap.down, After ("swipe 240 500 230 300"));
		// A drag over the same 200 pixels gives none, and so does a swipe of only 30 pixels.
		Assert.Equal (Swapping.TipeSwap.none, After ("drag 100 400 300 400"));
		Assert.Equal (Swapping.TipeSwap.none, After ("swipe 100 400 130 400"));
		Assert.Equal (0, Host.Exceptions);
	}
}
