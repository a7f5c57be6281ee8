/*
 * Acts as a set of attack flags. The execute calls set isRangedAttack or isMeleeAttack only when
 * the matching enabled toggle is on, while the stop calls clear them unconditionally.
 * MeleeAttackBasic polls isMeleeAttack and meleeTarget every frame, and DeathEffectsBasic clears
 * both flags on death.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/AI Attack BASE")]
    public class AttackBase : SilverBase
    {
        [HideInInspector]
        public bool isGrenadeAttack;
        [HideInInspector]
        public bool isRangedAttack;
        [HideInInspector]
        public bool isMeleeAttack;
        [HideInInspector]
        public GameObject meleeTarget; //assigns which target to attack
        [Header("-- MAIN ATTACK MODULE --")]
        public string info = "Requires sub modules [Ranged] or [Melee] to operate.";
        
        [Header("ENABLE MELEE / RANGED ATTACKS?")]
        public bool rangedAttackEnabled = true;
        public bool meleeAttackEnabled = true;
        
        void Start()
        {
            
        }
        
        void Update()
        {
        }
        
        public void executeRangedAttack()
        {
            if(rangedAttackEnabled)
              isRangedAttack = true;
        }
        
        public void stopRangedAttack()
        {
            isRangedAttack = false;
        }
        
        /// <summary>
        /// When melee is disabled the target is not stored either, so meleeTarget keeps its
        /// previous value.
        /// </summary>
        public void executeMeleeAttack(GameObject target)
        {
            if(meleeAttackEnabled)
            {
                meleeTarget = target;
                isMeleeAttack = true;
            }
        }
        
        public void stopMeleeAttack()
        {
            isMeleeAttack = false;
        }
    }
}
