// Stand-in for NJG MiniMap, the asset-store minimap package: the map, its minimap view and the
// items marked on it. Drawing the map is the renderer's work, which this stand-in does not do.
using UnityEngine;

public class NJGMap : MonoBehaviour
{
	public static NJGMap instance;

	public NJGMiniMap miniMap = new NJGMiniMap();

	void Awake()
	{
		instance = this;
	}

	public void GenerateMap()
	{
	}
}

public class NJGMiniMap
{
	public Transform target;
	public bool rotateWithPlayer;
}

public class NJGMapItem : MonoBehaviour
{
	public int type;
}
