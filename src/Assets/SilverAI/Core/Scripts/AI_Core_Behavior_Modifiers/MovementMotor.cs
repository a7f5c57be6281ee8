using UnityEngine;
using UnityEngine.AI;

namespace SilverAI.Core
{
	/// <summary>
	/// Start reads both the NavMeshAgent and a CapsuleCollider on this object, so both must be
	/// present. Animator and AttackBase are optional.
	/// </summary>
	[RequireComponent(typeof(NavMeshAgent))]
	[AddComponentMenu("SILVER AI System/AI Core Modules/Movement Motor")]
	[System.Serializable]
	public class MovementMotor : SilverBase
	{
		AttackBase atk;
		public bool useAnimation = true;
		public bool scanAreaOnIdle = true;
		Animator avatar;
		string animBoolIdle = "Idle";
		public string animBoolRun = "Run";
		public string animBoolWalk = "Walk";
		public string animBoolStandCover = "Idle";
		public string animBoolCrouch = "Crouch";
		public string animBoolCrouchMove = "CrouchMove";
		[Header("Random Idle Anim Bools")]
		public string[] animBoolIdleArr;
		private string animBoolJump = "Run";
		bool isJumping = true;
		bool isMovingFromCover;
		bool isCrouching;
		bool isCrouchIdle;
		GameObject VirtualController;
		Transform myTransform;
		NavMeshAgent agent;
		Vector3 newDestination;
		Vector3 newLookTarget;
		[Header("Powers basic movements. Requires NavMeshAgent.")]
		[HideInInspector]
		public bool isMoving, isRotating;
		bool enableMove;
		bool enableRotate;
		[HideInInspector]
		public float currentVel;
		[Range(0, 10)]
		public float maxSpeed = 2f;
		[HideInInspector]
		public float turnSpeed = 10f;
		[HideInInspector]
		public bool yPosOverride;
		float origAngSpeed;
		float origSpeed;
		float origAccel;
		[HideInInspector]
		public bool xASFmoxinaFAS;
		[HideInInspector]
		private float animationThreshold = 1.3f;
		[HideInInspector]
		private float mpdaRPamount = 0.05f;
		[HideInInspector]
		public bool isRunning, isWalking;
		[HideInInspector]
		public int zxasn = 100;
		[HideInInspector]
		public int zxcewr = 100;
		[HideInInspector]
		public int mpda = 1;
		[HideInInspector]
		public int zxcqwe = 10;
		[HideInInspector]
		public float bxpo = 8;
		private float boieXATimer = 6;
		private float boieHOMtimer = 0.5f;
		[HideInInspector]
		public float boie = 5;
		private bool moveToEnableTimerisSet;
		[HideInInspector]
		public bool zxccb;
		[HideInInspector]
		public bool bxqw;
		[HideInInspector]
		public bool movementRestrictedToWander;
		public enum Respon { FavorRealism, Balanced, FavorPerformance, FavorMobile };
		[Header("Performance Tweak")]
		public Respon responsiveness;
		[Header("Debug use only. Do not fill in.")]
		public Vector3 targetDestination;
		public float distanceToDestination;
		float originalCrouchHeight;
		Vector3 originalCrouchCenter;
		void Start()
		{
			VirtualController = gameObject;
			myTransform = transform;
			agent = GetComponent<NavMeshAgent>();
			origAngSpeed = agent.angularSpeed;
			// maxSpeed is written to the agent before origSpeed is read, so the sprint timer
			// restores to maxSpeed and not to the agent's inspector speed.
			agent.speed = maxSpeed;
			origAccel = agent.acceleration;
			origSpeed = agent.speed;

			// The standing collider size is cached once here. CrouchTransform halves these cached
			// values, so repeated crouches never keep shrinking the capsule.
			originalCrouchHeight = GetComponent<CapsuleCollider>().height;
			originalCrouchCenter = GetComponent<CapsuleCollider>().center;

			//  CHECK FOR PROGRAMMED ANIMATIONS IF AVATAR PRESENT
			avatar = GetComponent<Animator>();
			//  If no avatar on AI detected, disable animations for AI
			if (avatar == null)
				useAnimation = false;

			if (GetComponent<AttackBase>() != null)
				atk = GetComponent<AttackBase>();

			// Regen only starts here when xASFmoxinaFAS is set at Start and zxcqwe is above zero.
			// Setting the flag later needs triggerRegenMovementTimer.
			if (xASFmoxinaFAS == true && zxcqwe > 0)
				triggerRegenMovementTimer();

			// The tick interval is 0.1, 0.5, 1.2 or 2.2 s. A destination given to moveTo is only
			// sent to the agent on the next tick, so slower settings delay the start of a move by
			// up to that interval.
			if (responsiveness == Respon.FavorRealism)
				InvokeRepeating("MovementMotorTick", .1f, .1f);
			if (responsiveness == Respon.Balanced)
				InvokeRepeating("MovementMotorTick", .5f, .5f);
			if (responsiveness == Respon.FavorPerformance)
				InvokeRepeating("MovementMotorTick", 1.2f, 1.2f);
			if (responsiveness == Respon.FavorMobile)
				InvokeRepeating("MovementMotorTick", 2.2f, 2.2f);
		}
		//  TO BE CALLED FROM OTHER FUNCTIONS
		//  This will activate a repeating regeneration of the movement counter
		public void triggerRegenMovementTimer()
		{
			// Each call adds its own repeating regen every 5 s, alongside any already running.
			InvokeRepeating("MovementMotorTimerRegen", 5, 5);
		}
		void MovementMotorTick()
		{
			if (xASFmoxinaFAS == false || (xASFmoxinaFAS == true && zxcewr > 0))
			{
				// A new path is only pushed while isMoving is false. moveTo clears isMoving to
				// force a re-path.
				if (enableMove == true && isMoving == false && agent.isOnNavMesh)
				{
					if (isMovingFromCover == true)
						JUMPanimationsOn(animBoolWalk);
					//    MAIN DRIVING CODE
					if (agent.SetDestination(newDestination))
					{
						agent.Resume();
						isMoving = true;
						if (xASFmoxinaFAS == true)
						{
							// Cancelling first keeps a single 0.1 s drain on zxcewr when paths are
							// restarted, instead of several stacking.
							CancelInvoke("MovementMotorTimer");
							InvokeRepeating("MovementMotorTimer", 0.1f, 0.1f);
						}
						// moveToEnableTimerisSet is true only during a burst, so no new cycle
						// starts mid-burst. After the first start, the cycle reschedules itself.
						if (xASFmoxinaFAS == true && bxqw == true && moveToEnableTimerisSet == false)
						{
							MovementMotorSprint();
						}
					}
				}
			}
			else if (xASFmoxinaFAS == true && zxcewr <= 0)
			{
				agent.Stop();
				isMoving = false;
				CancelInvoke("MovementMotorTimer");
			}
			else if (enableMove == false && isMoving == true)
			{
				agent.Stop();
				isMoving = false;
			}

			//  For Animations only
			currentVel = (agent.velocity.sqrMagnitude);

			if (currentVel <= 0f && isMoving == true)
				isMoving = false;

			if (useAnimation == true)
			{
				//  If enabled, auto move animation
				if (currentVel == 0f)
				{
					if (isCrouching == true && isCrouchIdle == false)
						IDLEanimationsOn();

					if (isCrouching == false && isMovingFromCover == false)
						IDLEanimationsOn();

					IDLEreset();
				}

				//  Auto Running
				if (currentVel >= animationThreshold && isRunning == false)
				{
					// JUMPanimationsOn only acts while isJumping is false. It is cleared to let
					// this call through and left true afterwards, so later move calls cannot
					// switch bools until an idle clears it.
					isJumping = false;

					if (isCrouching == true)
						JUMPanimationsOn(animBoolCrouchMove);
					else
						JUMPanimationsOn(animBoolRun);

					isJumping = true;
					isRunning = true;
					isWalking = false;

					CancelScanArea();
				}
				//  Auto Walking
				if (currentVel > 0f && isWalking == false && currentVel < animationThreshold)
				{
					isJumping = false;

					if (isCrouching == true)
					{
						JUMPanimationsOn(animBoolCrouchMove);
					}
					else
						JUMPanimationsOn(animBoolWalk);
					isJumping = true;
					isWalking = true;
					isRunning = false;

					CancelScanArea();
				}
			}
		}
		void Update()
		{
			distanceToDestination = getRemainingDistance();
			//  Turn towards the "lookat" point, level with the AI
			if (enableRotate == true)
			{
				// The look target is flattened to the AI's own height, so it only turns about the
				// vertical axis.
				Vector3 targetDir = new Vector3(newLookTarget.x, myTransform.position.y, newLookTarget.z) - myTransform.position;
				float step = turnSpeed * Time.deltaTime;
				// RotateTowards takes radians, while Vector3.Angle gives degrees. With turnSpeed
				// 10 at 60 fps, the step is about 0.167 rad, roughly 9.5 degrees. isRotating stays
				// true until the remaining angle fits inside one step.
				isRotating = Vector3.Angle(myTransform.forward, targetDir) > step * Mathf.Rad2Deg;
				Vector3 newDir = Vector3.RotateTowards(myTransform.forward, targetDir, step, 0.0F);
				myTransform.rotation = Quaternion.LookRotation(newDir);
			}
		}
		//  Function to return remaining distance
		public float getRemainingDistance()
		{
			return agent.remainingDistance;
		}
		//  TO BE CALLED FROM OTHER FUNCTIONS
		//  Sets a new destination for the AI
		public void moveTo(Vector3 pos)
		{
			newDestination = pos;
			if (agent != null)
			{
				// The old path is dropped and isMoving cleared, so the next tick calls
				// SetDestination with the new position.
				agent.Stop();
				agent.ResetPath();
				isMoving = false;
				enableMove = true;
				agent.speed = maxSpeed;
				if (zxcewr > 0 && isMovingFromCover == true)
				{
					JUMPanimationsOn(animBoolWalk);
				}
				targetDestination = pos;
			}
		}
		// This is for placing restriction on Wander and limiting it only for the Wander AI Script
		// Public NavMeshAgent.Move function can override wander restriction other than Wander
		public void moveToWanderRestricted(Vector3 pos)
		{
			// This works like moveTo but sets the wander flag, which stays set until
			// releaseWanderRestriction. It also skips the cover walk animation.
			movementRestrictedToWander = true;
			newDestination = pos;
			if (agent != null)
			{
				agent.Stop();
				agent.ResetPath();
				isMoving = false;
				enableMove = true;
				agent.speed = maxSpeed;
				targetDestination = pos;
			}
		}
		//  Release restriction from wander - this is used to cancel wander restrictions on movement
		//  This should be used by the Wander module and cleared every time it is used to open access to other modules
		public void releaseWanderRestriction()
		{
			movementRestrictedToWander = false;
		}
		//  TO BE CALLED FROM OTHER FUNCTIONS
		//  Set "lookat" rotation
		public void rotateTo(Vector3 rot)
		{
			newLookTarget = rot;
			isRotating = false;
			enableRotate = true;
		}
		//  TO BE CALLED FROM OTHER FUNCTIONS
		//  Stop generic AI rotation
		public void stopRotating()
		{
			enableRotate = false;
			isRotating = false;
		}
		//  TO BE CALLED FROM OTHER FUNCTIONS
		//  Stop generic AI movement
		public void stopMoving()
		{
			enableMove = false;
			// isMoving is left as it is here. The tick clears it once velocity reaches zero.
			agent.Stop();
			agent.ResetPath();
		}
		//  This fires every 0.1 seconds
		void MovementMotorTimer()
		{
			// With defaults (100, minus 1 every 0.1 s), continuous movement empties zxcewr in 10
			// s. Regen adds zxcqwe (10) every 5 s.
			if (zxcewr > 0)
				zxcewr -= mpda;
		}
		//  This fires every 5 seconds
		void MovementMotorTimerRegen()
		{
			if (zxcewr < zxasn)
				zxcewr += zxcqwe;
		}
		//  Control Sprint
		void MovementMotorSprint()
		{
			if (xASFmoxinaFAS == true)
			{
				// With defaults, the agent runs 1.5 s at bxpo 8, then boie 5 s at origSpeed,
				// repeating until MovementMotorSprintTimeout or xASFmoxinaFAS is cleared.
				agent.speed = bxpo;
				agent.acceleration = bxpo;
				moveToEnableTimerisSet = true;
				Invoke("MovementMotorSprintTimer", 1.5f);
			}
		}
		//  Sprint Timer
		void MovementMotorSprintTimer()
		{
			if (xASFmoxinaFAS == true)
			{
				agent.speed = origSpeed;
				agent.acceleration = origAccel;
				moveToEnableTimerisSet = false;
				Invoke("MovementMotorSprint", boie);
			}
		}
		//  Stop the sprint cycle
		void MovementMotorSprintTimeout()
		{
			CancelInvoke("MovementMotorSprint");
			CancelInvoke("MovementMotorSprintTimer");
		}
		//  Sets animation in programming....forces it to play
		void JUMPanimationsOn(string animBoolToPlay)
		{
			if (useAnimation == true && isJumping == false)
			{
				// The standard motion bools are cleared first, so among them only the requested
				// one stays on.
				CustomSetBool(animBoolCrouch, false);
				CustomSetBool(animBoolCrouchMove, false);
				CustomSetBool(animBoolWalk, false);
				CustomSetBool(animBoolIdle, false);
				CustomSetBool(animBoolRun, false);

				CustomSetBool(animBoolToPlay, true);
				isMovingFromCover = false;
				isJumping = true;
			}
		}
		//  Sets Animation
		void IDLEanimationsOn()
		{
			{
				string tempString = "";

				if (isCrouching == false)
				{
					if (useAnimation == true && isMovingFromCover == false)
					{
						// A random idle is only picked when the array has more than one entry. The
						// integer Random.Range excludes its maximum, so any index from 0 to
						// Length-1 can come up.
						if (xASFmoxinaFAS == true && animBoolIdleArr != null && animBoolIdleArr.Length > 1)
						{
							tempString = animBoolIdleArr[Random.Range(0, animBoolIdleArr.Length)];
						}
						else
						if (animBoolIdle != "")
							tempString = animBoolIdle;

						if (tempString != "")
						{
							CustomSetBool(tempString, true);
							CustomSetBool(animBoolJump, false);
							CustomSetBool(animBoolRun, false);
							CustomSetBool(animBoolWalk, false);
							CustomSetBool(animBoolCrouch, false);
							// Marks the AI as standing idle. The next move start from the tick or
							// moveTo switches it to the walk bool.
							isMovingFromCover = true;
							isCrouchIdle = false;
							isJumping = false;
							isRunning = false;
							isWalking = false;
							return;
						}
					}
				}
				else
				{
					if (useAnimation == true && isCrouchIdle == false)
					{
						if (animBoolCrouch != "")
						{
							CustomSetBool(animBoolIdle, true);
							CustomSetBool(animBoolCrouch, true);
							CustomSetBool(animBoolJump, false);
							CustomSetBool(animBoolRun, false);
							CustomSetBool(animBoolWalk, false);
							isMovingFromCover = false;
							isCrouchIdle = true;
							isJumping = false;
							isRunning = false;
							isWalking = false;
						}
					}
				}
			}
		}

		//  Set speeds
		public void setSpeed(float newSpd)
		{
			maxSpeed = newSpd;
			agent.speed = maxSpeed;
		}

		//  Returns true if a complete path to the position exists
		public bool testPath(Vector3 pos)
		{
			// Partial and invalid paths both return false.
			NavMeshPath path = new NavMeshPath();
			agent.CalculatePath(pos, path);
			return path.status == NavMeshPathStatus.PathComplete;
		}

		//  Stop/Start Crouching
		public void goCrouch()
		{
			isCrouching = true;
			// The collider change lags the flag by 1.2 s. Calling goCrouch and stopCrouch within
			// that window lets both queued changes run in order.
			Invoke("CrouchTransform", 1.2f);
		}
		public void stopCrouch()
		{
			isCrouching = false;
			Invoke("StandTransform", 1.2f);
		}
		void CrouchTransform()
		{
			// Halving both height and center y keeps the capsule bottom in place: height 2 with
			// center y 1 becomes height 1 with center y 0.5, and the bottom stays at 0.
			GetComponent<CapsuleCollider>().height = originalCrouchHeight / 2;
			GetComponent<CapsuleCollider>().center = new Vector3(originalCrouchCenter.x, originalCrouchCenter.y / 2, originalCrouchCenter.z);
		}
		void StandTransform()
		{
			GetComponent<CapsuleCollider>().height = originalCrouchHeight;
			GetComponent<CapsuleCollider>().center = originalCrouchCenter;
		}
		//  Schedule an area scan while idle
		void IDLEreset()
		{
			if (scanAreaOnIdle == true)
			{
				if (atk != null)
				{
					// With an AttackBase present, scans only happen while both attack types are
					// disabled. Otherwise any pending scan is cancelled.
					if (atk.rangedAttackEnabled == false && atk.meleeAttackEnabled == false)
					{
						// The integer Random.Range excludes 7, so the delay is 3 to 6 s.
						Invoke("ScanArea", Random.Range(3, 7));
					}
					else
					{
						CancelInvoke("ScanArea");
					}
				}
				else
				{
					Invoke("ScanArea", Random.Range(3, 7));
				}
			}
		}

		//  Cancel a scheduled area scan
		void CancelScanArea()
		{
			if (scanAreaOnIdle == true)
			{
				CancelInvoke("ScanArea");
			}
		}

		//  Scan area by turning towards a random nearby point
		void ScanArea()
		{
			// Only one step of 3 * deltaTime radians is turned per call, a small nudge rather than
			// a full turn.
			float tempXPos = Random.Range(-5, 5);
			float tempZPos = Random.Range(-5, 5);
			Vector3 pos = new Vector3(myTransform.position.x + tempXPos, myTransform.position.y, myTransform.position.z + tempZPos);
			// Determine where you want to rotate to
			Vector3 targetDir = pos - myTransform.position;
			// Determine the step size for turning
			float step = 3 * Time.deltaTime;
			// Turn your forward direction towards the waypoint forward direction by the step amount
			Vector3 newDir = Vector3.RotateTowards(myTransform.forward, targetDir, step, 0.0F);
			// Apply the rotation
			myTransform.rotation = Quaternion.LookRotation(newDir);
		}

		void CustomSetBool(string animationBoolName, bool animSwitch)
		{
			// Empty names are ignored, so a blank bool name in the inspector turns that animation
			// off.
			if (animationBoolName != "")
				if (useAnimation == true)
					avatar.SetBool(animationBoolName, animSwitch);
		}
	}
}
