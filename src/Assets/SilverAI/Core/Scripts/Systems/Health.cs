/*
 * Tracks a unit's hit points, armor and alive flag; Awareness reads alive to drop dead targets,
 * and reads health and armor in its health- and armor-based selection. Start records the starting
 * health as the cap for regeneration and healing. It then schedules a regeneration tick every
 * second and a death check every half second. Damage calls subtract armor first and raise
 * isTakingDamage, which a two-second timer clears again.
 */
using UnityEngine;

namespace SilverAI.Core{
	[AddComponentMenu("SILVER AI System/AI Core Modules/Health")]
	public class Health : SilverBase {

		[Range(1, 9999)]
		public float health = 100;

		[Header("Set Regeneration Rate per Second. Set 0 to turn off.")]
		[Range(0, 9999)]
		public float healthRegenRate = 2;

		[Range(0, 9999)]
		[Header("Set Armor (deducted from damage). Can be set realtime")]
		public float armor = 0;

		/// <summary>
		/// This is the cap used by regeneration, healing, revive and the percentage. It is captured
		/// in Start and changed afterwards only by resetHealth.
		/// </summary>
		private float initialHealth;

		[HideInInspector]
		public bool alive = true;

		[Header("Can receive dmg?")]
		public bool godMode = false;





		[HideInInspector]
		public bool isTakingDamage;
		[HideInInspector]
		public float lastDamage;

		[HideInInspector]
		public bool tEqgs;

		private GameObject theAttacker;



		// Use this for initialization


		void Start ()
		{
			initialHealth = health;
			InvokeRepeating ("regenerateHealth", 1.0f, 1.0f);
			// The half-second check also catches health lowered by direct assignment, since the
			// damage methods set alive themselves.
			InvokeRepeating ("deadCheck", 0.5f, 0.5f);
		}

		//check if dead
		private void deadCheck(){
			if (health <= 0)
				alive = false;
		}



		//Take damage
		public void takeDamageWithData (float damageAmt, GameObject attacker)
		{
			if (alive && !godMode) {
				// Example: 30 damage against armor 10 removes 20. 5 damage against armor 10
				// removes nothing, but lastDamage still records -5.
				float dmgWithArmor = damageAmt - armor;

				if (dmgWithArmor > 0) {
					health -= dmgWithArmor;
				}

				//set flags
				lastDamage = dmgWithArmor;
				theAttacker = attacker;
				isTakingDamage = true;

				// Cancelling first restarts the two-second window, so repeated hits keep the flag
				// raised until two seconds after the last one.
				CancelInvoke ("resetIsTaking");
				Invoke ("resetIsTaking", 2.0f);

				//check if dead
				if (health <= 0)
					alive = false;
			}
		}

		//Take damage
		public void takeDamage (float damageAmt)
		{
			if (alive && !godMode) {
				float dmgWithArmor = damageAmt - armor;
				if (dmgWithArmor > 0) {
					health -= dmgWithArmor;
				}

				//set flags
				lastDamage = dmgWithArmor;
				isTakingDamage = true;

				//delay before the 'isTakingDamage' flag is reset
				CancelInvoke ("resetIsTaking");
				Invoke ("resetIsTaking", 2.0f);

				//check if dead
				if (health <= 0)
					alive = false;
			}
		}



		//health regeneration per sec
		private void regenerateHealth ()
		{
			// Example: with initial health 100, health 99 and rate 2, health is clamped to 100
			// instead of 101.
			if (healthRegenRate > 0 && alive) {
				if (health < initialHealth) {
					if (health + healthRegenRate > initialHealth)
						health = initialHealth;
					else
						health += healthRegenRate;
				}
			}
		}




		//reset health
		public void resetHealth (float newHealth)
		{
			// Changes the cap as well, but leaves alive untouched.
			health = newHealth;
			initialHealth = newHealth;
		}

		//revive fully
		public void revive ()
		{
			// Restores the full cap and sets alive again, whatever the current health is.
			health = initialHealth;
			alive = true;
		}


		//custom heal amt
		public void healHealth (float healAmt)
		{
			float newHealth = health;
			if (alive) {
				//heal the units health back
				newHealth += healAmt;
				if (newHealth > initialHealth) {
					newHealth = initialHealth;
				}
				health = newHealth;
			}
		}

		//custom setter for regeneration rate
		public void resetHealthRegen (float regenAmt)
		{
			CancelInvoke ("regenerateHealth");
			healthRegenRate = regenAmt;
			// Restarting the repeat means the next tick comes one second after this call.
			InvokeRepeating ("regenerateHealth", 1.0f, 1.0f);
		}



		public float getHealthPercentage ()
		{
			// Example: 45 of 60 gives 75. A negative result returns 0 without rounding.
			float percentage = (health / initialHealth) * 100;
			if (percentage < 0)
				return 0;
			return Mathf.Round (percentage);
		}





//handlers for flag 'isTaking'
		private void resetIsTaking ()
		{
			isTakingDamage = false;
		}


		/// <summary>
		/// Reading the flag clears it, so after a true result the next call returns false until
		/// another hit lands.
		/// </summary>
		public bool checkIfReceivingDamage ()
		{
			if (isTakingDamage) {
				isTakingDamage = false;
				return true;
			} else
				return false;

		}
	}
}
