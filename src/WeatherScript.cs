using UnityEngine;

public class WeatherScript : MonoBehaviour {

	public Material night;
	public Material sunny;
	public Material overcast;
	/// <summary>
	/// Static, and rewritten on every Start.
	/// </summary>
	public static bool NightLights = false;
	public GameObject Rain;
	public GameObject NightDirectionalLight;
	// Use this for initialization
	void Start () {
		NightDirectionalLight = GameObject.FindGameObjectWithTag("directionalLight");
		// r is a float in 0..3: up to 1 picks sunny, up to 2 night, and above that overcast with rain.
		float r = Random.Range(0f,3f);
		// Levels up to 4 always get night lighting and keep the scene's skybox and Rain state.
		if(Constants.Selected_Level > 4)
		{
			if(r<=1)
			{
				NightLights =false;
				RenderSettings.skybox = sunny;
				Rain.SetActive(false);
				NightDirectionalLight.GetComponent<Light>().intensity=1;
			}
			else if (r>1 && r<=2)
			{
				RenderSettings.skybox = night;
				NightDirectionalLight.GetComponent<Light>().intensity=0.1F;
				NightLights =true;
				Rain.SetActive(false);
			}
			else if (r>2 && r<=3)
			{
				RenderSettings.skybox = overcast;
				NightDirectionalLight.GetComponent<Light>().intensity=1;
				Rain.SetActive(true);
				NightLights =false;
			}
		}
		else
		{
			NightDirectionalLight.GetComponent<Light>().intensity=0.1F;
			NightLights =true;
		
		}
	}

}
