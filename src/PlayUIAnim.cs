using UnityEngine;

/// <summary>
/// A main-menu item. MainMenuController invokes PlayAnim after delay, which brings the item in or
/// takes it out.
/// </summary>
public class PlayUIAnim : MonoBehaviour
{
	public float delay;
	public void PlayAnim()
	{
		GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
}
