using UnityEngine;

namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/AI Brains/Simple Turret Brain")]
	[RequireComponent(typeof(Awareness))]
	[RequireComponent(typeof(Health))]
	[RequireComponent(typeof(AttackBase))]
	[RequireComponent(typeof(AISignalReceiver))]
	public class Brain_SimpleTurretAI: SilverBase
	{
		[Header ("-- ABOUT THIS BRAIN --")]
		public string description = "Simple Turret AI";
		public string personalityInfo = "Shoots at nearby enemies";
		public string combatCapability = "Ranged Only";
		public string brainAuthor = "brainworks.example";
		public string AIBornDate = "March-01 2015";
		public string AIVersionInfo = "1.0";
		public string wanderCapable = "No";
		public string advancedTactics = "No. Please buy upgrade :-)";
		
		[Header ("-- ONLY ADD 1 BRAIN TO EACH AI --")]
		[Header ("-- BRAIN SETTINGS --")]
		public Transform turretObject;
		
        private Transform tr; //Do not change this. Use the 3D model's transform reference.
        private Awareness awarenessBase;
        private Health healthBase;
		private AttackBase attackBase;
		private AISignalReceiver signalReciever;
		
		private bool isActing;
		private bool isRotating;
		
		
		float offsetTime = 0.3f;
        Transform target;
      
		
		
		void Start () 
		{
			//check for missing turret object
			if(turretObject == null)
			{
				Debug.Log(this.gameObject.name + ": Your Turret AI is missing the Turret Object reference! Please load the turretObject slot with the correct object.");
				// Returning here leaves tr unassigned and never starts the decision loop, so the
				// turret stays idle; Update touches tr only once a target is set.
				return;
			}

			
			tr = turretObject; //assign the turret object reference to this brain, so we can control it
			
			//check for missing component, abort if found and display debug info
			if(Check_Required_Components() == "")
			{
				// The decision loop starts only when every required component was found; its first
				// run is after 0.1 s, then every 0.1 s.
				InvokeRepeating("determineNextAction", 0.1f, 0.1f);
			}
		
		}
		
		
		void Update () 
		{
            //rotate turret to target
            if (target != null)
            {
                // Aims 0.8 units above the target's pivot.
                Vector3 targetPos = new Vector3(target.position.x, target.position.y + 0.8f, target.position.z);
                Vector3 targetDir = targetPos - tr.position;			
                // RotateTowards takes radians, so 1.2 rad/s is about 69 degrees per second; a
                // magnitude delta of 0 keeps the vector length unchanged.
                float step = 1.2f * Time.deltaTime;			
                Vector3 newDir = Vector3.RotateTowards(tr.forward, targetDir, step, 0.0f);			
                tr.rotation = Quaternion.LookRotation(newDir);
            }
			
		}
		
		
		void determineNextAction()
		{
			
			//dead check
			if(healthBase.alive == false)
			{
                // CancelInvoke with no name stops the decision loop and any pending
                // executeRangedAttack, so this brain does nothing more after death.
                this.CancelInvoke();
				attackBase.stopRangedAttack();
				return;
			}

			//range attack check
            if (attackBase.rangedAttackEnabled) //check if this brain can actually ranged attack
            {
                if (awarenessBase.canRangedAttack)
                {
                    target = awarenessBase.currentTarget.transform;
                    // isActing stays true after the attack fires, so only one attack is started
                    // until targetFound goes false and clears it.
                    if (isActing == false)
                    {
                        //attack delay to keep it not so twitchy
                        
                        offsetTime = Random.Range(0, 0.2f);
                        isActing = true;
                        Invoke("executeRangedAttack", offsetTime);
                    }
                }
            }

			
			//stop attacking because no target
			if(awarenessBase.targetFound == false)
			{
				attackBase.stopRangedAttack();
				isActing = false;
				target = null;
			}
			
			
		}
		
		
		void executeRangedAttack()
		{	
			attackBase.executeRangedAttack();
			isActing = true;
			this.CancelInvoke("updateTargetPos");
			
			if(isRotating)
			{
				isRotating = false;
			}
		}
		
		

		/// <summary>
		/// Caches every component it finds as a side effect; returns "" when all are present,
		/// otherwise a message listing the missing ones.
		/// </summary>
		string Check_Required_Components()
		{
			//check for missing component, abort if missing
			string missingModules = "";
			if(this.GetComponent<Awareness>() == null)
			{
				missingModules = missingModules + "Awareness / ";
			}
			else
			{
				awarenessBase = this.GetComponent<Awareness>(); //get reference to Awareness if we have one
			}

			if(this.GetComponent<Health>() == null)
			{
				missingModules = missingModules + "Health / ";
			}
			else
			{
				healthBase = this.GetComponent<Health>();//get reference to Health if we have one
			}

			if(this.GetComponent<AttackBase>() == null)
			{
				missingModules = missingModules + "Attack / ";
			}
			else
			{
				attackBase = this.GetComponent<AttackBase>(); //get reference to Attack if we have one
			}
			
			if(this.GetComponent<AISignalReceiver>() == null)
			{
				missingModules = missingModules + "Signal Receiver / ";
			}
			else
			{
				signalReciever = this.GetComponent<AISignalReceiver>(); //get reference to Signal Receiver if we have one
			}
			
			//Check_Required_Components results display
			if(missingModules != "")
			{
				missingModules = "[" + this.gameObject.name + "] The following modules are missing on this AI: " + missingModules;
				missingModules = missingModules + " /// AI will not operate.";
			}
			else
			{
				missingModules = ""; //return no string, all components found
			}
			
			return missingModules;
			
		}
		
		
		
		
	}
}
