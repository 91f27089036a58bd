/*
 * Plays clips as one-shots. Each call creates a temporary object with an AudioSource, starts it,
 * and schedules the object's destruction for when playback should end. The overloads differ in
 * position (the origin or a given point), volume (1 by default) and pitch. Every call makes its
 * own object, so overlapping calls play at the same time.
 */
using UnityEngine;

class SoundHelper 
{
	public static void PlaySound(AudioClip clip)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = Vector3.zero;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.volume = 1.0f;
		asource.Play ();

		// The object lives exactly one clip length.
		GameObject.Destroy(snd, clip.length);
	}

	/// <summary>
	/// Works like the first overload but uses the caller's volume. Pitch stays at its default, so
	/// the object still lives exactly one clip length.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = Vector3.zero;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.volume = volume;
		asource.Play ();
		
		GameObject.Destroy(snd, clip.length);
	}
	
	/// <summary>
	/// Pitch changes playback length, so the object lives the clip length divided by the pitch.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = Vector3.zero;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.pitch = pitch;
		asource.volume = volume;
		asource.Play ();
		
		// For example, a 3 s clip at pitch 1.5 is destroyed after 2 s, as playback ends.
		GameObject.Destroy(snd, clip.length / pitch);
	}

	/// <summary>
	/// The positional variants put the temporary object at pos instead of the origin, so the sound
	/// comes from that world point.
	/// </summary>
	public static void PlaySoundAt(AudioClip clip, Vector3 pos)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = pos;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.volume = 1.0f;
		asource.Play ();
		
		GameObject.Destroy(snd, clip.length);
	}

	public static void PlaySoundAt(AudioClip clip, Vector3 pos, float volume)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = pos;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.volume = volume;
		asource.Play ();
		
		GameObject.Destroy(snd, clip.length);
	}

	public static void PlaySoundAt(AudioClip clip, Vector3 pos, float volume, float pitch)
	{
		GameObject snd = new GameObject("Snd: " + clip.name);
		snd.transform.position = pos;
		AudioSource asource = snd.AddComponent<AudioSource>();
		asource.clip = clip;
		asource.pitch = pitch;
		asource.volume = volume;
		asource.Play ();
		
		// The same pitch rule applies here: a 1 s clip at pitch 0.5 lives 2 s.
		GameObject.Destroy(snd, clip.length / pitch);
	}
}
