using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Types story into the Text on its object a letter at a time. PlayText is always started by name
/// so that StopCoroutine("PlayText") stops it.
/// </summary>
public class AutoType : MonoBehaviour
{
	public string story;
	void Start()
	{
		StartCoroutine("PlayText");
	}
	IEnumerator PlayText()
	{
		foreach(char letter in story)
		{
			GetComponent<Text>().text += letter;
			yield return new WaitForSeconds(0.05f);
		}
	}
}
