using UnityEngine;
using System.Collections;

/// <summary>
/// Flows its sprite's colour through colours, time seconds from one to the next.
/// </summary>
public class lightColouTween : MonoBehaviour {

	public Color[] colours = { Color.white, new Color(1f, 0.4f, 0.4f), new Color(0.4f, 0.6f, 1f) };
	public float time = 1;

	void StartFlow()
	{
		StopCoroutine("Flow");
		StartCoroutine("Flow");
	}

	public void Stop()
	{
		StopCoroutine("Flow");
		UISprite sprite = GetComponent<UISprite>();
		// The alpha stays as TweakAlpha left it.
		sprite.color = new Color(colours[0].r, colours[0].g, colours[0].b, sprite.alpha);
	}

	void TweakAlpha(float num)
	{
		GetComponent<UISprite>().alpha = num;
	}

	IEnumerator Flow()
	{
		UISprite sprite = GetComponent<UISprite>();
		int i = 0;
		while (enabled)
		{
			Color from = colours[i % colours.Length];
			Color to = colours[(i + 1) % colours.Length];
			float t = 0;
			while (t < time)
			{
				t += Time.deltaTime;
				// The alpha stays as TweakAlpha left it.
				Color c = Color.Lerp(from, to, t / time);
				c.a = sprite.alpha;
				sprite.color = c;
				yield return null;
			}
			i++;
		}
	}
}
