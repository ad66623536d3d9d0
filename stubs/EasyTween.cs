// Stand-in for the EasyTween UI animation asset: no animation, each open/close call flips its object
// between shown and hidden.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
	public void OpenCloseObjectAnimation() { gameObject.SetActive(!gameObject.activeSelf); }
}
