/*
 * Drives helper scripts straight from each test: the overlap check, one-shot sounds, the camera
 * shake, the white flash and particle cleanup. Each test starts from Engine.Reset, builds its own
 * objects, then runs steps through Host.Play and checks positions, colours, printed sounds or
 * whether objects are gone.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts that no level of the game calls: each test is their caller.
/// </summary>
public class EngineJobsTests
{
	/// <summary>
	/// With the default null parent the box is top-level, and its local position is also its world
	/// position.
	/// </summary>
	static GameObject Box(string name, float x, float y, float size, Transform parent = null)
	{
		GameObject box = new GameObject(name);
		box.transform.parent = parent;
		box.transform.localPosition = new Vector3(x, y, 0);
		box.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return box;
	}

	[Fact]
	public void AabbCollidesOverlappingBoxesAndMirrorsTheChildrenOfARootFacingLeft()
	{
		Engine.Reset();
		GameObject box = Box("box", 0, 0, 1);
		// Half-sizes of 0.5 and 0.5 give a reach of 1 on each axis: |0.8| and |0.3| are inside it,
		// while 1.5 on either axis is outside.
		Assert.True(Aabb.Colliding(box, Box("near", 0.8f, 0.3f, 1)));
		Assert.False(Aabb.Colliding(box, Box("beside", 1.5f, 0, 1)));
		Assert.False(Aabb.Colliding(box, Box("above", 0, 1.5f, 1)));

		GameObject root = new GameObject("root");
		root.transform.localScale = new Vector3(-1, 1, 1);
		// The fist sits at local x 0.75 under a root scaled -1, so the checks below hold only if
		// it counts as x -0.75. The "left" box is then 0.45 away, within 0.25 + 0.5, and the
		// "right" box is 1.95 away.
		GameObject fist = Box("fistbox", 0.75f, 0, 0.5f, root.transform);
		Assert.True(Aabb.Colliding(fist, Box("left", -1.2f, 0, 1)));
		Assert.False(Aabb.Colliding(fist, Box("right", 1.2f, 0, 1)));
	}

	[Fact]
	public void SoundHelperPlaysTheClipOnAnObjectOfItsOwnForTheClipsLength()
	{
		Engine.Reset();
		AudioClip clip = new AudioClip("boom", 0.5f);
		SoundHelper.PlaySound(clip, 0.4f, 2f);
		SoundHelper.PlaySoundAt(clip, new Vector3(3, 4, 0), 0.7f);
		// The two sound objects are the first two created after the reset, in call order.
		AudioSource first = Engine.objects[0].GetComponent<AudioSource>();
		AudioSource second = Engine.objects[1].GetComponent<AudioSource>();
		Assert.Equal(2, Play.Count("Snd: boom"));
		Assert.Equal(new[] { "boom", "boom" }, Play.Sounds());
		Assert.Same(clip, second.clip);
		Assert.Equal((0.4f, 2f, Vector3.zero), (first.volume, first.pitch, first.transform.position));
		Assert.Equal((0.7f, new Vector3(3, 4, 0)), (second.volume, second.transform.position));
		// The two objects go at different points: one within the first 28 steps, the other within
		// the next 3.
		Host.Play("28");
		Assert.Equal(1, Play.Count("Snd: boom"));
		Host.Play("3");
		Assert.Equal(0, Play.Count("Snd: boom"));
	}

	[Fact]
	public void CameraShakeStaysWithinTheMagnitudeAndEndsInPlace()
	{
		Engine.Reset();
		GameObject camera = new GameObject("camera");
		camera.transform.position = new Vector3(2, 3, -10);
		camera.AddComponent<scr_camera>();
		Host.Play("1");
		scr_camera.Instance.ShakeCamera(0.5f, new Vector2(1, 1));
		bool moved = false;
		for (int frame = 0; frame < 29; frame++)
		{
			Host.Play("1");
			Vector3 position = camera.transform.position;
			// With a magnitude of 1 on each axis, every shaken position stays within 1 of the
			// starting (2, 3).
			Assert.InRange(position.x, 1f, 3f);
			Assert.InRange(position.y, 2f, 4f);
			moved |= position.x != 2 || position.y != 3;
		}
		Assert.True(moved);
		Host.Play("3");
		Assert.Equal(new Vector3(2, 3, -10), camera.transform.position);
	}

	[Fact]
	public void WhiteFxFadesOutThenGoes()
	{
		Engine.Reset();
		GameObject fx = new GameObject("fx");
		tk2dBaseSprite sprite = fx.AddComponent<tk2dBaseSprite>();
		fx.AddComponent<scr_whiteFX>().Init(1f);
		// Halfway through a duration of 1, alpha is about 0.5; after 63 steps in all, the object
		// is gone.
		Host.Play("30");
		Assert.InRange(sprite.color.a, 0.45f, 0.55f);
		Host.Play("33");
		Assert.True(fx == null);

		GameObject flash = new GameObject("flash");
		sprite = flash.AddComponent<tk2dBaseSprite>();
		// With this overload the sprite id and the scale are applied at once, before any step
		// runs.
		flash.AddComponent<scr_whiteFX>().Init(1f, 7, new Vector3(2, 2, 1));
		Assert.Equal(7, sprite.spriteId);
		Assert.Equal(new Vector3(2, 2, 1), flash.transform.localScale);
	}

	[Fact]
	public void ParticlesAreRemovedOnceTheyStopPlaying()
	{
		Engine.Reset();
		GameObject fx = new GameObject("fx");
		fx.AddComponent<ParticleSystem>().duration = 0.3f;
		fx.AddComponent<KillParticlesWhenFinished>();
		// With a duration of 0.3, the object is still there after 17 steps and gone after 21.
		Host.Play("17");
		Assert.False(fx == null);
		Host.Play("4");
		Assert.True(fx == null);
	}
}
