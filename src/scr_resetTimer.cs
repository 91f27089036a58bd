/*
 * Keeps one timer alive across scene loads and returns to s_title after totalTime seconds without
 * player input. Any held button or nonzero axis resets the countdown.
 */
using UnityEngine;

class scr_resetTimer : MonoBehaviour 
{
	public float totalTime = 30.0f;

	private float timer = 0.0f;
	private bool saveThis = false;

	private void Start()
	{
		// A second copy destroys itself at Start, so the first instance keeps counting.
		if (FindSceneObjectsOfType(typeof(scr_resetTimer)).Length > 1 && !saveThis)
		{
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this);
		saveThis = true;
	}

	private void Update()
	{
		timer += Time.deltaTime;

		if (timer >= totalTime)
		{
			timer = 0;
			Application.LoadLevel("s_title");
		}

		if (HaveInput())
			timer = 0.0f;
	}

	private bool HaveInput()
	{
		return (Input.GetButton("p1Block") || Input.GetButton ("p2Block")
		    || Input.GetButton ("p2Attack") || Input.GetButton ("p1Attack") || Input.GetButton("p1Jump") || Input.GetButton("p2Jump")
		    || Input.GetAxis ("p1Horizontal") != 0.0f || Input.GetAxis ("p2Horizontal") != 0.0f);
	}
}
