using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/Melee Attack Basic")]
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(AttackBase))]
    public class MeleeAttackBasic : SilverBase
    {
        [Header("ANIMATIONS")]
        public bool useAnimation = true;
        
        [Tooltip("The name of the Mechanim animation Trigger to call each time this player shoots.")]
        public string animMeleeTrigger = "Melee";
        
        
        [Header("ATTACK STATS")]
        [Range(0.0f, 500.0f)]
        public float damage = 15.0f;
        
        [Range(0f, 10f)]
        public float timeBetweenAttacks = 1.2f;
        
        [Range(0f, 5f)]
        public float animationTime = 0.8f; //damage starts after X seconds after animation the above animation is played
        
        [Range(1f, 5f)]
        public float damageDistance = 3f; //must be closer than this distance (in Unit/meters) to deal damage
        Transform myTransform;
        
        [HideInInspector]
        public bool isAttacking;
        [HideInInspector]
        public bool meleeFlag;
        AttackBase modAttack;
        
        //Animation Controller
        Animator avatar;
        
        //target to be melee attacking, also found in AttackModule
        GameObject target;
        
        public GameObject onHitEffect; //Instatiate this effect when our bullet hits something
        public Transform onHitEffectPosition;
        
        public AudioClip attackSoundClip;
        
        void Start()
        {
            myTransform = transform;
            
            // RequireComponent guarantees an AttackBase, and Update dereferences modAttack without
            // a null check.
            if(GetComponent<AttackBase>() != null)
            {
                modAttack = GetComponent<AttackBase>();
            }
            
            // With no Animator, animation is switched off so attackDelay never calls SetTrigger on
            // a null avatar.
            avatar = GetComponent<Animator>();
            if(avatar == null)
            {
                useAnimation = false;
            }
        }
        
        void Update()
        {
            // Starts one repeating attack loop per melee request and cancels it as soon as
            // AttackBase drops the flag. isAttacking prevents a second loop from starting.
            if(modAttack.isMeleeAttack && !isAttacking)
            {
                target = modAttack.meleeTarget;
                if(target != null)
                {
                    execAttack();
                }
            }
            else if(!modAttack.isMeleeAttack && isAttacking)
            {
                stopMeleeAttack();
            }
        }
        
        void execAttack()
        {
            if(!isAttacking)
            {
                target = modAttack.meleeTarget;
                
                //variance added to not have all enemies attacking at exact same time
                float timeToAttack = timeBetweenAttacks + Random.Range(-0.4f, 0.4f);
                
                //prevent crash
                if(timeToAttack <= 0f)
                {
                    // InvokeRepeating needs a positive period, so the interval without variance is
                    // used instead. For example, 0.3 jittered down to -0.1 becomes 0.3.
                    timeToAttack = timeBetweenAttacks;
                }
                
                // The method is invoked by its name string, so renaming attackDelay breaks the
                // loop silently. Only CancelInvoke in stopMeleeAttack ends it.
                InvokeRepeating("attackDelay", timeToAttack, timeToAttack);
                
                //call everything below when our attack condition is met
                isAttacking = true;
            }
        }
        
        void attackDelay()
        {
            //don't strike melee without target
            if(target != null)
            {
                //if this enemy is within melee distance: first play the animation
                float distanceBetweenUs = Vector3.Distance(myTransform.position, target.transform.position);
                // Distance is checked only here, animationTime before damage lands, and not again
                // at impact. Stopping clears isAttacking, so Update restarts the loop next frame
                // while AttackBase still requests melee.
                if(distanceBetweenUs <= damageDistance)
                {
                    if(useAnimation && animMeleeTrigger != "")
                    {
                        avatar.SetTrigger(animMeleeTrigger);
                    }
                    
                    //allow some time for animation to play before we deal damage
                    Invoke("doDamageMelee", animationTime);
                }
                else
                {
                    stopMeleeAttack();
                }
                
            }
            else
            {
                stopMeleeAttack();
            }
        }
        
        /// <summary>
        /// CancelInvoke clears every pending invoke on this component, including a doDamageMelee
        /// already scheduled, so a strike still in its animation deals no damage.
        /// </summary>
        public void stopMeleeAttack()
        {
            //stop looping attack if we cant attack (happens if target killed by other AI)
            CancelInvoke();
            
            isAttacking = false;
        }
        
        void doDamageMelee()
        {
            //Instatiate onHit effects if applicable
            if(onHitEffect != null && onHitEffectPosition != null)
            {
                Instantiate(onHitEffect, onHitEffectPosition.position, onHitEffectPosition.rotation);
            }
            
            //play melee 'hurt' sound if if exist
            if(attackSoundClip != null)
            {
                // Reuses the required AudioSource and replaces its clip on every strike.
                GetComponent<AudioSource>().clip = attackSoundClip;
                GetComponent<AudioSource>().Play();
            }
                
            applyMeleeHitDamage();
        }
        
        void applyMeleeHitDamage()
        {
            //check still if target exist: AI killed by other players crash us
            if(target != null && target.GetComponent<Health>() != null)
            {
                target.GetComponent<Health>().takeDamage(damage);
            }
        }
    }
}
