/*
 * Keeps the most recently started camera reachable through a static Instance and shakes its object
 * with iTween on request.
 */
using UnityEngine;

class scr_camera : MonoBehaviour 
{
	static scr_camera instance = null;	
	public static scr_camera Instance { get { return instance; } }

	// Use this for initialization
	void Start () 
	{
		instance = this;
		iTween.Init(this.gameObject);
	}

	public void ShakeCamera(float time, Vector2 magnitude)
	{
		iTween.ShakePosition (this.gameObject, magnitude, time);
	}
}
