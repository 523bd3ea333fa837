// Stand-in for iTween, the asset-store tweening package: MoveTo moves an object linearly to a
// Transform or a Vector3 over "time" seconds.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3 _from;
	object _to;
	float _time;
	float _elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._from = target.transform.position;
		tween._to = args["position"];
		tween._time = System.Convert.ToSingle(args["time"]);
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		Transform to = _to as Transform;
		transform.position = Vector3.Lerp(_from, to != null ? to.position : (Vector3)_to, _elapsed / _time);
		if(_elapsed >= _time)
			Destroy(this);
	}
}
