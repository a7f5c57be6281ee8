using UnityEngine;
using UnityEngine.AI;

namespace SilverAI.Core
{
    [RequireComponent(typeof(Health))]
    [AddComponentMenu("SILVER AI System/General Behaviors/Death Effects Basic")]
    public class DeathEffectsBasic : SilverBase
    {
        [Header("ANIMATIONS")]
        public bool useAnimation = true;
        public string animTrigName = "Death";
        public string animReviveTrigName = "Revive";
        public string animGotHitTrigName = "GotHit";
        
        private Animator avatar;
        
        GameObject self;
        Health health;
        
        [Header("EFFECTS AND AUDIO")]
        public GameObject deathFXPrefab;
        public AudioClip deathSound; //death sound effects (pain scream)
        public bool leaveCorpse;
        
        //stop AI movement NavMesh
        NavMeshAgent agent;
        
        public bool useRagdoll;
        
        [Header("DROP WEAPON?")]
        public bool dropWeaponOnDeath;
        public GameObject weaponModel;
        
        [Range(0f, 100f)]
        [Header("Can this AI get back up after dying?")]
        public float chanceOfRevive = 50f; //chance of reviving
        
        [Range(1, 120)]
        [Header("Only used if leaveCorpse is false")]
        public float waitBeforeDestroy = 1f; //wait X seconds after death to clean-up & destroy (to allow for animations to play fully before deletion)
        
        string _tempTag = "";
        
        [Header("OTHER SETTINGS ON DEATH")]
        public bool removeColliders = true; //attaches ragdoll. disables x-hair intersect on body
        public bool disableRigidbody = true; //prevents character from being knocked with force of push, movement physics disabled
        
        void Start()
        {
            avatar = GetComponent<Animator>();
            
            if(GetComponent<NavMeshAgent>() != null)
            {
                agent = GetComponent<NavMeshAgent>();
            }
            
            if(avatar == null)
            {
                useAnimation = false;
            }
            
            self = gameObject;
            
            if(GetComponent<Health>() != null)
            {
                health = GetComponent<Health>();
            }
            
            // Saved so returnTag can restore it after a revive.
            _tempTag = gameObject.tag;
            
            //constantly check AI Health values for Death / Revival triggers during runtime
            InvokeRepeating("checkForDeath", 0.1f, 0.1f);
            InvokeRepeating("checkHit", 0.1f, 0.1f);
        }
        
        void Update()
        {
            
        }
        
        void checkHit()
        {
            if(health.checkIfReceivingDamage())
            {
                if(animGotHitTrigName != "" && avatar != null)
                {
                    avatar.SetTrigger(animGotHitTrigName);
                }
            }
        }
        
        void checkForDeath()
        {
            if(health != null)
            {
                if(health.alive == false)
                {
                    if(GetComponent<NavMeshAgent>() != null)
                    {
                        //IMPORTANT: stop any AI movement (make them freeze) on death,
                        //for both rigidbody / C.Motor controllers!
                        GetComponent<NavMeshAgent>().velocity = Vector3.zero;
                        GetComponent<NavMeshAgent>().Stop();
                    }
                    
                    // Less than 1 percent counts as no chance to revive.
                    if(chanceOfRevive < 1f)
                    {
                        die();
                    }
                    
                    if(chanceOfRevive > 0f)
                    {
                        //1%-100%
                        float reviveRoll = Random.Range(0, 100);
                        if(reviveRoll <= chanceOfRevive) //chanceOfRevive = 80%. random value of 1-80? revive.
                        {
                            // Tagged BulletIgnore with the motor off while getting up; returnTag
                            // restores both 2 seconds later.
                            gameObject.tag = "BulletIgnore";
                            if(GetComponent<MovementMotor>() != null)
                            {
                                GetComponent<MovementMotor>().enabled = false;
                            }
                            
                            //Revive
                            if(animReviveTrigName != "" && avatar != null)
                            {
                                avatar.SetTrigger(animReviveTrigName);
                            }
                            
                            health.revive();
                            
                            Invoke("returnTag", 2.0f);
                        }
                        else
                        {
                            //Die like the dick you are
                            die();
                        }
                    }
                }
            }
        }
        
        void die()
        {
            //IMPORTANT: stop checking if player can respawn / idle
            CancelInvoke();
            
            gameObject.tag = "BulletIgnore";
            GetComponent<Health>().alive = false; //shut off morbius
            
            //immediately stop sub-movement modes for augmentation
            if(GetComponent<AttackBase>() != null)
            {
                GetComponent<AttackBase>().isRangedAttack = false;
                GetComponent<AttackBase>().isMeleeAttack = false;
            }
            
            //IMPORTANT! disable or we cant drag them!
            if(GetComponent<MovementMotor>() != null)
            {
                GetComponent<MovementMotor>().enabled = false;
            }
            
            //disable awareness
            if(GetComponent<Awareness>() != null)
            {
                GetComponent<Awareness>().enabled = false;
            }
            
            if(GetComponent<NavMeshAgent>() != null)
            {
                // Uses the agent cached in Start, which is set only when an agent existed then.
                agent.ResetPath();
                agent.Stop();
                agent.velocity = Vector3.zero;
                agent.acceleration = 0;
                
                agent.enabled = false;
                //IMPORTANT: stop any AI movement (make them freeze) on death,
                //for both rigidbody / C.Motor controllers!
            }
            
            // The death trigger plays only without a ragdoll.
            if(!useRagdoll && useAnimation)
            {
                if(animTrigName != "")
                {
                    avatar.SetTrigger(animTrigName);
                }
            }
            if(useRagdoll)
            {
                //IMPORTANT: stop any animations from goofing up transform positions
                if(avatar != null)
                {
                    // With the animator off, ragdoll physics alone moves the bones.
                    avatar.enabled = false;
                }
                
                //prevents navagent from slightly saying in 1 spot
                if(GetComponent<NavMeshAgent>() != null)
                {
                    agent.enabled = false;
                }
            }
            
            //play explosion on death and hide body, destroy entity from map
            if(deathFXPrefab != null)
            {
                Instantiate(deathFXPrefab, self.transform.position, self.transform.rotation);
            }
            
            //Play audio on death
            if(deathSound != null)
            {
                AudioSource.PlayClipAtPoint(deathSound, transform.position);
            }
            
            if(removeColliders)
            {
                //IMPORTANT: once dead, remove character cap collider
                //This will prevent AI from attaching onto body when they die on ramps and stacked ontop of eachother
                if(GetComponent<CapsuleCollider>() != null)
                {
                    GetComponent<CapsuleCollider>().enabled = false;
                }
                if(GetComponent<SphereCollider>() != null)
                {
                    GetComponent<SphereCollider>().enabled = false;
                }
                
                if(GetComponent<BoxCollider>() != null)
                {
                    GetComponent<BoxCollider>().enabled = false;
                }
                
                if(GetComponent<MeshCollider>() != null)
                {
                    GetComponent<MeshCollider>().enabled = false;
                }
            }
            
            if(disableRigidbody && GetComponent<Rigidbody>() != null)
            {
                //STOP PLAYER FROM MOVING ON DEATH WHEN PUSHED BY OTHER PLAYER
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            }
            
            if(dropWeaponOnDeath)
            {
                if(weaponModel != null)
                {
                    //so the weapon doesnt fall off when we destroy the body
                    weaponModel.transform.parent = null;
                }
            }
            
            //if we dont want to leave body
            if(!leaveCorpse)
            {
                //slight delay, set to however long our death animations are
                //to prevent them from T-posing on body removal
                Invoke("destroyBody", waitBeforeDestroy);
            }
        }
        
        void destroyBody()
        {
            gameObject.tag = "BulletIgnore";
            Destroy(gameObject);
        }
        
        void returnTag()
        {
            // Undoes the revive state: restores the tag saved in Start and turns the motor back
            // on.
            gameObject.tag = _tempTag;
            if(GetComponent<MovementMotor>() != null)
            {
                GetComponent<MovementMotor>().enabled = true;
            }
        }
    }
}
