using UnityEngine;

/// <summary>
/// The main menu's exit object.
/// </summary>
public class exit : MonoBehaviour
{
	public void QuitButton()
	{
		Application.Quit();
	}
}
