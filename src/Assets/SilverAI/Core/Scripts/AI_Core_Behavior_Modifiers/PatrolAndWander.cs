/*
 * Drives random wandering. Start looks up the required modules, then after a short delay doWander
 * picks a destination right away and again every timeToChangeDestination seconds. Each pick is a
 * random point within wanderDistance of the current position on x and z, and it goes to the
 * MovementMotor unless an attack flag on Awareness or ongoing motor movement cancels it. Once
 * Health reports not alive, the repeating pick cancels itself.
 */
using UnityEngine;

namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/AI Core Behaviors/Basic Wander Behavior")]
	[RequireComponent(typeof(MovementMotor))]
	[RequireComponent(typeof(Awareness))]
	[System.Serializable]
	//  Gives the AI Wander capability
	public class PatrolAndWander : SilverBase
	{
		[Range(3, 50)]
		public float wanderDistance = 10.0f;
		[Range(3, 60)]
		public float timeToChangeDestination = 4.0f;
		public bool wanderOnStart = true;
		[HideInInspector]
		public bool canWander = true;
		public bool cancelOnEnemySpotted = true;
		public bool cancelOnMove = true;
		[HideInInspector]
		public Vector3 wanderDestination;
		Transform myTransform;
		Awareness awareness;
		Health health;
		AttackBase atk;
		MovementMotor motor;
		[HideInInspector]
		public bool isWandering;
		void Start()
		{
			myTransform = transform;

			// GetMissingModules also caches health, atk, awareness and motor, so it must run
			// before any wander call; if a module is missing, nothing is scheduled.
			string missingModulesList = GetMissingModules();
			if (missingModulesList == "")
			{
				if (wanderOnStart == false)
				{
					canWander = false;
					return;
				}
				//  Tiny delay to allow awareness alert to cancel wander
				Invoke("doWander", 2.0f);
			}
		}

		//  This function turns the wander on.
		//  Can be private or public for button control
		public void doWander()
		{
			// With no argument this cancels every pending Invoke on this component, so calling
			// doWander again restarts the timer instead of stacking a second one.
			CancelInvoke();

			// A missing Health component counts as alive.
			if (health == null || (health != null && health.alive == true))
			{
				newWanderDestination();
				canWander = true;
				InvokeRepeating("newWanderDestination", timeToChangeDestination, timeToChangeDestination);
			}
		}
		//  This function Generates a random xz destination for the AI on the navmesh
		void newWanderDestination()
		{
			Vector3 pos = getNewWanderDestination();
			bool overrideCancel = false;
			if (health == null || (health != null && health.alive == true))
			{
				if (canWander == true)
				{
					if (cancelOnEnemySpotted == true && awareness != null)
					{
						if (awareness.canRangedAttack || awareness.canMeleeAttack)
						{
							overrideCancel = true;
						}
					}

					if (cancelOnEnemySpotted == false)
					{
						motor.movementRestrictedToWander = true;
					}

					// An enemy-spotted cancel is kept, and a motor that is already moving also
					// cancels this pick.
					if (cancelOnMove == true)
					{
						if (motor.isMoving == true || overrideCancel == true)
						{
							overrideCancel = true;
						}
						else
						{
							overrideCancel = false;
						}
					}

					if (overrideCancel == false)
					{
						// Only when both cancel options are off does the restricted move run, and
						// that call also sets the motor's wander restriction flag.
						if (cancelOnEnemySpotted == false && cancelOnMove == false)
						{
							motor.moveToWanderRestricted(pos);
						}
						else
						{
							motor.moveTo(pos);
						}
						isWandering = true;
					}
				}
			}
			else
			{
				isWandering = false;
				CancelInvoke();
			}
		}
		public Vector3 getNewWanderDestination()
		{
			// Values of 1 or less are raised to 2, and the field itself is changed. With 10 at
			// position (4, 0, -2), x falls in [-6, 14], z in [-12, 8], and y stays 0.
			if (wanderDistance <= 1.0f)
			{
				wanderDistance = 2.0f;
			}
			float randPosStartX = Random.Range(-wanderDistance, wanderDistance);
			float randPosStartZ = Random.Range(-wanderDistance, wanderDistance);
			float currPosStartY = myTransform.position.y;
			randPosStartX = myTransform.position.x + randPosStartX;
			randPosStartZ = myTransform.position.z + randPosStartZ;

			return new Vector3(randPosStartX, currPosStartY, randPosStartZ);
		}

		//  This function looks for missing modules that are required for this script to operate correctly
		string GetMissingModules()
		{
			string tempString = "";

			if (GetComponent<Health>() != null)
				health = GetComponent<Health>();

			if (GetComponent<AttackBase>() != null)
				atk = GetComponent<AttackBase>();

			if (GetComponent<Awareness>() == null)
				tempString += "Awareness / ";
			else
				awareness = GetComponent<Awareness>();

			if (GetComponent<MovementMotor>() == null)
				tempString += "MovementMotor / ";
			else
				motor = GetComponent<MovementMotor>();

			// A non-empty result names the object and lists the missing modules.
			if (tempString != "")
			{
				tempString = "[" + gameObject.name + "] The following modules are missing on this AI: " + tempString;
				tempString += " /// AI will not operate.";
			}
			else
			{
				tempString = "";
			}

			return tempString;
		}
	}
}
