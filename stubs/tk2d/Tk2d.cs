// Stand-in for 2D Toolkit (tk2dBaseSprite, tk2dSprite, tk2dAnimatedSprite, tk2dSpriteAnimator, tk2dSpriteDefinition,
// tk2dCamera, tk2dTextMesh): sprites keep their sprite name (through a shared name table of ids), order, scale and
// colour; animators keep their play flags; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	// One id per sprite name, shared by all sprites; id 0 is the unnamed sprite.
	static readonly List<string> names = new List<string> { "" };
	static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "", 0 } };

	public int spriteId;
	public int SortingOrder;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public int GetSpriteIdByName(string name)
	{
		name = name ?? "";
		int id;
		if (!ids.TryGetValue(name, out id))
		{
			id = names.Count;
			names.Add(name);
			ids[name] = id;
		}
		return id;
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return new tk2dSpriteDefinition { name = spriteId >= 0 && spriteId < names.Count ? names[spriteId] : "" };
	}

	// A 1x1 sprite around the object's position, sized by the sprite scale and the object's world scale.
	public Bounds GetBounds()
	{
		Vector3 s = transform.lossyScale;
		return new Bounds(transform.position, new Vector3(scale.x * s.x, scale.y * s.y, 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dAnimatedSprite : tk2dSprite
{
	public bool Playing { get; private set; }
	public bool Paused { get; set; }

	public void Play() { Playing = true; Paused = false; }
	public void Stop() { Playing = false; Paused = false; }
	public void Pause() { Paused = true; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing { get; private set; }
	public bool Paused { get; set; }
	public float ClipTimeSeconds { get; private set; }

	public void Play() { PlayFrom(0f); }

	public void PlayFrom(float clipStartTime)
	{
		Playing = true;
		Paused = false;
		ClipTimeSeconds = clipStartTime;
	}

	public void Stop() { Playing = false; }
}

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	// tk2d rebuilds the mesh from the text here; there is no mesh to rebuild.
	public void Commit() { }
}
