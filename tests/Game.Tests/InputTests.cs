using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Touches on level 1 (own cell at -4,-1, neutral cells at -4,2.5 and 2.5,2) reach the board through the
/// round's InputManager.</summary>
public class InputTests
{
	/// <summary>Boots to the map, loads level 1 as the map's level button does, taps the goal dialog's OK and the
	/// first tutorial bubble's OK (it pauses the round).</summary>
	static void PlayLevel1()
	{
		Scenes.Start(null, 0);
		for (int i = 0; i < 300 && Engine.loadedScene != "StageSelection"; i++) Engine.Step();
		StaticManager.gameType = GameType.Stage;
		WindowData data = new WindowData("Temp_Loading");
		data.Add("sMapPath", "Maps/Chlory/c1_1");
		data.Add("iLevelIndex", 1);
		WindowManager.Instance.LoadLevel(data);
		Engine.Run(2f);
		UICamera.Tap(Commands.Find("OK"));
		Engine.Run(2f);
		Play.Run("click TutorialOK", "wait 1");
	}

	static CellBase CellAt(float x, float y)
	{
		return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetAllCells()
			.Find(c => c.transform.position == new Vector3(x, y, 0f));
	}

	/// <summary>The screen's line for a tentacle out of the own cell, or null.</summary>
	static string Link(string screen)
	{
		foreach (string line in screen.Split('\n'))
			if (line.Trim().StartsWith("tentacle " + CellAt(-4f, -1f).name + " ")) return line.Trim();
		return null;
	}

	[Fact]
	public void ADragFromTheOwnCellToANeutralCellLinksAndTakesIt()
	{
		PlayLevel1();
		string target = CellAt(-4f, 2.5f).name;

		Play.Run("down -4 -1", "drag -4 0.5", "drag -4 2.5");
		// The cell under the drag is highlighted: the hover marker sits on it.
		Assert.Equal(new Vector3(-4f, 2.5f, -2f), GameObject.FindGameObjectWithTag("FocusCell").transform.position);
		string screen = Play.Run("up -4 2.5", "show");

		Assert.Equal("tentacle " + CellAt(-4f, -1f).name + " at -4,-1 -> " + target + " at -4,2.5: LINKING", Link(screen));
		Play.Run("wait 15");
		Assert.Equal(CellBase.Tribe.CHLORY, CellAt(-4f, 2.5f).tribe);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ADragLinksToACellWithoutSelectSoundsOrCharacterAnimation()
	{
		PlayLevel1();
		CellBase target = CellAt(-4f, 2.5f);
		// Left empty, as a scene may leave them: an empty sound list and no character animation.
		target.GetComponent<CellSelectEffect>().soundCellSelect = new AudioClip[0];
		target.CharacterAnimation = null;

		Play.Run("down -4 -1", "drag -4 0.5", "drag -4 2.5", "up -4 2.5", "wait 1.5");

		Assert.EndsWith(": LINKED", Link(Play.Run("show")));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASwipeAcrossALinkedTentacleCutsIt()
	{
		PlayLevel1();
		Play.Run("down -4 -1", "drag -4 2.5", "up -4 2.5", "wait 1.5");
		Assert.EndsWith(": LINKED", Link(Play.Run("show")));

		Play.Run("down -5.5 0.75", "drag -4 0.75", "drag -2.5 0.75", "up -2.5 0.75");

		Assert.DoesNotContain(": LINKED", Link(Play.Run("show")) ?? "");
		Assert.True(Mission.MissionConfirm("703"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATouchWhileTheRoundIsPausedDoesNothing()
	{
		PlayLevel1();
		Play.Run("click PauseButton", "wait 1");

		string screen = Play.Run("down -4 -1", "drag -4 2.5", "up -4 2.5", "wait 3", "show");

		Assert.Null(Link(screen));
		Assert.Equal(new Vector3(5f, 5f, -2f), GameObject.FindGameObjectWithTag("Focus").transform.position);
		Assert.Empty(Engine.errors);
	}
}
