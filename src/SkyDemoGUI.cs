/*
 * Shows the MobileSkySystem found under skyPrefab (or this object) as a 24-hour clock, lets a
 * slider change its day length, and switches this object's light-less children and both billboards
 * off and on, with hidden choosing which button appears.
 */
using UnityEngine;

public class SkyDemoGUI : MonoBehaviour 
{
	
	public Color guiColor = Color.white;
	public GUISkin guiSkin;
	public Transform skyPrefab;
	
	private bool hidden;
	private MobileSkySystem skyScript;
	private Transform t;
	
	void Start()
	{
		t = transform;
		if(skyPrefab == null)
			skyPrefab = t;
		skyScript = skyPrefab.GetComponentInChildren(typeof(MobileSkySystem)) as MobileSkySystem;
	
	}
	
	void OnGUI()
	{
		
		if(skyScript == null) return;
		
		if(guiSkin != null)
			GUI.skin = guiSkin;
		
		GUI.color = guiColor;
		
		
		// Calculate game time.
		float time = skyScript.time * 86400f;
		// time is the fraction of a day, so scaling by 86400 gives seconds; 0.4 becomes 34560 s,
		// shown as 09:36:00.
		float hour = Mathf.Floor(time / 3600f);
		float minutes = Mathf.Floor( ((time % 3600f) / 60f));
		float seconds = Mathf.Floor( ((time % 3600f) % 60f));
		
		GUILayout.Label("Game Time: " + (hour < 10 ? "0" + hour.ToString() + ":" : hour.ToString() + ":") + (minutes < 10 ? "0" + minutes.ToString() : minutes.ToString()) + ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString()),
		                GUILayout.Width(200)
		                );
		
		GUILayout.Label("Day Duration: " + skyScript.dayInterval.ToString("f0"));
		// At 86400 one game day lasts one real day, since time advances by deltaTime /
		// dayInterval.
		skyScript.dayInterval = GUILayout.HorizontalSlider(skyScript.dayInterval,90f,86400f);
		
		if(!hidden)
			if(GUILayout.Button("Disable Sky"))
		{
			// Children with a Light stay active, so the scene keeps its lighting while the sky
			// meshes are hidden.
			for(int i=0; i<t.childCount ; i++ )
			{
				if(t.GetChild(i).light == null)
					t.GetChild(i).gameObject.SetActiveRecursively(false);
			}
				
				
				skyScript.sunBillboard.gameObject.active = false;
				skyScript.moonBillboard.gameObject.active = false;
				hidden = true;
			}
		
		if(hidden)
			if(GUILayout.Button("Enable Sky"))
			{
				for(int i=0; i<t.childCount ; i++ )
				{
					if(t.GetChild(i).light == null)
						t.GetChild(i).gameObject.SetActiveRecursively(true);
				}
				
				skyScript.sunBillboard.gameObject.active = true;
				skyScript.moonBillboard.gameObject.active = true;
				hidden = false;
			}
	}
}
