/*
 * Runs the main menu and level select. It restores the unlocked level count and graphics choice
 * from PlayerPrefs, moves between panels behind a shared fade panel, and loads the chosen scene
 * after a loading screen. Each transition coroutine toggles FadePanel's tween around the panel
 * swaps so the change happens while the screen is covered. The "Graphics" value saved by LowQ and
 * HighQ is the one GameManager reads when a level starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

	public int LevelsUnlocked;
	public AudioClip Button_Sound;
	public GameObject[] MMItems;
	public GameObject MMPanel;
	public GameObject[] LSItems;
	public GameObject LSPanel;
	public GameObject FadePanel;
	public GameObject[] allLevels;
	public GameObject loading;
	public GameObject NG_Splash;
	public GameObject SettingsPanel;
	public Button lowQ;
	public Button highQ;
	public int graphicsQuality;
	public GameObject _inter_mm;
	public GameObject _inter_loading;

	/// <summary>
	/// Static, so the value lasts across scene loads; when true, Start skips the intro animation
	/// and fade.
	/// </summary>
	public static bool selectionshow;
	/// <summary>
	/// Set to false once the player presses Rate.
	/// </summary>
	public static bool ShowRateUs = true;

	public GameObject RateUsPanel;

	/// <summary>
	/// LoadLevel reverses these two states just before leaving the menu.
	/// </summary>
	void OnEnable(){
		_inter_mm.SetActive (false);
		_inter_loading.SetActive (true);
	}

	void Start ()
	{
		
		// Resets time, which a failed level leaves at 0.
		Time.timeScale = 1;
		LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked",1);
		graphicsQuality = PlayerPrefs.GetInt("Graphics",1);
		// A value other than 0 or 1 leaves both quality buttons as they are set in the scene.
		if(graphicsQuality == 1)
		{
			
			HighQ();
		}
		else if(graphicsQuality == 0)
		{

			LowQ();				
		}
		if(!selectionshow)
		{
			MainCall ();
			FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		}
		// Enables the first LevelsUnlocked buttons, so the default of 1 opens only the first
		// level; a saved count above allLevels.Length throws an index error.
		for(int i =0; i < LevelsUnlocked; i++)
		{
			allLevels[i].GetComponent<Button>().interactable = true;
		}
	}

	public void CallRateUsPanel(){
		RateUsPanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}

	public void MainCall(){
		for(int i =0;i<MMItems.Length;i++){
			// Each item starts its animation after its own delay, so the items appear staggered.
			MMItems[i].GetComponent<PlayUIAnim>().Invoke ("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
	}
	public void exit(){
		UnityEngine.Object.FindObjectOfType<exit>().QuitButton();
	}
	public void PlayButton()
	{
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);
		StartCoroutine("MMToLS");
		// Shows an interstitial ad, placement 1, while the transition runs.
		ConsoliAds.Instance.ShowInterstitial (1);	
	}
	public void More()
	{
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);	
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
	public void Rate()
	{
		// Stores 1 under "RatePanel" so later sessions know the player chose to rate.
		PlayerPrefs.SetInt ("RatePanel", 1);
		ShowRateUs = false;
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);
		Application.OpenURL("https://play.google.com/store/apps/details?id=APP_ID");
	}
	public void NinjaWarLord()
	{
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);	
	}
	public void PrivacyPolicy()
	{
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);	
		Application.OpenURL("http://studio.example/privacy.html");
	}
	/// <summary>
	/// Takes about five seconds: fade out for 1 second, show the loading panel for 3, fade for 1
	/// more, then show level select. FadePanel is toggled four times, so it ends in the state it
	/// started in.
	/// </summary>
	public IEnumerator MMToLS()

	{
		
		for(int i =0;i<MMItems.Length;i++){
			MMItems[i].GetComponent<PlayUIAnim>().Invoke ("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);

		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loading.SetActive (true);
		MMPanel.SetActive (false);
		yield return new WaitForSeconds (3f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		LSPanel.SetActive(true);
		loading.SetActive (false);

		_inter_mm.SetActive (false);
		_inter_loading.SetActive (true);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

	}
	public void BackToMM()
	{
		GetComponent<AudioSource>().PlayOneShot(Button_Sound);
		StartCoroutine("LSToMM");
	}
	public IEnumerator LSToMM()
	{
		for(int i =0;i<LSItems.Length;i++){
		}
		// Fades out, swaps the panels after one second, replays the main menu item animations,
		// then fades back in.
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);
		LSPanel.SetActive(false);
		MMPanel.SetActive(true);
		for(int i =0;i<MMItems.Length;i++){
			MMItems[i].GetComponent<PlayUIAnim>().Invoke ("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
	public void LoadLevel(int levelno)
	{
		// The scene load itself comes from this coroutine and takes about 16 seconds.
		StartCoroutine("LoadingLevel",levelno);
		_inter_mm.SetActive (true);
		_inter_loading.SetActive (false);
		ConsoliAds.Instance.ShowInterstitial (2);	
		ConsoliAds.Instance.HideBanner ();	
	}

	public IEnumerator LoadingLevel(int levelno)
	{
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(1f);

		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		LSPanel.SetActive(false);
		MMPanel.SetActive(false);
		loading.SetActive(true);
		// Expects a child named "hints" under the loading object to run the hint display.
		loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine ("ShowHints");
		yield return new WaitForSeconds(15f);
		// levelno is used directly as the scene build index.
		SceneManager.LoadScene(levelno);
	}
	public void Settings()
	{
		SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}


	/// <summary>
	/// Writes the preference at once and disables the button for the choice already active; HighQ
	/// mirrors this.
	/// </summary>
	public void LowQ()
	{
		PlayerPrefs.SetInt("Graphics",0);
		lowQ.interactable = false;
		highQ.interactable = true;

	}
	public void HighQ()
	{
		PlayerPrefs.SetInt("Graphics",1);
		lowQ.interactable = true;
		highQ.interactable = false;

	}
}
