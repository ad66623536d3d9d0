// Stand-in for the Invector character controller asset: the health, motor time scale, movement lock
// and pause that the game's scripts use, with no movement or animation.
using UnityEngine;

namespace Invector
{
	public class vCharacter : MonoBehaviour
	{
		public float currentHealth;
		public float maxHealth;
	}
	public class vThirdPersonMotor : vCharacter
	{
		public float timeScale = 1;
		public bool LockMovement;
	}
}

namespace Invector.CharacterController
{
	public class vTopDownController : vThirdPersonMotor
	{
		/// <summary>0 pauses, 1 resumes: the game's time and the motor's.</summary>
		public void PauseGame(int val)
		{
			Time.timeScale = val;
			timeScale = val;
		}
	}
}

/// <summary>The HUD: keeps the health it shows.</summary>
public class vHUDController : MonoBehaviour
{
	public float health;
	public void GetHealth(float value) { health = value; }
}
