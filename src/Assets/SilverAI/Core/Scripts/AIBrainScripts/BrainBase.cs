using UnityEngine;

namespace SilverAI.Core
{	
	/// <summary>
	/// Common base for brain scripts, which all inherit the brainOverride flag.
	/// </summary>
	public class BrainBase : SilverBase
	{
		[HideInInspector] //hide in the inspector so it doesn't show up in non-derived brain scripts
		[Header ("REQUIRED BASE ENGINE TO RUN OTHER BRAINS")]		
		public bool brainOverride = false;
	}
}
