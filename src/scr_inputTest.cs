/*
 * Shows the p1Start button's state: the camera background is green while it is held and red
 * otherwise.
 */
using UnityEngine;

class scr_inputTest : MonoBehaviour 
{
	private void Update()
	{
		if (Input.GetButton("p1Start"))
		{
			camera.backgroundColor = Color.green;
		}
		else
		{
			camera.backgroundColor = Color.red;
		}
	}
}
