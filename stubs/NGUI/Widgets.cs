// Replaces the NGUI UI kit: rects, widgets, labels, sprites, panels, sliders and NGUITools.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1;
	public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UIPanel : UIRect { }

public class UISlider : MonoBehaviour
{
	public float value;
}

public static class NGUITools
{
	// Switching on leaves the children's own states alone; only when none of them is on do they all
	// come on, as the kit does.
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		bool anyOn = false;
		foreach (Transform t in go.transform) anyOn |= t.gameObject.activeSelf;
		if (state && !anyOn) foreach (Transform t in go.transform) SetActive(t.gameObject, true);
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip != null && volume > 0) Debug.Log("[Sound] " + clip.name + " volume " + volume + " pitch " + pitch);
	}
}
