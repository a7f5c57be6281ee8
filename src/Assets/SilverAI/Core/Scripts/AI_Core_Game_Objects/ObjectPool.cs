using UnityEngine;
namespace SilverAI.Core
{
	[AddComponentMenu("SILVER AI System/Object Pool/ObjectPool")]
	public class ObjectPool : SilverBase
	{
		public GameObject[] objectsToPool;
		[Range(0, 30000)]
		[Header("(Must attach to Blank Object named Object Pool)")]
		public int poolAmountEachObj = 500;
		public bool pauseUntilObjectsGenerated = true;
		public bool autoInstantiateIfFull = true;

		GameObject[] objectsGenerated;
		int totalObjectsInPool;
		int totalObjectsGenerated;
		int[] firstIndexEachGameObj;
		int[] lastIndexEachGameObj;
		bool[] objCheckedOut;
		string[] nameOfEachObject;
		Transform myTransform;
		float pauseTime;
		GameObject currentGeneratedObject;
		int currentGeneratedObjectIndex;
		/// <summary>
		/// Prefab i owns slots i * poolAmountEachObj through that plus poolAmountEachObj - 1. For
		/// example, 3 prefabs at 500 give 1500 slots, with prefab 1 in 500..999.
		/// </summary>
		void Start()
		{
			if (pauseUntilObjectsGenerated == true)
			{
				// timeScale is saved, set to 0 while objects are created, then restored.
				pauseTime = Time.timeScale;
				Time.timeScale = 0;
			}

			myTransform = transform;
			totalObjectsInPool = objectsToPool.Length;
			totalObjectsGenerated = totalObjectsInPool * poolAmountEachObj;
			objectsGenerated = new GameObject[poolAmountEachObj * totalObjectsInPool];
			firstIndexEachGameObj = new int[totalObjectsInPool];
			lastIndexEachGameObj = new int[totalObjectsInPool];
			objCheckedOut = new bool[poolAmountEachObj * totalObjectsInPool];
			nameOfEachObject = new string[totalObjectsInPool];

			//  THIS SECTION DECIDES HOW TO ORDER OBJECTS IN GENERATED ARRAY
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  First and last index of each object
				firstIndexEachGameObj[i] = i * poolAmountEachObj;
				lastIndexEachGameObj[i] = firstIndexEachGameObj[i] + poolAmountEachObj - 1;
				// Lookups go by name, so when two prefabs share a name, the later one is always
				// matched.
				nameOfEachObject[i] = objectsToPool[i].name;
			}
			//  THIS SECTION GENERATES OBJECTS
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				for (int j = 0; j < poolAmountEachObj; j++)
				{
					currentGeneratedObject = Instantiate(objectsToPool[i], Vector3.zero, Quaternion.identity) as GameObject;
					currentGeneratedObject.transform.parent = myTransform;
					currentGeneratedObject.SetActive(false);
					objectsGenerated[currentGeneratedObjectIndex] = currentGeneratedObject;
					currentGeneratedObjectIndex++;
				}
			}
			if (pauseUntilObjectsGenerated == true)
			{
				Time.timeScale = pauseTime;
			}
		}
		//  To retrieve object, method must be called in form of : retrieveObject(circleWeapon);
		public GameObject retrieveObject(GameObject o)
		{
			GameObject g = null;
			int k = 0;
			string name;
			bool nameFound = false;
			name = o.name;
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  Cloned name check
				if (name == nameOfEachObject[i] || name == nameOfEachObject[i] + "(Clone)")
				{
					k = i;
					nameFound = true;
				}
			}
			//  Bad name check
			if (nameFound == false)
			{
				return null;
			}
			//  If name exists, proceed
			for (int i = firstIndexEachGameObj[k]; i <= lastIndexEachGameObj[k]; i++)
			{
				if (objCheckedOut[i] == false)
				{
					g = objectsGenerated[i];
					g.transform.parent = null;
					g.SetActive(true);
					objCheckedOut[i] = true;
					return g;
				}
			}

			//  If no objects are available to check out, the Auto Instantiate determines whether to create new, or return "null"
			if (autoInstantiateIfFull == true)
			{
				// The extra instance is not tracked. returnObject destroys it because it matches
				// no slot.
				return Instantiate(o, Vector3.zero, Quaternion.identity) as GameObject;
			}
			//  Otherwise, Return null.
			else
			{
				return null;
			}
		}
		//  To return object, method must be called in form of : returnObject(circleWeapon);
		public void returnObject(GameObject o)
		{
			int k = 0;
			string name;
			bool nameFound = false;
			name = o.name;
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  Cloned name check
				if (name == nameOfEachObject[i] || name == nameOfEachObject[i] + "(Clone)")
				{
					k = i;
					nameFound = true;
				}
			}
			//  Bad name check
			if (nameFound == false)
			{
				// Names that match no pooled prefab are destroyed, not pooled.
				Destroy(o);
				return;
			}
			//  If name exists, proceed
			for (int i = firstIndexEachGameObj[k]; i <= lastIndexEachGameObj[k]; i++)
			{
				// The compare is by reference, so only the pool's own instances go back in.
				if (o == objectsGenerated[i])
				{
					o.SetActive(false);
					o.transform.parent = myTransform;
					objCheckedOut[i] = false;
					return;
				}
			}
			//  Not one of the pooled objects (made when the pool was full): destroy it
			Destroy(o);
		}
	}
}
