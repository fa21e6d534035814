// Stand-in for 2D Toolkit (tk2d): sprites, text meshes and a sprite animator that only remember what they were told to show.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public string spriteName;
	public int SortingOrder { get; set; }
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSlicedSprite : tk2dSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = new Color(1, 1, 1);
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	public bool Paused { get; private set; }

	public void Play(string name)
	{
		// No frames advance and AnimationEventTriggered is never raised, unlike tk2d's animator.
		if (CurrentClip == null || CurrentClip.name != name) CurrentClip = new tk2dSpriteAnimationClip { name = name };
		Playing = true;
		Paused = false;
	}

	public void Pause() { Paused = true; }
	public void Resume() { Paused = false; }
	public void Stop() { Playing = Paused = false; }
}

public class tk2dUIItem : MonoBehaviour { }
