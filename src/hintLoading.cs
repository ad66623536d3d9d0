using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the loading hints one after another in its Text while the loading screen is up.
/// </summary>
public class hintLoading : MonoBehaviour
{
	public string[] hints;
	IEnumerator ShowHints()
	{
		for(int i = 0; gameObject.activeInHierarchy; i++)
		{
			GetComponent<Text>().text = hints[i % hints.Length];
			yield return new WaitForSeconds(4f);
		}
	}
}
