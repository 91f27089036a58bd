/*
 * A collectible coin. The manager tests players against its pickUpArea child, and PickedUp credits
 * the player and then removes the coin.
 */
using UnityEngine;

public class scr_items : MonoBehaviour 
{
	public GameObject pickupArea;

	void Start ()
	{
		pickupArea = transform.FindChild("pickUpArea").gameObject;
	}

	public void PickedUp(scr_entity entity)
	{
		entity.PickedUp();
		Destroy (this.gameObject);
	}

}
