using UnityEngine;

/// <summary>
/// One-shot timer: once the delay has passed it sends the message to the target, then removes itself.
/// </summary>
class scr_Message : MonoBehaviour 
{
	private GameObject target;
	private string message;
	private float sendTime;

	public void Init(GameObject target, string message, float delay)
	{
		this.target = target;
		this.message = message;
		sendTime = Time.time + delay;
	}

	private void Update()
	{
		if (Time.time >= sendTime)
		{
			target.SendMessage(message);
			Destroy(this);
		}
	}
}
