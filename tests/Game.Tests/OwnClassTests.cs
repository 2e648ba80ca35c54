/*
 * Exercises three shared pieces on their own: the window stack's push, pop, peek and removal
 * behind a level; the reuse container handing back a removed instance; and a panel whose only clip
 * is the inactive one.
 */
using UnityEngine;
using Xunit;

public class OwnClassTests
{
	[Fact]
	public void WindowStackPushesPopsAndRemovesBehindTheMap()
	{
		Scenes.Start(null, 0);
		Engine.Run(10f);
		WindowManager wm = WindowManager.Instance;
		WindowData loading = new WindowData("Temp_Loading");
		wm.Push(loading);
		wm.Push(new WindowData("Game_Type_01"));
		Assert.Equal("Game_Type_01", wm.Pop().level);
		Assert.Same(loading, wm.Peek());
		// Here RemoveBehind("StageSelection") leaves the stack empty, so Peek gives null. After
		// LoadLevel and one frame, the map is the only entry, and popping the empty stack gives
		// null.
		wm.RemoveBehind("StageSelection");
		Assert.Null(wm.Peek());
		wm.LoadLevel("StageSelection");
		Engine.Step();
		Assert.Equal("StageSelection", wm.Pop().level);
		Assert.Null(wm.Pop());
	}

	[Fact]
	public void AReusedInstanceComesBackShownAndIsNotHandedOutTwice()
	{
		Scenes.Start(null, 0);
		ReuseContainer container = new GameObject("Container").AddComponent<ReuseContainer>();
		container.list = new[] { new GameObject("Piece") };
		Transform first = container.Create("Piece");
		container.Remove(first);
		Assert.Same(first, container.Create("Piece"));
		Assert.True(first.gameObject.activeSelf);
		// The returned instance leaves the pool when it is handed out, so the next Create builds a
		// new one.
		Assert.NotSame(first, container.Create("Piece"));
	}

	[Fact]
	public void APanelWithOnlyAnInactiveClipPlaysItWhenHidden()
	{
		Scenes.Start(null, 0);
		GameObject panel = new GameObject("Panel");
		panel.SetActive(false);
		panel.AddComponent<TweenActiveAnimation>().inactiveAnimation = new AnimationClip { length = 0.3f };
		panel.SetActive(true);
		// UIActive with false hides the panel through its inactive clip. The panel stays active
		// while the 0.3 s clip plays and is inactive after 0.5 s.
		Utils.UIActive(panel, false, true);
		Assert.True(panel.GetComponent<Animation>().isPlaying);
		Engine.Run(0.5f);
		Assert.False(panel.activeSelf);
	}
}
