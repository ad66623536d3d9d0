/*
 * Opens tutorial prompts after a delay. WaitForSecondCustom starts OpenThis, which waits 4 seconds
 * and then activates the given object if it differs from the last one opened.
 */
using UnityEngine;
using System.Collections;
public class TrainingButtonManager : MonoBehaviour {
	public GameObject crouch;
	public GameObject attack;
	public GameObject transformation;

	public GameObject specialAttack;

	public GameObject walkRun;

	public GameObject gun;

	public GameObject switch_meleeweapon;

	public GameObject switch_rangesweapon;

	public GameObject currentGO;
	float delay = 4f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void WaitForSecondCustom(GameObject _GO)
	{
		StartCoroutine ("OpenThis", _GO);
	}
	IEnumerator OpenThis(GameObject _go)
	{

		yield return new WaitForSeconds(delay);
		// Repeated calls for the prompt already recorded in currentGO do nothing.
		if(currentGO == null || currentGO != _go)
		{
			currentGO = _go;
			if (!_go.activeInHierarchy) {
				_go.SetActive (true);
				Debug.Log ("ho gaya on");
			}
		}	

	}
}
