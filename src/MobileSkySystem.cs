using UnityEngine;

/// <summary>
/// Update and Start also run in the editor, where Time.deltaTime can be 0; the cloud rotation below
/// substitutes a fixed step for that case.
/// </summary>
[ExecuteInEditMode]
public class MobileSkySystem : MonoBehaviour 
{
	public float scaleFactor  = 1000f; // The scale of the sky box's mesh. Default is 1000.
	public float dayInterval = 1800f; // Duration of a whole day. (24 hours = 1800 sec/30 min by default)
	[Range(0.0f,1f)] // The time of the day. Changed by script.
	public float time = 0.4f;

	public float pixelCorrect = 0.5f; // Which pixel of the sky will be used for fog.
	public float ambientCorrect = 0.6f; // Y Correction for the Ambients Light.
	public float cloudsSpeed = 0.333f; // Speed of the clouds rotation


	public Texture2D morningSky; // Sky texture in the day begin (early morning).
	public Texture2D afternoonSky; // Sky texture in the middle of the day (afternoon).
	public Texture2D eveningSky; // Sky texture in the end of day (evening).
	public Texture2D nightSky; // Sky texture in night time (night).

	public bool useSkyForEffects; // This uses the skybox to provide effects (fog and ambient light).
	public Texture2D customAmbientLight; // The texture in which the ambient light will be read, if useSkyForEffects is disabled.
	public Texture2D customFogColor; // The texture in which the fog color will be read, if useSkyForEffects is disabled.
	public Texture2D customCloudsTint; // The texture in which the clouds tint color will be read from.
	public Texture2D[] clouds; // The textures of the actual clouds.

	public Transform cloudsMesh; // The Transform of the clouds mesh.
	public Transform clearSkyMesh; // The Transform of the clear sky mesh.
	public Texture2D sunColorGradient;  

	// Description of the two, quite complex lighting objects use in the system exists in the documentation.
	public Transform sunBillboard; 
	public Transform sunDirectLight; 
	public Transform moonBillboard;
	public Transform moonDirectLight; 
	public Vector3 sunStartAngles = new Vector3(-90f,270f,0f); // The angles of the sun direct light in time 0.0f (or 24.0:00).
	public Vector3 moonStartAngles = new Vector3(90f,0f,0f); // The angles of the moon direct light in time 0.0f (or 24.0:00).

	public bool affectTerrain; // If true, the script will look for an active terrain and modify it's wavingGrassAmbientColor.

	
	// Internal stuff.
	private Color mainColor, secondColor;
	private Color aMainColor, aSecondColor;
	private Color lerpedColor = Color.gray;
	private Color aLerpedColor = Color.gray;
	private int day = 1;
	private int cloud = 0;
	private Renderer sr;
	private Renderer cr;
	private Quaternion sunRotationFrom;
	private Quaternion sunRotationTo;
	private Quaternion moonRotationFrom;
	private Quaternion moonRotationTo;


	/// <summary>
	/// Setup runs once. Later changes to scaleFactor or the start angles only take effect after
	/// UpdateSetup runs again.
	/// </summary>
	void Start()
	{
		UpdateSetup ();
	}

	/// <summary>
	/// Order matters here. The billboards are placed at the sky centre, take the light's rotation
	/// and are parented to the light. Only then are they pushed back along their local -forward, so
	/// they orbit with the light. With scaleFactor 1000 they sit 950 units out, just inside the sky
	/// mesh. Positions and rotations are reset first, so running this again does not stack the
	/// offset.
	/// </summary>
	void UpdateSetup()
	{
		sr = clearSkyMesh.renderer;
		cr = cloudsMesh.renderer;

		transform.localScale = new Vector3(scaleFactor , scaleFactor , scaleFactor);
		sunDirectLight.position = clearSkyMesh.position;
		moonDirectLight.position = clearSkyMesh.position;
		
		sunDirectLight.localEulerAngles = sunStartAngles;
		moonDirectLight.localEulerAngles = moonStartAngles;
		
		sunBillboard.position = clearSkyMesh.position;
		moonBillboard.position = clearSkyMesh.position;

		sunBillboard.rotation = sunDirectLight.rotation;
		moonBillboard.rotation = moonDirectLight.rotation;

		sunBillboard.parent = sunDirectLight;
		moonBillboard.parent = moonDirectLight;

		sunBillboard.transform.Translate(-Vector3.forward * scaleFactor * 0.95f);
		moonBillboard.transform.Translate(-Vector3.forward * scaleFactor * 0.95f);
	}

	// Update the time and call sky functions.
	void Update() 
	{
		// With dayInterval 1800, one real second advances time by 1/1800, which is 48 game
		// seconds.
		time += Time.deltaTime / dayInterval;

		// The overshoot past 1 is dropped rather than carried over. Each wrap counts a day, and
		// that count drives the cloud swap.
		if(time > 1f)
		{
			time = 0f;
			day++;
		}

		UpdateSkyWithTime(time);
	}

	// This function calculates lots of stuff.
	// First thing is the directional light rotation. The lights are rotated as 360 deg * time.
	// To draw a clouds mesh on the sky to provide movement in the sky, the reason I don't use a texture animation is straigthforwardly because you have to move the texture. That's called panning.
	// Sky texture blending: The way this system works is to create a blended sky between 4 textures. This is done with lerp between 2 images and while doing this, using some simple math, we find out which images to blend and make a smooth transition.
	// Determination of which pixel of sky will be used for effects is made on the given Y argument.
	// Finally the affecting of the lighting. This function sets the color of the sunlight and the ambient and fog color. Also contains a simple scripted system to make the clouds fade.
	void UpdateSkyWithTime(float time)
	{
		// The start angles are applied first, then a turn about the local X axis. At time 0.25
		// both lights have turned 90 degrees.
		sunDirectLight.rotation = Quaternion.Euler(sunStartAngles) * Quaternion.AngleAxis (360f * time, Vector3.right); // Directional Light Rotation.
		moonDirectLight.rotation = Quaternion.Euler(moonStartAngles) * Quaternion.AngleAxis (360f * time, Vector3.right); // Directional Light Rotation.

		// The 0.03 fallback keeps the clouds turning when deltaTime is 0.
		float dt = Time.deltaTime == 0f ? 0.03f : Time.deltaTime;
		cloudsMesh.Rotate(0f,cloudsSpeed * dt,0f);
		
		float blendTimes = time;

		// Each quarter of the day blends two images. A shared image is fully shown at every
		// boundary: morning at 0.25, afternoon at 0.5, evening at 0.75, night at 0/1. For example,
		// time 0.3 gives a blend of 1 - 0.05*4 = 0.8. Color.Lerp uses the same factor, where 0
		// gives the _MainTex image's colour.
		if( time < 0.25 )
		{
			blendTimes = time * 4f;

			// Accessing renderer.material gives this renderer its own material instance, so the
			// shared asset is left unchanged.
			sr.material.SetFloat ("_Blend", blendTimes );
			sr.material.SetTexture ("_MainTex", nightSky );
			sr.material.SetTexture ("_Texture2", morningSky );

			if( useSkyForEffects )
			{
				// The colour is sampled from the horizontal middle of the texture at height
				// pixelCorrect. GetPixelBilinear requires the texture to be readable.
				mainColor = nightSky.GetPixelBilinear( 0.5f , pixelCorrect );
				secondColor = morningSky.GetPixelBilinear( 0.5f , pixelCorrect );
				lerpedColor = Color.Lerp( mainColor , secondColor , blendTimes );
				
				
				aMainColor = nightSky.GetPixelBilinear( 0.5f , ambientCorrect );
				aSecondColor = morningSky.GetPixelBilinear( 0.5f , ambientCorrect   );
				aLerpedColor = Color.Lerp( aMainColor , aSecondColor , blendTimes );
			}
		}
		else if( time < 0.5 ) 
		{
			blendTimes = 1f - ( time - 0.25f) * 4f;

			sr.material.SetFloat ("_Blend", blendTimes );
			sr.material.SetTexture ("_MainTex", afternoonSky );
			sr.material.SetTexture ("_Texture2", morningSky );

			if( useSkyForEffects )
			{
				mainColor = afternoonSky.GetPixelBilinear( 0.5f , pixelCorrect );
				secondColor = morningSky.GetPixelBilinear( 0.5f , pixelCorrect );
				lerpedColor = Color.Lerp( mainColor , secondColor , blendTimes );
				
				aMainColor = afternoonSky.GetPixelBilinear( 0.5f , ambientCorrect );
				aSecondColor =morningSky.GetPixelBilinear( 0.5f , ambientCorrect   );
				aLerpedColor = Color.Lerp( aMainColor , aSecondColor , blendTimes );
			}
		}
		else if( time < 0.75 )
		{
			blendTimes = (time - 0.5f) * 4f;
			
			sr.material.SetFloat ("_Blend", blendTimes );
			sr.material.SetTexture ("_MainTex", afternoonSky );
			sr.material.SetTexture ("_Texture2", eveningSky );

			if( useSkyForEffects )
			{
				mainColor = afternoonSky.GetPixelBilinear( 0.5f , pixelCorrect );
				secondColor = eveningSky.GetPixelBilinear( 0.5f , pixelCorrect );
				lerpedColor = Color.Lerp( mainColor , secondColor , blendTimes );
				
				
				aMainColor = afternoonSky.GetPixelBilinear( 0.5f , ambientCorrect );
				aSecondColor = eveningSky.GetPixelBilinear( 0.5f , ambientCorrect   );
				aLerpedColor = Color.Lerp( aMainColor , aSecondColor , blendTimes );
			}
		}
		else if( time < 1 )
		{
			blendTimes = 1f - ( time - 0.75f ) * 4f;
			
			sr.material.SetFloat ("_Blend", blendTimes );
			sr.material.SetTexture ("_MainTex", nightSky );
			sr.material.SetTexture ("_Texture2", eveningSky );

			if( useSkyForEffects )
			{
				mainColor = nightSky.GetPixelBilinear( 0.5f , pixelCorrect );
				secondColor = eveningSky.GetPixelBilinear( 0.5f , pixelCorrect );
				lerpedColor = Color.Lerp( mainColor , secondColor , blendTimes );
				
				aMainColor = nightSky.GetPixelBilinear( 0.5f , ambientCorrect );
				aSecondColor = eveningSky.GetPixelBilinear( 0.5f , ambientCorrect   );
				aLerpedColor = Color.Lerp( aMainColor , aSecondColor , blendTimes );
			}
		}

		// The gradient is read left to right across the day.
		Color sunColor = sunColorGradient.GetPixelBilinear ( time , 0.5f ); // Get the time-based tint color for sunlight.
		Color ambColor = useSkyForEffects ? aLerpedColor : customAmbientLight.GetPixelBilinear( time , 0.5f ); // If using skybox for effects, get the sky pixel for ambient light. Otherwise, get it from custom texture.
		RenderSettings.ambientLight = ambColor; // Set the ambient light.
		RenderSettings.fogColor = useSkyForEffects ? lerpedColor : customFogColor.GetPixelBilinear( time , 0.5f ); // Set the fog. 
		

		Color cloudTint = useSkyForEffects ? sunColor : customCloudsTint.GetPixelBilinear(time , 0.5f); // Get the cloud tint for scripted fade in and fade out.
		cr.material.SetColor ("_TintColor", cloudTint); // Set the cloud material tint.

		// Cloud fade system.
		if( cloud < day && cloudTint.a == 0f )
		{
			cr.material.SetTexture("_MainTex",clouds[Random.Range(0,clouds.Length)]); // Select a new texture 
			cloud = day;
		}

		// Only the sun light's colour is set each frame.
		sunDirectLight.light.color = sunColor; // We use sunlight only for changing colors. The moon dir. light does it prettyself coz it's opposite position.

		// With no active terrain, this step is skipped.
		if(affectTerrain)
			if(Terrain.activeTerrain)
				Terrain.activeTerrain.terrainData.wavingGrassTint = ambColor;
	}
}
