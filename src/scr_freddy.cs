using UnityEngine;

class scr_freddy : scr_entity
{
	// Use this for initialization
	protected override void OnStart ()
	{
		base.OnStart ();
		// Sets up iTween on this fighter in addition to the base start-up.
		iTween.Init (this.gameObject);
	}
}
