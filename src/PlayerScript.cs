using UnityEngine;

/// <summary>
/// The player's weapons: which are available and the rounds left, as the shop sets them.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	[System.Serializable]
	public class Weapon
	{
		public bool isAvailable;
		public int roundLeft;
		public int maxRounds;
	}
	public Weapon[] MeleeWeaponMeshes;
	public Weapon[] ThrowWeaponPrefabs;
	public Weapon[] RangedWeaponMeshes;
}
