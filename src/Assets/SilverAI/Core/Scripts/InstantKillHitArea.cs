/*
 * Empty marker component. DamageOnImpact treats colliders carrying it as instant kills.
 */
using UnityEngine;

namespace SilverAI.Core
{
    [AddComponentMenu("SILVER AI System/Weapon Behaviors/Instant Kill Hit-Area")]
    public class InstantKillHitArea : SilverBase
    {
    }
}
