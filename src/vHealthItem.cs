using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A shop item in the level. While the player stands in its trigger it is GameManager's currentItem
/// and its buy button and price show; GameManager.UseItem buys it.
/// </summary>
public class vHealthItem : MonoBehaviour
{
	public enum ItemType { HealthUp, LockPick, MeleeWeapon, ThrowWeapon, RangedWeapon }
	public ItemType Item_Type;
	public float value;
	public float item_cost;
	public GameObject hud;
	public GameObject buyButton;
	public Text buyText;
	[Tooltip("NoOfBought fires when this many health items have been bought")]
	public int noOfBought;
	public UnityEvent NoOfBought;
	public UnityEvent ThisBought;
	[Tooltip("Index of the weapon in the player's weapon list")]
	public int buyid;
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			FindObjectOfType<GameManager>().currentItem = this;
			buyButton.SetActive(true);
			buyText.text = item_cost + "$";
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag == "Player")
		{
			GameManager gameManager = FindObjectOfType<GameManager>();
			if(gameManager.currentItem == this)
			{
				gameManager.currentItem = null;
			}
			buyButton.SetActive(false);
			buyText.text = string.Empty;
		}
	}
	/// <summary>
	/// Invoked one second after a purchase: the item can be bought again.
	/// </summary>
	public void ActivateItemUse()
	{
		GetComponent<Collider>().enabled = true;
	}
}
