/*
 * Runs a two-player fighter pick screen: each frame it reads each player's horizontal axis to step
 * a choice through four slots, shows a preview of the current pick, and locks that pick when the
 * player holds their jump button. A locked pick is saved in PlayerPrefs under "p1" or "p2". Once
 * both players have locked, selection stays frozen and a scr_Message component is added with the
 * name StartGame, the method that loads the game scene.
 */
using UnityEngine;

public class scr_select : MonoBehaviour {

	public AudioClip snd_movemarker;
	public AudioClip snd_selecthero; 
	/// <summary>
	/// Fighter prefabs indexed by pick; the wrap logic in Update assumes exactly four entries,
	/// indices 0 to 3.
	/// </summary>
	public GameObject[] p1_fighters = new GameObject[4];
	public GameObject[] p2_fighters = new GameObject[4];
	/// <summary>
	/// The live preview instance for this player, replaced on every switch.
	/// </summary>
	public GameObject p1_current_fighter = null;
	public GameObject p2_current_fighter = null;
	
	public Transform p1_prelPos;
	public Transform p2_prelPos;
	
	private bool p1Ready = false;
	private bool p2Ready = false;
	private bool bothReady = false;
	/// <summary>
	/// Gate for stick steps: set true only when the axis reads exactly 0 and the player is not
	/// locked, and cleared after each step, so holding the stick moves one slot instead of one per
	/// frame.
	/// </summary>
	private bool p1CanSwitch = false;
	private bool p2CanSwitch = false;
	public int p1ChosenFighter = 0;
	public int p2ChosenFighter = 1;
	public float shakeTime = 0.4f;
	
	public float sBtnDelay = 0.5f;
	public GameObject btn_start;

	void Start () {
		// Spawns previews for the default picks, 0 for P1 and 1 for P2, before any input arrives.
		SwitchPlayer_p1 (p1ChosenFighter);
		SwitchPlayer_p2 (p2ChosenFighter);
	}
	
	void Update () {
		if (GetHorizontalAxis("1") == 0 && p1Ready == false) 
		{
			p1CanSwitch = true;	
		}

		if(GetHorizontalAxis("2") == 0 && p2Ready == false)
		{
			p2CanSwitch = true;
		}

		if(GetHorizontalAxis("1") > 0 && p1CanSwitch == true && p1Ready == false && bothReady == false)
		{
			// Wraps right past the end, so 3 becomes 0.
			p1ChosenFighter ++;

			if(p1ChosenFighter > 3)
			{
				p1ChosenFighter = 0;	
			}

			p1CanSwitch = false;

			Debug.Log("P1 fighter " + p1ChosenFighter + "!");

			SwitchPlayer_p1(p1ChosenFighter);

			SoundHelper.PlaySound(snd_movemarker);
		}
		else if(GetHorizontalAxis("1") < 0 && p1CanSwitch == true && p1Ready == false && bothReady == false)
		{
			// Wraps left past the start, so 0 becomes 3.
			p1ChosenFighter --;
			
			if(p1ChosenFighter < 0)
			{
				p1ChosenFighter = 3;	
			}

			p1CanSwitch = false;

			Debug.Log("P1 fighter " + p1ChosenFighter + "!");

			SwitchPlayer_p1(p1ChosenFighter);
			
			SoundHelper.PlaySound(snd_movemarker);
		}

		if(GetHorizontalAxis("2") > 0 && p2CanSwitch == true && p2Ready == false && bothReady == false)
		{
			p2ChosenFighter ++;
			
			if(p2ChosenFighter > 3)
			{
				p2ChosenFighter = 0;	
			}
			
			p2CanSwitch = false;
			
			Debug.Log("P2 fighter " + p2ChosenFighter + "!");
			
			SwitchPlayer_p2(p2ChosenFighter);
			
			SoundHelper.PlaySound(snd_movemarker);
		}
		else if (GetHorizontalAxis("2") < 0 && p2CanSwitch == true && p2Ready == false && bothReady == false)
		{
			p2ChosenFighter --;

			if(p2ChosenFighter < 0)
			{
				p2ChosenFighter = 3;	
			}
			
			p2CanSwitch = false;
			
			Debug.Log("P2 fighter " + p2ChosenFighter + "!");
			
			SwitchPlayer_p2(p2ChosenFighter);
			
			SoundHelper.PlaySound(snd_movemarker);
	}

		// V - PRESS (A)

		if(GetAction ("1") && p1Ready == false && bothReady == false)
		{
			// GetAction reports a held button, but setting p1Ready below blocks this branch on
			// later frames, so it runs once per lock.
			SoundHelper.PlaySound(snd_selecthero);

			p1Ready = true;
			Debug.Log ("P1 Ready!");
			PlayerPrefs.SetInt("p1", p1ChosenFighter);

			// Shake
			iTween.ShakePosition (gameObject, iTween.Hash (
				"amount", new Vector3 (0, 1.2f, 0),
				"time", shakeTime
				));
			
		}
		
		if(GetAction ("2") && p2Ready == false && bothReady == false)
		{
			SoundHelper.PlaySound(snd_selecthero);

			p2Ready = true;
			Debug.Log ("P2 Ready!");
			PlayerPrefs.SetInt("p2", p2ChosenFighter);

			// Shake
			iTween.ShakePosition (gameObject, iTween.Hash (
				"amount", new Vector3 (0, 1.2f, 0),
				"time", shakeTime
				));

		}
		
		// Runs once: clearing both ready flags and setting bothReady means neither action branch
		// nor this one can pass again, and bothReady alone stops the stick from changing picks now
		// that the ready flags are false.
		if(p1Ready == true && p2Ready == true)
		{
			Debug.Log ("Both Ready Press Start!!");
			p1Ready = false;
			p2Ready = false;
			bothReady = true;
			var msgScript = gameObject.AddComponent<scr_Message>();
			msgScript.Init (gameObject, "StartGame", 1.5f);
		}
	}

	void StartGame () {
		Application.LoadLevel ("s_game");
	}

	void SwitchPlayer_p1(int fighterIndex)
	{
		if(p1_current_fighter != null)
		{
			Destroy(p1_current_fighter);
		}
		
		// The old preview is destroyed first so each player has one instance; fighterIndex must be
		// a valid index into p1_fighters.
		p1_current_fighter = (GameObject)Instantiate(p1_fighters[fighterIndex], p1_prelPos.position, p1_prelPos.rotation);
		
		// X scale is forced to 16 here and to -16 for P2, so the two previews are mirror images.
		p1_current_fighter.transform.localScale = new Vector3(16f,p1_current_fighter.transform.localScale.y,p1_current_fighter.transform.localScale.z);
		
		Debug.Log(fighterIndex);
	}

	void SwitchPlayer_p2(int fighterIndex)
	{
		if(p2_current_fighter != null)
		{
			Destroy(p2_current_fighter);
		}
		
		p2_current_fighter = (GameObject)Instantiate(p2_fighters[fighterIndex], p2_prelPos.position, p2_prelPos.rotation);
		
		p2_current_fighter.transform.localScale = new Vector3(-16f,p2_current_fighter.transform.localScale.y,p2_current_fighter.transform.localScale.z);
		
		Debug.Log(fighterIndex);
	}
	
	public float GetHorizontalAxis(string index) {
		// Builds the axis name from the player number, so "1" reads "p1Horizontal".
		return Input.GetAxis("p"+index+"Horizontal");
	}
	public bool GetAction(string index) {
		// GetButton is true on every frame the button is held, not only the frame it goes down.
		return Input.GetButton("p"+index+"Jump");
	}

}
