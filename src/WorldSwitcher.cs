using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns which world is active, the music for each, and the win fade; Goal2D and Goal3D are set by
/// the portal triggers.
/// </summary>
public class WorldSwitcher : MonoBehaviour {
	public List<GameObject> Objects2D;
	public List<GameObject> Objects3D;
	
	public MatchPosition matchPosition;
	public LevelSwitchLogic levelSwitcher;
	
	public bool Goal2D;
	public bool Goal3D;
	
	public AudioSource musicPlayer;
	public List<AudioClip> audio2D;
	public float TimeCode2D;
	public float TimeCode3D;
	public List<AudioClip> audio3D;
	
	public List<Light> lights;
	
	public float elapsedTime = 0f;
	public float fadeSpeed = 0.1f;
	public float TimeLimit = 1f;
	
	public GameObject endScreen;
	public bool endSplashScreen;
	public AudioClip endingClip;
	
	//initialize to the world of the current mode
	void Start()
	{
		// Starts in whatever mode MatchPosition was set to in the scene.
		if(matchPosition.mode == MatchPosition.Modes.TwoD)
			Activate2D();
		else
			Activate3D();
	}
	
	public void Activate2D()
	{
		//set movement mode to 2d
		matchPosition.ChangeMode(MatchPosition.Modes.TwoD);
		
		//set music
		musicPlayer.Stop();
		// Only the first clip of each list is ever used; an empty list throws here.
		musicPlayer.clip = audio2D[0];
		musicPlayer.Play();
		// time is set after Play so each world resumes where its track left off, e.g. back to 2D
		// at 42 s continues at 42 s.
		musicPlayer.time = TimeCode2D;
		
		//Set object acitve states
		foreach(GameObject go2D in Objects2D)
			go2D.SetActive(true);
			
		foreach(GameObject go3D in Objects3D)
			go3D.SetActive(false);
	}
	
	public void Activate3D()
	{
		//set movement mode to 3d
		matchPosition.ChangeMode(MatchPosition.Modes.ThreeD);
		
		//set music
		musicPlayer.Stop();
		musicPlayer.clip = audio3D[0];
		musicPlayer.Play();	
		musicPlayer.time = TimeCode3D;
		
		//Set object acitve states	
		foreach(GameObject go2D in Objects2D)
			go2D.SetActive(false);
			
		foreach(GameObject go3D in Objects3D)
			go3D.SetActive(true);
	}
	
	//UPDATE
	void Update()
	{
		// Saves the play position of the world in use so the other track can resume later.
		if(matchPosition.mode == MatchPosition.Modes.TwoD)
			TimeCode2D = musicPlayer.time;
		else
			TimeCode3D = musicPlayer.time;
		
		//quit the app at the splash screen
		if(endSplashScreen && Input.anyKeyDown)
			Application.Quit();
		
		//check win case
		if(Goal2D && Goal3D){
		  	//switch to 3d case
			if(matchPosition.mode != MatchPosition.Modes.ThreeD)
				Activate3D();
				
			// Runs every frame once both goals hold, and the return stops manual world switching.
			EndGame();
			return;
		}
		
		//check switching if the 2d world is reached
		if(levelSwitcher.eventFired)
		{
			// Manual switching is only allowed after the section trigger has fired.
			if(Input.GetKeyDown(KeyCode.Alpha1))
				Activate2D();
			if(Input.GetKeyDown(KeyCode.Alpha2))
				Activate3D();
		}
	}
	
	/// <summary>
	/// Lerp goes from the current value each frame, so the fade speeds up as elapsedTime grows;
	/// e.g. fadeSpeed 0.1 reaches TimeLimit 1 after about 10 s.
	/// </summary>
	void EndGame()
	{
		//end the game in form of a fade to white
		//turn off the lights
		
		elapsedTime += Time.deltaTime * fadeSpeed;
		
		//fade lights
		foreach(Light l in lights)
			l.intensity = Mathf.Lerp(l.intensity, 0f, elapsedTime);
		
		//fade global light intensity
		Color c = RenderSettings.ambientLight;
		c.r = Mathf.Lerp(c.r, 0f, elapsedTime);
		c.g = Mathf.Lerp(c.g, 0f, elapsedTime);
		c.b = Mathf.Lerp(c.b, 0f, elapsedTime);
		RenderSettings.ambientLight = c;
		
		//after fading lights change to an end splash screen
		if(elapsedTime >= TimeLimit && !endSplashScreen)
			ShowEndSplashScreen();
	}
	
	void ShowEndSplashScreen()
	{
		endScreen.SetActive(true);
		
		//Set object acitve states
		foreach(GameObject go2D in Objects2D)
			go2D.SetActive(false);
			
		foreach(GameObject go3D in Objects3D)
			go3D.SetActive(false);
			
		endSplashScreen = true;
		
		//set the audio to be the end music
		musicPlayer.time = 0;
		musicPlayer.clip = endingClip;
		musicPlayer.Play();
	}
}
