using UnityEngine;

namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/AI Core Modules/Ranged Attack Basic")]
	[RequireComponent(typeof(AttackBase))]
	public class RangedAttackBasic : SilverBase
	{
		private AttackBase attackBase;
		private Animator avatar;
		private Transform tr;

        public Transform BulletPosition;
        public GameObject bulletToFire;
        private GameObject bulletInstance;
		private int timesFiredInTrigger;

		public GameObject muzzleFlash;
		public Transform muzzleFlashPosition;


		[HideInInspector]
		[Header ("OBJECT POOL (BULLET SPAWNING)")]
		public GameObject objectPooler;


		public GameObject currentTarget;
		[HideInInspector]
		public bool isFiring = false;
		/// <summary>
		/// Default only; replaced in Start by the Projectile's bulletSpeed when the bullet prefab
		/// has one.
		/// </summary>
		private float bulletSpeed = 800;



        [Header ("ANIMATIONS")]
		public bool useAnimation = true;
		[Tooltip("The name of the Mechanim animation Trigger to call each time this player shoots.")]
		public string animShootTrigger = "Shoot";

		[Header ("ATTACK STATS")]
		public bool aimCheat = true;
		public float timeBetweenAttacks = 0.3f;
		/// <summary>
		/// Bullets per volley; fixed at 1.
		/// </summary>
		private int timesToFire = 1;
		[Range(0.1f,2)]
		public float aimHeightOffset = 0.5f;

		
		[HideInInspector]
		public bool paidSettingsUnlocked = false;


		void Start () 
		{
			tr = this.transform;

			if(gameObject.GetComponent<AttackBase>() != null)
			{
				attackBase = this.gameObject.GetComponent<AttackBase>(); //assign attackBase reference
			}

			avatar = this.GetComponent<Animator>();

			if(avatar == null)
			{
				useAnimation = false;
			}

			// The pool is found by exact object name; without a pool AttackBase is disabled, and
			// fireOneBullet returns early.
			if(objectPooler == null)
			{
				objectPooler = GameObject.Find("Object Pool");
				if(objectPooler == null || objectPooler.GetComponent<ObjectPool>() == null)
				{
					Debug.Log ("A properly set up Object Pool is required in scene! Object Pool gameobject must be named exactly: 'Object Pool'");
					GetComponent<AttackBase>().enabled = false;
				}
			}

			if(bulletToFire != null && bulletToFire.GetComponent<Projectile>() != null)
			{
				bulletSpeed = bulletToFire.GetComponent<Projectile>().bulletSpeed;
			}
		}
		

		void Update () 
		{
			//check if our attack manager is trying to perform a ranged attack and that we're not currently firing, then call the executeRangedAttack()
			if(attackBase.isRangedAttack && isFiring == false)
			{
				if(attackBase.isGrenadeAttack == false)
				{
					executeRangedAttack();
				}

			}
			else
			{
				if(attackBase.isRangedAttack == false && isFiring == true)
				{
					stopRangedAttack();
				}
			}


		}

		
		public void executeRangedAttack()
		{
			if(isFiring == false)
			{
				float fireInterval;

				//determine how often to shoot
				fireInterval = timeBetweenAttacks + Random.Range(-0.4f, 0.4f);
				if(fireInterval <= 0)
				{
					fireInterval = timeBetweenAttacks;
				}
			
				//prepare to fire a round each XX seconds based on our public variables
				InvokeRepeating("determineShootingDuration", fireInterval, fireInterval);
				isFiring = true;
			}
			

		}

		
		public void stopRangedAttack()
		{
			// Cancels every invoke on this component, both the volley timer and the per-bullet
			// timer.
			CancelInvoke();
			timesFiredInTrigger = 0;
			isFiring = false;
		}
		

		
		void determineShootingDuration()
		{
			// Each volley resets the count; fireOneBullet cancels its own repeat once timesToFire
			// is reached.
			timesFiredInTrigger = 0;
			InvokeRepeating("fireOneBullet", 0.1f, 0.1f);
		}

		
		
		void fireOneBullet()
		{
			if(timesFiredInTrigger >= timesToFire) //check if we have fired yet, and stop firing when we have
			{
				CancelInvoke("fireOneBullet");
				return;
			}
			else
			{
				if(useAnimation)
				{
					avatar.SetTrigger(animShootTrigger);
				}
				
				currentTarget = GetComponent<Awareness>().currentTarget;


				if(currentTarget != null)
				{

					// Aims aimHeightOffset above the target's pivot.
					Vector3 lookTarget = new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y + aimHeightOffset, currentTarget.transform.position.z);

					if(aimCheat)
					{
						//rotate gun to face player
						BulletPosition.LookAt(lookTarget);
					}

                    
                    
					if(objectPooler == null || objectPooler.GetComponent<ObjectPool>() == null) //make sure we have a pool available
					{
						return;
					}
					else
					{
						if(bulletToFire != null) //make sure we have a bullet available to shoot
						{
							bulletInstance = objectPooler.GetComponent<ObjectPool>().retrieveObject(bulletToFire); //get 1 object (bullet) from the pooler
						}
						else
						{
							bulletInstance = null; //exit function if no bullet assigned
						}
                        
					}

					if(bulletInstance == null) //exit function if issue retrieving a bullet from pool and assigning locally
					{
						return;
					}
					
					bulletInstance.transform.position = BulletPosition.position; //place the bullet at the assigned transform position
					bulletInstance.transform.rotation = BulletPosition.rotation; //rotate the bullet to the same rotation as the selected transform
					Rigidbody bulletInstanceRigidBody = bulletInstance.GetComponent<Rigidbody>(); //grab the RigidBody component off the bullet
					Vector3 forceDirection = bulletInstance.transform.TransformDirection(Vector3.forward); //the direction we need to apply force
					
					// Only bullets carrying DamageOnImpact get force and count toward the volley.
					if(bulletInstance.GetComponent<DamageOnImpact>() != null)
					{
						bulletInstance.GetComponent<DamageOnImpact>().ownerTag = this.gameObject.tag; //tell the bullet who spawned it

						if(bulletInstance.GetComponent<AudioSource>() != null)
						{
							bulletInstance.GetComponent<AudioSource>().Play();
						}
						
						if(muzzleFlash != null) //if we need a muzzle flash
						{
							if(muzzleFlashPosition != null) //if we have a specific position for the muzzle flash
							{
								Instantiate(muzzleFlash, muzzleFlashPosition.position, muzzleFlashPosition.rotation);
							}
							else
							{
								Instantiate(muzzleFlash, bulletInstance.transform.position, bulletInstance.transform.rotation); //display muzzle flash at bullet for standard behavior
							}
						}

						// Applied once with ForceMode.Force, so bulletSpeed acts as a force
						// magnitude, not a velocity.
						bulletInstanceRigidBody.AddForce(forceDirection * bulletSpeed); //add force to the ammunition, firing it on its way
						timesFiredInTrigger++; //remember that we fired one
						isFiring = true;
					}
				}
			}
		}



		
	}
}
