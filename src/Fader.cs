using UnityEngine;

/// <summary>
/// A screen in front of a camera: fading in takes its material from opaque to clear after
/// fadeInDelay, fading out from clear to opaque.
/// </summary>
public class Fader : MonoBehaviour {

	public enum State {
		idle,
		fadingIn,
		fadingOut
	}
	public State state;
	public float fadeInDelay;
	public float fadeInInterval = 1f;
	public float fadeOutInterval = 1f;
	public float timeLeft;

	public void FadeIn() {
		state = State.fadingIn;
		timeLeft = fadeInDelay + fadeInInterval;
		SetAlpha( 1f );
	}

	public void FadeOut() {
		state = State.fadingOut;
		timeLeft = fadeOutInterval;
		SetAlpha( 0f );
	}

	void Update () {
		if( state == State.idle ) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if( state == State.fadingIn ) {
			SetAlpha( Mathf.Clamp01( timeLeft / fadeInInterval ) );
		} else {
			SetAlpha( 1f - Mathf.Clamp01( timeLeft / fadeOutInterval ) );
		}
		if( timeLeft <= 0 ) {
			state = State.idle;
		}
	}

	void SetAlpha( float alpha ) {
		Color c = renderer.material.color;
		c.a = alpha;
		renderer.material.color = c;
	}
}
