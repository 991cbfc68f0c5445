// Stand-in for the 2D Toolkit (tk2d) sprite library: only the members that src/ calls. No art and no rendering:
// one shared collection gives each sprite name an id, every sprite and text mesh carries a Renderer as the real
// ones carry a mesh renderer, and each tells the engine's text view what it shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	static readonly List<string> names = new List<string> { "" };
	static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "", 0 } };

	public int spriteId;
	public Color color = new Color (1, 1, 1, 1);
	public Vector3 scale = new Vector3 (1, 1, 1);

	public int GetSpriteIdByName (string name) {
		int id;
		if (!ids.TryGetValue (name, out id)) {
			id = names.Count;
			names.Add (name);
			ids[name] = id;
		}
		return id;
	}

	internal override void OnAttach () { AddRenderer (); }

	internal override string Describe () { return names[spriteId]; }
}

// The real sliced sprite stands beside tk2dSprite; here it is one, as src/ uses nothing of its own.
public class tk2dSlicedSprite : tk2dSprite {
}

public class tk2dAnimatedSprite : tk2dSprite {
	public delegate void AnimationCompleteDelegate (tk2dAnimatedSprite sprite, int clipId);
	[System.NonSerialized] public AnimationCompleteDelegate animationCompleteDelegate;

	// A clip of these plays once, for this many frames; every other clip loops.
	static readonly string[] once = { "crash", "bomb", "die", "hurt", "attack" };
	const int ONCE_FRAMES = 10;

	public string clip;
	int frame;
	bool playing;

	public void Play (string name) {
		clip = name;
		Play ();
	}

	public void Play () {
		frame = 0;
		playing = clip != null;
	}

	public void Stop () { playing = false; }

	internal override void Tick () {
		if (playing && once.Any (clip.Contains) && ++frame >= ONCE_FRAMES) {
			playing = false;
			if (animationCompleteDelegate != null) animationCompleteDelegate (this, GetSpriteIdByName (clip));
		}
	}

	internal override string Describe () { return clip ?? base.Describe (); }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color, color2;
	string shown = "";

	// The text shows once committed.
	public void Commit () { shown = text; }

	internal override void OnAttach () { AddRenderer (); }

	internal override string Describe () { return "\"" + shown + "\""; }
}

public class tk2dStaticSpriteBatcher : MonoBehaviour {
	internal override void OnAttach () { AddRenderer (); }
}

// A press shows the down sprite, sends the message to the target object as SendMessage does, then shows the up sprite.
public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;
	public string buttonDownSprite, buttonUpSprite, buttonPressedSprite;

	public void setButtonDownSprite (string name) { buttonDownSprite = name; }
	public void setButtonUpSprite (string name) { buttonUpSprite = name; }
	public void setButtonPressedSprite (string name) { buttonPressedSprite = name; }

	public void Press () {
		tk2dSprite sprite = GetComponent<tk2dSprite> ();
		if (buttonDownSprite != null) sprite.spriteId = sprite.GetSpriteIdByName (buttonDownSprite);
		Engine.Send (targetObject, messageName);
		if (buttonUpSprite != null) sprite.spriteId = sprite.GetSpriteIdByName (buttonUpSprite);
	}
}
