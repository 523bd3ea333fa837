// Stand-in for NGUI, the asset-store UI package: AddChild instantiates a prefab under a parent,
// and UILabel holds the text a label shows.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = (GameObject)Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		child.layer = parent.layer;
		return child;
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}
