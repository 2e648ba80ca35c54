// The round's in-game tutorial: the TutorialManager and the Comment object (TutorialCommentManager with its dim
// and its two anchors) under the round's manager object, and the prefabs the map loaders instantiate for a level's
// <Tutorial> entries: the image hint (GUITexture placed by GUITextureToObject) and the speech bubbles (the pause bubble
// with its OK button, three plain bubble sizes and the chalk arrow), each a TutorialComment with its sprite, its text
// and its link button.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The tutorial prefabs; rebuilt when an engine reset destroyed them.</summary>
	public class TutorialPieces
	{
		public GameObject image, arrow, yes, no, no2, no3;
	}

	static TutorialPieces tutorialPieces;

	/// <summary>The Comment object (tag Comment) and the TutorialManager (tag TutorialManager) under the manager, so that
	/// pausing the manager reaches the hints; the manager object is the loader that also hears each event.</summary>
	static TutorialManager BuildTutorials(GameObject manager)
	{
		GameObject comment = Obj("Comment", manager, "Comment");
		TutorialCommentManager comments = Add<TutorialCommentManager>(comment);
		comments.commentbackground = Add<TweenAlpha>(Obj("CommentBack", comment));
		comments.ancL = Obj("AnchorLeft", comment);
		comments.ancL.transform.position = new Vector3(-5f * Screen.width / Screen.height, 0f, 0f);
		comments.ancC = Obj("AnchorCenter", comment);
		TutorialManager tutorials = Add<TutorialManager>(Obj("TutorialManager", manager, "TutorialManager"));
		tutorials.comment = comment;
		tutorials.loader = manager;
		return tutorials;
	}

	public static TutorialPieces Tutorials()
	{
		if (tutorialPieces != null && tutorialPieces.yes != null) return tutorialPieces;
		TutorialPieces t = new TutorialPieces();
		GameObject image = Obj("TutorialImage");
		Add<GUITexture>(image);
		GUITextureToObject place = Add<GUITextureToObject>(image);
		place.anchorH = GUITextureToObject.AnchorH.MIDDLE;
		place.anchorV = GUITextureToObject.AnchorV.CENTER;
		Add<Tutorial>(image);
		Add<Movement>(image);
		t.image = Engine.Prefab(image);
		t.yes = Bubble("TutorialPause", 560, 240, true);
		t.no = Bubble("TutorialBubble", 400, 160, false);
		t.no2 = Bubble("TutorialBubble2", 560, 200, false);
		t.no3 = Bubble("TutorialBubble3", 720, 240, false);
		t.arrow = Bubble("TutorialArrow", 200, 100, false);
		return tutorialPieces = t;
	}

	/// <summary>A speech bubble: its sprite (the map names it), its text, the link button (hidden without a link) and,
	/// on a pause bubble, the OK button that closes it.</summary>
	static GameObject Bubble(string name, int width, int height, bool pause)
	{
		GameObject go = Obj(name);
		TutorialComment comment = Add<TutorialComment>(go);
		Add<Movement>(go);
		comment.background = Sprite("TutorialSprite", go);
		comment.background.width = width;
		comment.background.height = height;
		comment.commentlabel = Label("TutorialText", go);
		if (pause) comment.btn = Button("TutorialOK", go, comment, "ButtonCommentClick");
		comment.linkBtn = Button("TutorialLink", go, comment, "ButtonLinkClick").gameObject;
		return Engine.Prefab(go);
	}

	/// <summary>Gives a stage map loader its tutorial prefabs.</summary>
	public static void SetTutorialPrefabs(MapLoader loader)
	{
		TutorialPieces t = Tutorials();
		loader.tutorialPrefab = t.image;
		loader.arrowPrefab = t.arrow;
		loader.tutorialcommentPrefabYes = t.yes;
		loader.tutorialcommentPrefabNo = t.no;
		loader.tutorialcommentPrefabNo2 = t.no2;
		loader.tutorialcommentPrefabNo3 = t.no3;
	}

	/// <summary>Gives the challenge map loader its tutorial prefabs (it has no arrow).</summary>
	public static void SetTutorialPrefabs(ChallengeMaploader loader)
	{
		TutorialPieces t = Tutorials();
		loader.tutorialPrefab = t.image;
		loader.tutorialcommentPrefabYes = t.yes;
		loader.tutorialcommentPrefabNo = t.no;
		loader.tutorialcommentPrefabNo2 = t.no2;
		loader.tutorialcommentPrefabNo3 = t.no3;
	}
}
