/*
 * A trigger volume that fires UnityEvents when a collider with a listed tag enters or leaves, and
 * pages through conversation text in PointUI. GameManager forwards conversation updates and
 * completion to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class TriggerActionScript_Old : MonoBehaviour 
{
	public GameObject PointUI;
	public string[] PointText;
	/// <summary>
	/// Index of the next PointText entry; Start shows entry 0 and sets this to 1.
	/// </summary>
	private int storyIndex;


	public List<string> activatorTags;
	[System.Serializable]
	public class TriggerEvents : UnityEvent { }

	[SerializeField]
	public TriggerEvents TriggerEnter_Events;
	[SerializeField]
	public TriggerEvents TriggerExit_Events; 
	[SerializeField]
	public TriggerEvents Trigger_ConversationDone_OK; 
	public UIController uicontroller;
	void Start()
	{
		// Requires a scene object named "UIController".
		uicontroller = GameObject.Find ("UIController").GetComponent<UIController>();
		if(PointUI)
		{
			// PointText must hold at least one entry whenever PointUI is set.
			PointUI.transform.GetComponentInChildren<AutoType>().story = PointText [0];
			PointUI.transform.Find ("OK").GetComponent<Button>().interactable = true;
			// Passing true includes inactive buttons, so all of them are shown again.
			foreach(Button _button in PointUI.transform.GetComponentsInChildren<Button>(true))
			{
				_button.gameObject.SetActive (true);
			}
		}
		storyIndex++;
	}
	public void UpdatePointText()
	{
		// With three entries, Start shows entry 0, then two calls show entries 1 and 2 and hide
		// Next; any further calls do nothing.
		if(storyIndex < PointText.Length)
		{
		PointUI.transform.GetComponentInChildren<AutoType> ().story = string.Empty;
		PointUI.transform.GetComponentInChildren<Text>().text = string.Empty;
		// The running typing coroutine is stopped first so the old and new text are not typed at
		// the same time.
		PointUI.transform.GetComponentInChildren<AutoType> ().StopCoroutine ("PlayText");
		PointUI.transform.GetComponentInChildren<AutoType> ().story = PointText [storyIndex];
		PointUI.transform.GetComponentInChildren<AutoType> ().StartCoroutine ("PlayText");
		storyIndex++;
		if(storyIndex == PointText.Length)
		{
			PointUI.transform.Find ("Next").gameObject.SetActive (false);
		}

		}

	}

	public void OnTriggerEnter(Collider col)
	{
		
		// Only tags in activatorTags trigger the events, and the AudioSource is optional.
		if(activatorTags.Contains(col.gameObject.tag))
		{
			TriggerEnter_Events.Invoke ();
			if(GetComponent<AudioSource>() != null)
			{
				GetComponent<AudioSource>().Play();
			}
		}
		else
		{

		}

	}
	public void OnTriggerExit(Collider col)
	{
		if(activatorTags.Contains(col.gameObject.tag))
		{
			TriggerExit_Events.Invoke ();
		}
	}
	public void ConversationCompleted_OK()
	{
		Trigger_ConversationDone_OK.Invoke ();
	}

}
