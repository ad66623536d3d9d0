using UnityEngine;

/// <summary>
/// The level's UI: the counters GameManager writes and the level-complete and level-failed screens.
/// </summary>
public class UIController : MonoBehaviour
{
	public GameObject cash_text_UI;
	public GameObject lockPick_Count_UI;
	public GameObject people_text_UI;
	public GameObject levelComplete_UI;
	public GameObject levelFailed_UI;
	[Tooltip("Build index of the main menu's last level")]
	public int lastLevel;
	/// <summary>
	/// Shows the level-complete screen and unlocks the next level in "LevelsUnlocked", the count of
	/// level buttons the main menu enables.
	/// </summary>
	public void LevelComplete()
	{
		levelComplete_UI.SetActive(true);
		int next = Application.loadedLevel + 1;
		if(next <= lastLevel && next > PlayerPrefs.GetInt("LevelsUnlocked",1))
		{
			PlayerPrefs.SetInt("LevelsUnlocked",next);
		}
	}
	public void LevelFailed()
	{
		levelFailed_UI.SetActive(true);
	}
}
