/*
 * Builds the win screen from values saved earlier: PlayerPrefs "p1w" picks the winner, and "p1" or
 * "p2" picks which of four fighter objects slides to fighterPos. The winner's number, the fighter
 * and the win box each call Shake when they land, so the screen shakes and plays snd_pow up to
 * three times. Only after the box lands can either player's Start return to the title scene.
 */
using UnityEngine;

public class scr_win : MonoBehaviour {

	public float fighterDelay = 0.5f;
	public float numberDelay = 0.5f;
	public float winBoxDelay = 1f;
	public float sBtnDelay = 0.5f;
	/// <summary>
	/// These four objects serve both players: a P2 win also moves one of them, chosen by the "p2"
	/// index.
	/// </summary>
	public GameObject p1_fighter_0;
	public GameObject p1_fighter_1;
	public GameObject p1_fighter_2;
	public GameObject p1_fighter_3;
	
	public float shakeTime = 0.5f;
	public AudioClip snd_pow;
	
	public GameObject p1_won_nr;
	public GameObject p2_won_nr;
	public Transform fighterPos;
	public GameObject winbox;
	public GameObject btn_start;
	public bool player1Won = true;
	bool canExit = false;
	
	void Start () {
		iTween.MoveTo (winbox, iTween.Hash (
			"position", new Vector3 (0, 0, 4),
			"time", 0.2f,
			"delay", winBoxDelay,
			"oncompletetarget", gameObject,
			"oncomplete", "BoxLanded",
			"easetype", iTween.EaseType.linear
			));

		// The button slides in sBtnDelay after the box starts, at 1.5 s with the defaults, and has
		// no callback.
		iTween.MoveTo (btn_start, iTween.Hash (
			"position", new Vector3 (0.09f, -4.4f, -2),
			"time", 0.2f,
			"delay", winBoxDelay + sBtnDelay,
			"easetype", iTween.EaseType.linear
			));
		
		// PlayerPrefs.GetInt returns 0 for a missing key, which converts to false and shows player
		// 2 as the winner; any nonzero value means player 1.
		player1Won = System.Convert.ToBoolean (PlayerPrefs.GetInt ("p1w"));

		if (player1Won) {

			iTween.MoveTo (p1_won_nr, iTween.Hash (
				"position", Vector3.zero,
				"time", 0.2f,
				"delay", numberDelay,
				"oncompletetarget", gameObject,
				"oncomplete", "Shake",
				"easetype", iTween.EaseType.linear
				));


			// A saved index outside 0 to 3 matches no branch, so no fighter slides in.
			if (PlayerPrefs.GetInt ("p1") == 0) {
				iTween.MoveTo (p1_fighter_0, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p1") == 1) {
				iTween.MoveTo (p1_fighter_1, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p1") == 2) {
				iTween.MoveTo (p1_fighter_2, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p1") == 3) {
				iTween.MoveTo (p1_fighter_3, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			}

		} else {

			iTween.MoveTo (p2_won_nr, iTween.Hash (
				"position", Vector3.zero,
				"time", 0.2f,
				"delay", numberDelay,
				"oncompletetarget", gameObject,
				"oncomplete", "Shake",
				"easetype", iTween.EaseType.linear
				));

			if (PlayerPrefs.GetInt ("p2") == 0) {
				iTween.MoveTo (p1_fighter_0, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p2") == 1) {
				iTween.MoveTo (p1_fighter_1, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p2") == 2) {
				iTween.MoveTo (p1_fighter_2, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			} else if (PlayerPrefs.GetInt ("p2") == 3) {
				iTween.MoveTo (p1_fighter_3, iTween.Hash (
					"position", fighterPos.position,
					"time", 0.2f,
					"delay", fighterDelay,
					"oncompletetarget", gameObject,
					"oncomplete", "Shake",
					"easetype", iTween.EaseType.linear
					));

			}

		
		}
	
	}

	void Update () {

		if (GetStart ("1") && canExit) {
			Application.LoadLevel ("s_title");
		}
		
		if (GetStart ("2") && canExit) {
			Application.LoadLevel ("s_title");
		}
		
	}	

	/// <summary>
	/// Exit unlocks only here, at winBoxDelay plus the 0.2 s move, 1.2 s with the defaults.
	/// </summary>
	void BoxLanded (){
		Shake ();
		canExit = true;
	}
	
	void Shake(){
		// Shakes this object only on the y axis, by 1.5 units, for shakeTime seconds.
		iTween.ShakePosition (gameObject, iTween.Hash (
			"amount", new Vector3 (0, 1.5f, 0),
			"time", shakeTime
			));
		SoundHelper.PlaySound (snd_pow);
	}

	public bool GetStart(string index) {
		return Input.GetButton("p"+index+"Start");
	}
}
