// Small working replacement of iTween, written from the game's calls: each tween is a component on its
// target that moves, shakes or counts a value over time in its Update. Not iTween's code.
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// One tween: it waits its delay, then over its time moves its object to a position, shakes it and
/// puts it back, or sends a value going from one number to another; at the end it sends oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private string kind;
	private Hashtable args;
	private float elapsed;
	private bool running;
	private bool done;
	private Vector3 start;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Warms the target up with a move of time 0 to where it stands then.
	/// </summary>
	public static void Init(GameObject target)
	{
		MoveTo(target, Hash());
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, "shake", args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "shake", Hash("amount", amount, "time", time));
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	/// <summary>
	/// A new tween replaces the one of the same kind running on the target.
	/// </summary>
	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind && !t.done))
		{
			old.done = true;
			if (old.running && kind == "shake")
				old.transform.position = old.start;
			Destroy(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
	}

	private float Number(string key)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0;
	}

	private void Update()
	{
		if (done)
			return;
		elapsed += Time.deltaTime;
		float delay = Number("delay");
		float time = Number("time");
		if (elapsed < delay)
			return;
		if (!running)
		{
			running = true;
			start = transform.position;
		}
		float part = time > 0 ? System.Math.Min((elapsed - delay) / time, 1) : 1;
		if (kind == "move")
		{
			Vector3 end = args.ContainsKey("position") ? (Vector3)args["position"] : start;
			transform.position = start + (end - start) * part;
		}
		else if (kind == "shake")
		{
			Vector3 amount = (Vector3)args["amount"] * (1 - part);
			transform.position = start + new Vector3(amount.x * Random.Range(-1f, 1f), amount.y * Random.Range(-1f, 1f), amount.z * Random.Range(-1f, 1f));
		}
		else
			Send("onupdate", Number("from") + (Number("to") - Number("from")) * part);
		if (part >= 1)
		{
			done = true;
			Send("oncomplete", null);
			Destroy(this);
		}
	}

	/// <summary>
	/// Sends the message named under the key to its target, else to the tween's own object.
	/// </summary>
	private void Send(string key, object value)
	{
		if (args.ContainsKey(key))
			(args[key + "target"] as GameObject ?? gameObject).SendMessage((string)args[key], value);
	}
}
