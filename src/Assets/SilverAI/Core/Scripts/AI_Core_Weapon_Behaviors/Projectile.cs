using UnityEngine;
namespace SilverAI.Core
{
	//  Alter parameters here to change individual projectile attribs
	[AddComponentMenu("SILVER AI System/Weapon Behaviors/Projectile")]
	public class Projectile : SilverBase
	{
		/// <summary>
		/// Only the speed is held here. The inspector keeps it between 100 and 3000.
		/// </summary>
		[Range(100, 3000)]
		public float bulletSpeed = 800.0f;
	}
}
