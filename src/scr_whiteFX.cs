/*
 * Fades a sprite's alpha from its current value to zero over a given time with an iTween value
 * tween, then destroys its own GameObject; the three-argument Init first swaps the sprite and sets
 * the scale.
 */
using UnityEngine;

internal class scr_whiteFX : MonoBehaviour
{

	private tk2dBaseSprite sprite;

	public void Init(float time)
	{
		sprite = GetComponent<tk2dBaseSprite>();

		iTween.Init(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash (
			"from",  sprite.color.a,
			"to", 0f,
			"time", time,
			"onupdatetarget", gameObject,
			"onupdate", "UpdateFade",
			"oncompletetarget", gameObject,
			"oncomplete", "DestroyFX"
			));

	}

	public void Init(float time, int spriteID, Vector3 scale)
	{
		sprite = GetComponent<tk2dBaseSprite>();
		sprite.SetSprite(spriteID);
		transform.localScale = scale;
		
		iTween.Init(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash (
			"from",  sprite.color.a,
			"to", 0f,
			"time", time,
			"onupdatetarget", gameObject,
			"onupdate", "UpdateFade",
			"oncompletetarget", gameObject,
			"oncomplete", "DestroyFX"
			));
		
	}

	private void UpdateFade(float to)
	{
		// Only alpha changes; the sprite's current red, green and blue are kept.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, to);
	}

	private void DestroyFX()
	{
		Destroy(gameObject);
	}
}
