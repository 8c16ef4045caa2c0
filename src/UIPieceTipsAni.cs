/*
 * Flashes a piece as a hint: Play brightens the texture shader and runs a TweenAlpha back and
 * forth for a set number of passes, then restores the normal shader and full alpha and removes the
 * tween; Stop does the same cleanup early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPieceTipsAni : MonoBehaviour
{

	public void Play(float duration, int count)
	{
		TweenAlpha ta = gameObject.GetComponent<TweenAlpha> ();
		if (ta != null) 
		{
			// An existing TweenAlpha means a fade is running, so the call is ignored.
			return;
		}

		// Set color full
		SetTextureHighLight(true);

		ta = gameObject.AddComponent<TweenAlpha> ();
		StartCoroutine (PlayFadeLoop (ta, 1, 0, duration, count));
	}

	private void SetTextureHighLight(bool isHighLight)
	{
		if (isHighLight) 
		{
			UITexture tex = this.gameObject.GetComponent<UITexture> ();
			tex.shader = Shader.Find ("Unlit/Transparent Colored (Bright)");
		} 
		else
		{
			UITexture tex = this.gameObject.GetComponent<UITexture> ();
			tex.shader = Shader.Find ("Unlit/Transparent Colored");
			tex.alpha = 1;
		}
	}

	public void Stop()
	{
		StopAllCoroutines ();
		TweenAlpha ta = gameObject.GetComponent<TweenAlpha> ();
		if (ta != null) 
		{
			Destroy (ta);
		}
		SetTextureHighLight (false);
	}

	private IEnumerator PlayFadeLoop(TweenAlpha ta, float from, float to, float duration, int count)
	{
		for (int i = 0; i < count; i++) 
		{
			ta.ResetToBeginning ();
			ta.style = UITweener.Style.Once;
			ta.delay = 0;
			ta.duration = duration;

			// Even passes fade from→to and odd passes fade back, so Play(0.2, 4) runs 1→0, 0→1,
			// 1→0, 0→1 over 0.8 seconds.
			if (i % 2 == 0) {
				ta.from = from;
				ta.to = to;
			} else {
				ta.from = to;
				ta.to = from;
			}

			ta.PlayForward ();

			yield return new WaitForSeconds (duration);
		}

		SetTextureHighLight (false);
		Destroy (ta);
	}
}
