using UnityEngine;
using UnityEngine.AI;

namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/AI Brains/Standard Combat Brain")]
	[RequireComponent(typeof(Awareness))]
	[RequireComponent(typeof(AttackBase))]
	[RequireComponent(typeof(AISignalReceiver))]
	[RequireComponent(typeof(MovementMotor))]
	[RequireComponent(typeof(Health))]
	[RequireComponent(typeof(RangedAttackBasic))]
	[RequireComponent(typeof(DeathEffectsBasic))]
	[RequireComponent(typeof(MeleeAttackBasic))]
	[RequireComponent(typeof(PatrolAndWander))]
	[RequireComponent(typeof(Identity))]
	[RequireComponent(typeof(AssignWeight))]
	[RequireComponent(typeof(BrainBase))]
	[RequireComponent(typeof(DeathEffectsBasic))]
	public class Brain_StandardCombatAI: SilverBase
	{
		[Header ("-- ONLY ADD 1 BRAIN TO EACH AI --")]
		[Header ("USES/REQUIRES BRAIN BASE COMPONENT --")]
		public string description = "Standard AI included in all packages";
		public string personalityInfo = "Basic Move/Chase/Guard/Engage";
		public string combatCapability = "Ranged and Melee";
		public string brainAuthor = "brainworks.example";
        public string AIBornDate = "Aug-01 2015";
		public string AIVersionInfo = "1.0";
		public string wanderCapable = "Yes. Just add Wander component.";
		public string advancedTactics = "No. Please buy upgrade :-)";
		
		/// <summary>
		/// Also the delay before the first re-path, so a chase re-targets 2 s after starting and
		/// every 2 s after that.
		/// </summary>
		private float chaseUpdateTime = 2f; //update the chase destination every x seconds.
		
		

		
		[Header ("ENGAGEMENT SETTINGS")]
		public bool chaseEnemies = true;
		float offsetTime = 0.3f;
		public bool crouchWhenHit = true;
		public bool randomMoveWhenHit = true;
		public bool randomTurnWhenHit = true;

        private Transform aiTransform; //Do not change this. Use the 3D model's transform reference.
		private BrainBase brainControl;
		private Awareness awarenessBase;
		private Health healthBase;
		private AttackBase attackBase;
		private MovementMotor motorControl;
		private AISignalReceiver signalReciever;
	
		private GameObject currentTarget; 
		private NavMeshAgent myAgent; //NavMeshAgent reference.

	
		[HideInInspector]
		public bool isShooting = false;
		[HideInInspector]
		public bool isMelee = false;
		[HideInInspector]
		public bool isChasing = false;
		
		
		private float savedAgentAngularSpeed;
		private bool brainOverrideForHelp;
		
		void Start () 
		{
			aiTransform = transform; //assign AI transform reference
			


			//check for missing components
			Check_Required_Components();

			myAgent = GetComponent<NavMeshAgent>(); //assign NavMeshAgent Reference
			// Needs a NavMeshAgent on this object; this saved value is restored whenever aiming
			// stops.
			savedAgentAngularSpeed = myAgent.angularSpeed; //save the angularSpeed so it can be restored after aiming
			

        }

        void resetAgentTimeout()
        {
            // Ends the 5 second lock set when a help message is followed, so another help message
            // can redirect the AI.
            brainOverrideForHelp = false;
        }
		
		
		void Update () 
		{
            //dead check
            if (healthBase.alive == false)
			{
                //cancel Invokes for efficiency
                this.CancelInvoke();
				attackBase.stopRangedAttack();
				attackBase.stopMeleeAttack();
				return;
			}

			
			// While brainOverride is set, all decisions below are skipped; the dead check above
			// still runs.
			if(brainControl.brainOverride == false)
			{


                //move to alert assistance component
                if (brainOverrideForHelp == false)
                {
                    if (signalReciever.messageReceived)
                    {
                        // A help move is taken only when not chasing and not limited to wandering;
                        // brainOverrideForHelp then blocks further help moves for 5 seconds.
                        if (signalReciever.readMessage() == "help")
                        {
                            if (!isChasing)
                            {
                                if (motorControl.movementRestrictedToWander == false)
                                {
                                    motorControl.moveTo(signalReciever.readDestination());
                                    brainOverrideForHelp = true;
                                    Invoke("resetAgentTimeout", 5);
                                }
                            }
                        }
                    }
                }


			
				currentTarget = awarenessBase.currentTarget; //get a reference to our detected enemy
				
				if(currentTarget != null)
				{
					// With zero angular speed the agent no longer turns the body; the code below
					// turns it instead, and the saved speed is restored when aiming or chasing
					// ends.
					myAgent.angularSpeed = 0; //disable turning so AI does not orbit target 
                    //rotate ai to target
                    Vector3 targetPos = new Vector3(currentTarget.transform.position.x,aiTransform.position.y+0.4f, currentTarget.transform.position.z);
                    Vector3 targetDir = targetPos - aiTransform.position;			
                    // 1.2 radians per second, about 69 degrees per second.
                    float step = 1.2f * Time.deltaTime;			
                    Vector3 newDir = Vector3.RotateTowards(aiTransform.forward, targetDir, step, 0.0f);			
                    aiTransform.rotation = Quaternion.LookRotation(newDir);
				}
				
				//melee attack check
				if(attackBase.meleeAttackEnabled) //check if AI can actually melee attack
				{
					if(awarenessBase.canMeleeAttack)
					{
						// isMelee blocks repeat scheduling only until the delayed attack runs and
						// clears it, so melee is rescheduled while canMeleeAttack stays true.
						if(isMelee == false)
						{
							attackBase.stopRangedAttack();
							isShooting = false;
							isChasing = false;
							
							offsetTime = Random.Range(0, 0.2f);

							isMelee = true;
							Invoke("performMeleeAttackAfterTime", offsetTime);
						}
					}
				}
				
				//range attack check
				if(attackBase.rangedAttackEnabled) //check if AI can actually ranged attack
				{
					if(awarenessBase.canRangedAttack)
					{
						// Melee takes priority: ranged starts only while melee range is not
						// available.
						if(awarenessBase.canMeleeAttack == false && isShooting == false)
						{
							attackBase.stopMeleeAttack();
							isMelee = false;
							isChasing = false;
							
							offsetTime = Random.Range(0, 0.2f);
							
							isShooting = true;
							Invoke("performRangedAttackAfterTime", offsetTime);
						}

					}
				}
				
				
				//STOP CHASE BEHAVIOR
				if(awarenessBase.currentTarget == null) //check if we have no target or we're not scanning anymore
				{
					if(isChasing)
					{
						motorControl.stopMoving();
						this.CancelInvoke("doChaseBehavior");
						isChasing = false;
                        attackBase.stopRangedAttack();
                        attackBase.stopMeleeAttack();
                        isShooting = false;
                        isMelee = false;
                        myAgent.angularSpeed = savedAgentAngularSpeed;  //reset pathing speed
                    }
					
					
				}

				//chase logic

				if(chaseEnemies && awarenessBase.currentTarget != null)
				{
					// A chase starts only when no attack is in progress and movement is not
					// restricted to wandering.
					if(isChasing == false) //only set up a new chase coroutine if we're not already chasing
					{
                        if (isShooting == false)
                        {
                            if (isMelee == false)
                            {
                                if (motorControl.movementRestrictedToWander == false)
                                {
                                    myAgent.angularSpeed = savedAgentAngularSpeed; //reset rotation speed since we're done aiming and ready to move
                                    motorControl.moveTo(awarenessBase.currentTarget.transform.position); //start moving to the player

                                    //set our state to chasing for use in other behaviors
                                    InvokeRepeating("doChaseBehavior", chaseUpdateTime, chaseUpdateTime); //start to repeatedly check our location compared to the target location to tell agent where to move
                                    isChasing = true;

                                    //cancel shooting and melee attack functions when we're setting our ai agent to chase
                                    attackBase.stopRangedAttack();
                                    attackBase.stopMeleeAttack();
                                    isShooting = false;
                                    isMelee = false;
                                }
                            }
                        }
					}
				}		
				
				//rotation settings
				if(awarenessBase.targetFound == false)
				{
					myAgent.angularSpeed = savedAgentAngularSpeed; //restore angular speed to the navigation agent, since it is stopped from rotating while a target is present.
					attackBase.stopRangedAttack(); //stop firing
					attackBase.stopMeleeAttack(); //stop punching
					isShooting = false;
					isMelee = false;
                }
				
				

				//hit reaction checks on player hit
				if(healthBase.isTakingDamage && awarenessBase.targetFound == false)
				{
                    
					if(crouchWhenHit)
					{
						motorControl.goCrouch();
					}
					
					
					if(randomMoveWhenHit)
					{

						// Int overload of Random.Range gives -5 to 4, so the move goes up to 5
						// units away on each axis; the return skips the random turn, which only
						// runs when randomMoveWhenHit is off.
						motorControl.moveTo(new Vector3(aiTransform.position.x + Random.Range(-5, 5), aiTransform.position.y, aiTransform.position.z + Random.Range(-5, 5)));
						return;
					}

					if(randomTurnWhenHit)
					{
						if(isMelee == false && isShooting == false && isShooting == false)
						{
							aiTransform.LookAt(new Vector3(aiTransform.position.x + Random.Range(-5, 5), aiTransform.position.y, aiTransform.position.z + Random.Range(-5, 5)));
						}
					}
					
					
				}
				
				
				
			}
			
		}
		
		

		
		
		
		
		//follow the player function
		void doChaseBehavior()
		{
			if(awarenessBase.targetFound == false) //make sure we have a target to follow
			{
				return;
			}

			if(brainControl.brainOverride == false) //check if movement functions are prevented
			{
				motorControl.moveTo(awarenessBase.currentTarget.transform.position); //move ai to target
				

			}
		}
		
		
		
		
		/// <summary>
		/// Snaps to face the target only when chasing is off; otherwise Update's gradual turn does
		/// the facing. Starting the attack also stops movement and the chase.
		/// </summary>
		void performRangedAttackAfterTime() //perform ranged attack after a delay
		{
			//face player and tell ai to stop chasing if he was chasing. triggered by our awareness system seeing player and needing to attack
			if(chaseEnemies == false && brainControl.brainOverride == false && awarenessBase.currentTarget != null) //perform only if we don't want to chase the player and we need to ranged attack
			{
				Vector3 targ = new Vector3(awarenessBase.currentTarget.transform.position.x, aiTransform.position.y, awarenessBase.currentTarget.transform.position.z); //face the player
				aiTransform.LookAt(targ);
				
			}
			
			attackBase.executeRangedAttack(); //begin firing			
			isShooting = true;
			isMelee = false;
			
			//stop movement functions if we're not going to attack
			if(motorControl.enabled)
			{
				motorControl.stopMoving();
			}
			this.CancelInvoke("doChaseBehavior");
			
			if(isChasing)
			{
				isChasing = false;
			}	
		}

		/// <summary>
		/// Clears isMelee after attacking, so Update can schedule the next melee attack.
		/// </summary>
		void performMeleeAttackAfterTime() //perform melee attack after a delay
		{
			//face player and tell ai to stop chasing if he was chasing. triggered by our awareness system seeing player and needing to attack
			if(chaseEnemies == false && awarenessBase.currentTarget != null) //perform only if we don't want to chase the player and we need to melee attack
			{
				Vector3 targ = new Vector3(awarenessBase.currentTarget.transform.position.x, aiTransform.position.y, awarenessBase.currentTarget.transform.position.z); //face the player
				aiTransform.LookAt(targ);
				
			}
			
			attackBase.executeMeleeAttack(awarenessBase.currentTarget); //begin melee attack			
			isMelee = false;
			isShooting = false;
			
			//stop movement functions if we're not going to attack
			if(motorControl.enabled)
			{
				motorControl.stopMoving();
			}

			this.CancelInvoke("doChaseBehavior");


			if(isChasing)
			{
				isChasing = false;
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
			
			if(this.GetComponent<BrainBase>() == null)
			{
				missingModules = missingModules + "brainbase / ";
			}
			else
			{
				brainControl = this.GetComponent<BrainBase>();//get reference to brain if we have one
			}

			if(this.GetComponent<AttackBase>() == null)
			{
				missingModules = missingModules + "Attack / ";
			}
			else
			{
				attackBase = this.GetComponent<AttackBase>(); //get reference to Attack if we have one
			}

			if(this.GetComponent<MovementMotor>() == null)
			{
				missingModules = missingModules + "MovementMotor / ";
			}
			else
			{
				motorControl = this.GetComponent<MovementMotor>(); //get reference to Movement Motor if we have one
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
