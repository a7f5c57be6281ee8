/*
 * Applies trigger-based damage for pooled bullets. Each enable restarts the self-destruct timer
 * and retags the object as Projectile. Hits on anything not tagged Projectile or BulletIgnore deal
 * damage, spawn the hit effect and, if destroyOnImpact is set, end the bullet. When the struck
 * object carries InstantKillHitArea, its revive chance is zeroed instead and 9999 damage goes
 * through the parent Health. Ending a bullet deactivates it and hands it to the object named
 * "Object Pool", or destroys it when no pool is found.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/Weapon Behaviors/DamageImpactBasic")]
    public class DamageOnImpact : SilverBase
    {
        [Header("Destroy this bullet on collision?")]
        public bool destroyOnImpact;
        
        [Range(0, 50)]
        public float damage = 15f;
        
        [Header("Auto-Destroy this bullet after time?")]
        public bool autoDestroy = true;
        
        [Range(0f, 15f)]
        public float secondsToSelfDestruct = 5f;
        //Instatiate this effect when our bullet hits something
        public GameObject onHitEffects;
        
        [HideInInspector]
        public string ownerTag;
        
        Transform myTransform;
        GameObject objectPool;
        
        void OnEnable()
        {
            myTransform = transform;
            // Cancels a timer left from a previous use of this pooled bullet. Without this step, a
            // stale Invoke could end the recycled bullet early.
            CancelInvoke("dealloc");
            if(autoDestroy)
                Invoke("dealloc", secondsToSelfDestruct);
            this.gameObject.tag = "Projectile";
        }
        
        void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.tag != "Projectile" && other.gameObject.tag != "BulletIgnore")
            {
                //instakill actives when a weapon's hit area (ex: Anthrax hazmat) collides
                if(other.gameObject.GetComponent<InstantKillHitArea>() != null)
                {
                    if(other.gameObject.GetComponent<DeathEffectsBasic>() != null)
                    {
                        //this prevents any AI from engaging their "retaliation" effect
                        //after being instant killed by another player!
                        other.gameObject.GetComponent<DeathEffectsBasic>().chanceOfRevive = 0f;
                    }
                    
                    //instant kill them (target must have HEALTH script!)
                    if(other != null && other.gameObject != null && other.gameObject.GetComponentInParent<Health>() != null)
                    {
                        // GetComponentInParent also searches parent objects, so the kill lands
                        // even when the hit area is a child collider. The ordinary damage branch
                        // below checks only the collider's own object.
                        other.gameObject.GetComponentInParent<Health>().takeDamage(9999f);
                    }
                }
                else if(other.gameObject.GetComponent<Health>() != null)
                {
                    other.gameObject.GetComponent<Health>().takeDamage(damage);
                }
                
                if(onHitEffects != null && myTransform != null)
                {
                    Instantiate(onHitEffects, myTransform.position, myTransform.rotation);
                }
                
                if(destroyOnImpact)
                {
                    dealloc();
                }
            }
        }
        
        void OnTriggerStay(Collider other)
        {
            // This runs only for bullets that end on impact, and it ignores trigger colliders. It
            // catches contact with solid colliders that the bullet keeps overlapping.
            if(destroyOnImpact && !other.isTrigger && other.gameObject.tag != "Projectile" && other.gameObject.tag != "BulletIgnore")
            {
                if(other.gameObject.GetComponent<Health>() != null)
                {
                    other.gameObject.GetComponent<Health>().takeDamage(damage);
                }
                
                if(destroyOnImpact)
                {
                    dealloc();
                }
            }
        }
        
        void dealloc()
        {
            //dealloc from this persister
            gameObject.SetActive(false);
            
            if(objectPool == null)
            {
                // The pool found by name is cached in objectPool, so this Find runs only until a
                // pool has been located.
                objectPool = GameObject.Find("Object Pool");
                //WARNING: Destroy, then return if not set (possible nullptr const)
                if(objectPool == null || objectPool.GetComponent<ObjectPool>() == null)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            objectPool.GetComponent<ObjectPool>().returnObject(gameObject);
        }
    }
}
