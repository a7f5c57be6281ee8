/*
 * Holds a single inspector-tuned priority value from 0 to 1, default 0.5. Its empty Start and
 * Update add no behavior.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/AI Core Modules/Assign Weight")]
    public class AssignWeight : SilverBase
    {
        [Header("- REQUIRES ADVANCED TARGETING EXTENSION! -")]
        [Header("Priority level this player will be targeted by other AI")]
        [Range(0.0f, 1.0f)]
        public float priorityWeight = 0.5f;
        
        void Start()
        {
        }
        
        void Update()
        {
        }
    }
}
