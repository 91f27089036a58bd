/*
 * Plays the title intro: the logo slides to the origin after logoDelay, and its landing shakes
 * this object, starts the music, plays a sound and unlocks Start, which then loads the select
 * scene from either player's pad.
 */
using UnityEngine;

public class scr_title : MonoBehaviour {

	public float logoDelay = 1f;
	public float sBtnDelay = 0.5f;
	public GameObject logo;
	public float shakeTime = 0.5f;

	public AudioSource music;
	public AudioClip snd_kwe;
	public AudioClip snd_glitter;

	public GameObject chars;
	public GameObject btn_start;
	bool canStart = false;

	void Start () {
		iTween.MoveTo (logo, iTween.Hash (
			"position", Vector3.zero,
			"time", 0.2f,
			"delay", logoDelay,
			"oncompletetarget", gameObject,
			"oncomplete", "LogoLanded",
			"easetype", iTween.EaseType.linear
			));

		// A time of 0 makes the button and the character art jump into place at logoDelay +
		// sBtnDelay, 1.5 s with the defaults.
		iTween.MoveTo (btn_start, iTween.Hash (
			"position", new Vector3 (0.09f, -4.5f, 0),
			"time", 0,
			"delay", logoDelay + sBtnDelay
			));

		iTween.MoveTo (chars, iTween.Hash (
			"position", new Vector3 (0, -8, 0),
			"time", 0,
			"delay", logoDelay + sBtnDelay
			));

		SoundHelper.PlaySound (snd_glitter);
	}

	void Update () {

		// Start presses are ignored until LogoLanded sets canStart.
		if (GetStart ("1") && canStart)
		{
			Application.LoadLevel ("s_select");
		}

		if (GetStart ("2") && canStart)
		{
			Application.LoadLevel ("s_select");
		}

	}

	void LogoLanded () {
		iTween.ShakePosition (gameObject, iTween.Hash (
			"amount", Vector3.one,
			"time", shakeTime
			));

		music.Play();
		SoundHelper.PlaySound(snd_kwe);

		canStart = true;
	}

	public bool GetStart(string index) {
		return Input.GetButton("p"+index+"Start");
	}

}
