// Stand-in for NGUI, the user-interface kit for Unity, which can't be had here: the widgets keep
// what the game's scripts set on them (texts, sprite names, values); nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public static class NGUITools
{
	/// <summary>A copy of the prefab's objects and components under the parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) => Engine.Instantiate(prefab, parent);

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	// No sound device: nothing is played.
	public static AudioSource PlaySound(AudioClip clip) => null;
}
