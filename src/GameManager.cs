/*
 * Tracks one level's cash, lock picks, defeated enemies and health purchases, and keeps the UI
 * counters and the saved cash value in step with each change. Trigger areas and UI buttons call
 * into it. EnemyKilled and AddCash both run CheckObjectives, which starts the LevelComplete
 * coroutine once the kill count reaches the level target, but only when allKilledComplete is set.
 * UseItem spends cash on the item currently in range according to its type, and can unlock or
 * refill the player's weapons. Conversation calls are forwarded to the trigger area held in
 * currentAreaOfBreak, so that field must be set before they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public GameObject minimapCam;
	public GameObject player;
	public GameObject player_Cam;
	public GameObject car_Cam;
	public GameObject currentCar;
	public GameObject[] carControllers;
	/// <summary>
	/// Receives ConversationComplete and ConversationUpdate; both calls fail while this is
	/// unassigned.
	/// </summary>
	public TriggerActionScript_Old currentAreaOfBreak;
	public UIController uicontroller;
	/// <summary>
	/// Only entry 0 is used here, as the sound played on each successful AddCash.
	/// </summary>
	public AudioSource[] audioManager;

	[Header("==================== Inventory / Level Data ====================")]
	[Tooltip("Current Interactable Item in your Range")]
	public vHealthItem currentItem;
	public int enemiesDefeated;
	public int levelEnemies;
	public float cashRequired;
	public float cashEarned;
	public int HealthConsumed;
	public int healthRequired;
	public int lockpickCount;
	public int lockPickRequired;
	[Tooltip("If allow then level will not failed if gun is fired on streets")]
	public bool allowPublic_Firing = true;
	[Tooltip("Level will complete if all enemies are killed")]
	public bool allKilledComplete;
	public GameObject directional_Light;
	/// <summary>
	/// Read from the "Graphics" preference, which the menu writes as 0 for low and 1 for high.
	/// </summary>
	int graphicsQuality;
	void Start()
	{
		// Forces 1280x720 fullscreen each time a level starts.
		Screen.SetResolution(1280,720,true);
		graphicsQuality = PlayerPrefs.GetInt("Graphics",1);
		// A new player starts with 500 when no saved balance exists.
		cashEarned = PlayerPrefs.GetFloat("CashEarned",500);
		uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
		// Scene build index 4 keeps its light untouched. Elsewhere quality 0 turns shadows off, 1
		// makes them soft, and any other value leaves the scene's setting.
		if(Application.loadedLevel != 4){ if(graphicsQuality == 0){ directional_Light.GetComponent<Light>().shadows = LightShadows.None; }else if(graphicsQuality == 1){ directional_Light.GetComponent<Light>().shadows = LightShadows.Soft; } }
	}
	/// <summary>
	/// Flashes the ambient light white and grey twice after 5 seconds, then restarts itself, so
	/// once started it loops. Realtime waits keep it running while Time.timeScale is 0.
	/// </summary>
	IEnumerator Thunder()
	{
		yield return new WaitForSecondsRealtime(5);
		RenderSettings.ambientLight = Color.white;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight = Color.grey;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight = Color.white;
		yield return new WaitForSecondsRealtime(0.1f);
		RenderSettings.ambientLight = Color.grey;
		StartCoroutine("Thunder");

	}
	public void AddCash(float amount)
	{
		// The cap is checked before the addition, so it only blocks gains once the balance is
		// above 999: a balance of 999 plus 100 becomes 1099.
		if(cashEarned <= 999)
		{
		audioManager[0].Play();
		cashEarned += amount;
		uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
		// Saving here lets the next level's Start restore the balance.
		PlayerPrefs.SetFloat("CashEarned",cashEarned);
		CheckObjectives();
		}
	}
	public void RemoveCash(float amount)
	{
		// Only a balance of zero or less blocks the removal, and the amount is not compared, so 50
		// minus 80 leaves -30.
		if(cashEarned > 0)
		{
		cashEarned -= amount;
		uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
		PlayerPrefs.SetFloat("CashEarned",cashEarned);
			
		}

	}
	public void AddLockPick(int amount)
	{
		// Like the cap on cash, this is checked before adding; the count is not saved between
		// scenes.
		if(lockpickCount < 100)
		{
		lockpickCount += amount;
		uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
		}
	}
	public void RemoveLockPick(int amount)
	{
		if(lockpickCount > 0)
		{
		lockpickCount -= amount;
		uicontroller.lockPick_Count_UI.GetComponent<Text>().text = lockpickCount.ToString();
		}
	}
	public void EnemyKilled()
	{		
		enemiesDefeated++;
		// Shows progress as "defeated / total", for example "3 / 5".
		uicontroller.people_text_UI.GetComponent<Text>().text = enemiesDefeated + " / " + levelEnemies;
		CheckObjectives();


	}
	public void CheckObjectives()
	{
		
		if(allKilledComplete)
		{
			// Equality is tested on every call, so any AddCash made while the counts are equal
			// also starts LevelComplete, with a one-second delay.
			if(enemiesDefeated == levelEnemies)
			{
				StartCoroutine("LevelComplete",1);
			}
		}

	}
	public void UseItem()
	{
		// Does nothing when no item is in range or the item object has been destroyed.
		if(currentItem)
		{
			if(currentItem.Item_Type == vHealthItem.ItemType.HealthUp)
			{
				Invector.vCharacter Health = player.GetComponent<Invector.vCharacter>();
				// At full health the purchase is refused: nothing is charged and the method
				// returns.
				if(Health.currentHealth <  Health.maxHealth)
				{
				HealthConsumed++;
				Health.currentHealth += currentItem.value;
				currentItem.hud.GetComponent<vHUDController>().GetHealth(Health.currentHealth);
				RemoveCash(currentItem.item_cost);
				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse",1);
				// NoOfBought fires only on the purchase that brings this level's health count to
				// the item's noOfBought; ThisBought fires on every health purchase.
				if(HealthConsumed == currentItem.noOfBought)
				{
					currentItem.NoOfBought.Invoke();
				}
				currentItem.ThisBought.Invoke();

				}
				else
				{
					return;
				}
			}
			// An item has a single type, so only one of these blocks does its work for a given
			// item.
			if(currentItem.Item_Type == vHealthItem.ItemType.LockPick)
			{
				AddLockPick((int)currentItem.value);
				RemoveCash(currentItem.item_cost);
				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse",1);

			}
			if(currentItem.Item_Type == vHealthItem.ItemType.MeleeWeapon)
			{
				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse",1);
				// Sound, collider and button are handled for any melee item, but cash is taken and
				// the weapon at buyid unlocked only when the object name contains "melee".
				if(currentItem.name.Contains("melee"))
				{
					
					player.GetComponent<PlayerScript>().MeleeWeaponMeshes[currentItem.buyid].isAvailable = true;
					RemoveCash(currentItem.item_cost);
				}
			}
			if(currentItem.Item_Type == vHealthItem.ItemType.ThrowWeapon)
			{
				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse",1);
				if(currentItem.name.Contains("throwable"))
				{
					
					// A first purchase charges the full cost, unlocks the weapon and fills its
					// rounds; buying again only refills rounds at half price, so a cost of 100
					// charges 50.
					if(!player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable)
					{

						RemoveCash(currentItem.item_cost);
						player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].isAvailable = true;
						player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
					}
					else
					{
						RemoveCash(currentItem.item_cost /2);
						player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().ThrowWeaponPrefabs[currentItem.buyid].maxRounds;
					}
					
				}
			}
			// Same pricing as thrown weapons: full cost to unlock, half cost to refill, with buyid
			// indexing RangedWeaponMeshes.
			if(currentItem.Item_Type == vHealthItem.ItemType.RangedWeapon)
			{
				currentItem.GetComponent<AudioSource>().Play();
				currentItem.GetComponent<Collider>().enabled = false;
				currentItem.buyButton.SetActive(false);
				currentItem.buyText.text = string.Empty;
				currentItem.Invoke("ActivateItemUse",1);
				if(currentItem.name.Contains("ranged"))
				{
					if(!player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable)
					{
						RemoveCash(currentItem.item_cost);
						player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].isAvailable = true;
						player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;
					
					}
					else
					{	
						RemoveCash(currentItem.item_cost /2);
						player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].roundLeft = player.GetComponent<PlayerScript>().RangedWeaponMeshes[currentItem.buyid].maxRounds;
					}
						
					
					
				}
			}
		}
	}
	public IEnumerator LevelComplete(int delay)
	{
		// Scaled wait, so it stalls if Time.timeScale is already 0.
		yield return new WaitForSeconds(delay);
		// Freezes only the player's motor and leaves global time running, unlike LevelFailed,
		// which stops both.
		player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
		uicontroller.LevelComplete();
	}
	public IEnumerator LevelFailed(int delay)
	{
		yield return new WaitForSeconds(delay);
		Time.timeScale = 0;
		if(player)
		{
			player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
		}
		else
		{
			Time.timeScale	 = 0;
		}
		uicontroller.LevelFailed();
	}
	/// <summary>
	/// These wrappers give UI events and other scripts a plain method that starts each coroutine
	/// with an integer delay.
	/// </summary>
	public void LevelComplete_Direct(int delay)
	{
		StartCoroutine("LevelComplete",delay);
	}
	public void LevelFailed_Direct(int delay)
	{
		StartCoroutine("LevelFailed",delay);
	}
	public void PauseGame(int val)
	{
		// Pausing is handled by the player's top-down controller; this only passes the value on.
		player.GetComponent<Invector.CharacterController.vTopDownController>().PauseGame(val);
	}
	public void ConversationComplete()
	{
		currentAreaOfBreak.ConversationCompleted_OK();

	}
	public void ConversationUpdate()
	{
		currentAreaOfBreak.UpdatePointText();
	}
	public void LockUnlockPlayerMovement(bool val)
	{
		// True locks the player's movement and false releases it.
		player.GetComponent<Invector.vThirdPersonMotor>().LockMovement = val;
	}
}
