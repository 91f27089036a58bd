using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a fresh engine with a level loaded through the host, and looks at the scene.
/// </summary>
static class Play
{
	public static void Level(string level)
	{
		Engine.Reset();
		Host.Load(level);
	}

	public static GameObject Find(string name)
	{
		return Engine.objects.FirstOrDefault(o => o.name == name);
	}

	public static int Count(string name)
	{
		return Engine.objects.Count(o => o.name == name);
	}

	/// <summary>
	/// The sounds played so far, in order.
	/// </summary>
	public static string[] Sounds()
	{
		return Engine.Printed.Where(l => l.Contains(" sound: ")).Select(l => l.Substring(l.IndexOf("sound: ") + 7)).ToArray();
	}
}
