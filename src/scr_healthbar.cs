using UnityEngine;

/// <summary>
/// A fighter's health bar: shows the health left, 0 to 1, as the x scale of its own transform.
/// </summary>
public class scr_healthbar : MonoBehaviour 
{
	public void SetHealth(float health)
	{
		transform.localScale = new Vector3(health, transform.localScale.y, transform.localScale.z);
	}
}
