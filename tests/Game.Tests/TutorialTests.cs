/*
 * Drives level 1's tutorial through scripted commands: the opening bubble that holds the round,
 * then the drag hint with its arrow sprite, which both go once a drag sends seeds. A bubble added
 * by hand checks that its sub-message alone does not show it, and an image hint is checked to be
 * placed through the camera whose culling mask holds its layer.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The in-game tutorial of level 1: bubbles and hints that appear and go on the round's events.</summary>
public class TutorialTests
{
	[Fact]
	public void LevelOneBubblesPauseCloseAndGoWithTheDrag()
	{
		Scenes.Start(null, 0);
		string screen = Play.Run("wait 10", "click TutorialDone", "click Level1", "wait 3", "click OK", "wait 3", "wait 2", "show");
		Assert.Contains("label TutorialText: Welcome! The cell at the lower left is yours.", screen);
		Assert.Contains("cell Chlory(Clone): CHLORY seeds 30 at -4,-1", screen);   // the pause bubble holds the round

		screen = Play.Run("click TutorialOK", "show");
		Assert.DoesNotContain("Welcome!", screen);
		Assert.Contains("label TutorialText: Drag from your cell to the neutral cell above it", screen);
		Assert.Contains("sprite TutorialSprite: chalk_arrow", screen);
		Assert.Single(Object.FindObjectsOfType<Tutorial>());   // the image hint

		// Drags from the own cell at -4,-1 up to -4,2.5, the neutral cell above it, so seeds leave
		// and the drag hint ends.
		screen = Play.Run("down -4 -1", "drag -4 1", "drag -4 2.5", "up -4 2.5", "wait 2", "show");
		Assert.Contains("label TutorialText: Your tentacle carries seeds into the cell.", screen);
		Assert.DoesNotContain("Drag from your cell", screen);
		Assert.DoesNotContain("chalk_arrow", screen);
		Assert.Empty(Object.FindObjectsOfType<Tutorial>());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APauseBubbleWithASubMessageOpensOnItsAppearMessageOnceTheSubMessageCame()
	{
		Scenes.Start(null, 0);
		Play.Run("wait 10", "click TutorialDone", "click Level1", "wait 3", "click OK", "wait 3", "wait 2", "click TutorialOK");
		GameObject bubble = Object.Instantiate(Scenes.Tutorials().yes);
		TutorialComment comment = bubble.GetComponent<TutorialComment>();
		comment.appearMsg = "tut_appear";
		comment.subMsg = "tut_sub";
		TutorialCommentManager comments = GameObject.FindGameObjectWithTag("Comment").GetComponent<TutorialCommentManager>();
		// The bubble, its type name "yes" and 0 go to the manager in one object array.
		comments.AddTutorialComments(new object[] { bubble, "yes", 0 });

		comments.OnTutorialEvent("tut_sub");
		Assert.False(bubble.activeSelf);
		comments.OnTutorialEvent("tut_appear");
		Assert.True(bubble.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnImageHintIsPlacedThroughTheCameraThatRendersItsLayer()
	{
		Scenes.Start(null, 0);
		// The main camera skips layer 8 and the new one renders only it; at x 100 the new camera
		// maps the origin to a viewport point unlike the main camera's.
		Camera.main.cullingMask = ~(1 << 8);
		Camera hints = new GameObject("HintCamera").AddComponent<Camera>();
		hints.cullingMask = 1 << 8;
		hints.transform.position = new Vector3(100f, 0f, -10f);
		GameObject image = new GameObject("Hint");
		image.layer = 8;
		image.AddComponent<GUITexture>().texture = new Texture2D();
		image.AddComponent<GUITextureToObject>();
		// One step lets the hint component move the image before its position is compared.
		Engine.Step();
		Assert.Equal(hints.WorldToViewportPoint(Vector3.zero), image.transform.position);
	}
}
