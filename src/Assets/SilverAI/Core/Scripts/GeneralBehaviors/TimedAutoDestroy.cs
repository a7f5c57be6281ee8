using UnityEngine;

namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/General Behaviors/Timed Auto Destroy")]
	public class TimedAutoDestroy : SilverBase
	{
	
		//PERFORM THIS FUNCTION ON FIRST FRAME
		void Start () 
		{
			// Scheduled once in Start; changing destroyTime afterwards does not reschedule
			// destruction.
			Destroy(gameObject, destroyTime);
		}
		
		
		[Range(0, 60)]
		public float destroyTime = 5f;

		//PERFORM THIS FUNCTION EVERY FRAME
		void Update () 
		{
		
		}
	}
}
