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

		GameObject[] objectsGenerated1;
		int totalObjectsInPool;
		int totalObjectsInPool2;
		int[] indexObtainedEachGameObj;
		int[] indexObtainedEachGameObj2;
		bool[] objAvailable;
		string[] nameOfEachObject;
		Transform myTransform;
		float pauseTime;
		GameObject currentGeneratedObject;
		int currentGeneratedObjectIndex;
		void Start()
		{
			if (pauseUntilObjectsGenerated == true)
			{
				pauseTime = Time.timeScale;
				Time.timeScale = 0;
			}

			myTransform = transform;
			totalObjectsInPool = objectsToPool.Length;
			totalObjectsInPool2 = totalObjectsInPool * poolAmountEachObj;
			objectsGenerated1 = new GameObject[poolAmountEachObj * totalObjectsInPool];
			indexObtainedEachGameObj = new int[totalObjectsInPool];
			indexObtainedEachGameObj2 = new int[totalObjectsInPool];
			objAvailable = new bool[poolAmountEachObj * totalObjectsInPool];
			nameOfEachObject = new string[totalObjectsInPool];

			//  THIS SECTION DECIDES HOW TO ORDER OBJECTS IN GENERATED ARRAY
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  First and last index of each object
				indexObtainedEachGameObj[i] = 0 + (i * poolAmountEachObj);
				indexObtainedEachGameObj2[i] = 0 + indexObtainedEachGameObj[i] + poolAmountEachObj - 1;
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
					objectsGenerated1[currentGeneratedObjectIndex] = currentGeneratedObject;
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
			bool badName = false;
			name = o.name;
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  Cloned name check
				if (name == nameOfEachObject[i] || name == nameOfEachObject[i] + "(Clone)")
				{
					k = i;
					badName = true;
				}
			}
			//  Bad name check
			if (badName == false)
			{
				return null;
			}
			//  If name exists, proceed
			for (int i = indexObtainedEachGameObj[k]; i <= indexObtainedEachGameObj2[k]; i++)
			{
				if (objAvailable[i] == false)
				{
					g = objectsGenerated1[i];
					g.transform.parent = null;
					g.SetActive(true);
					objAvailable[i] = true;
					return g;
				}
			}

			//  If no objects are available to check out, the Auto Instantiate determines whether to create new, or return "null"
			if (autoInstantiateIfFull == true)
			{
				g = Instantiate(o, Vector3.zero, Quaternion.identity) as GameObject;
				return g;
			}
			//  Otherwise, Return null.
			else
			{
				g = null;
				return g;
			}
		}
		//  To return object, method must be called in form of : returnObject(circleWeapon);
		public void returnObject(GameObject o)
		{
			int k = 0;
			string name;
			bool badName = false;
			name = o.name;
			for (int i = 0; i < totalObjectsInPool; i++)
			{
				//  Cloned name check
				if (name == nameOfEachObject[i] || name == nameOfEachObject[i] + "(Clone)")
				{
					k = i;
					badName = true;
				}
			}
			//  Bad name check
			if (badName == false)
			{
				Destroy(o);
				return;
			}
			//  If name exists, proceed
			for (int i = indexObtainedEachGameObj[k]; i <= indexObtainedEachGameObj2[k]; i++)
			{
				if (o == objectsGenerated1[i])
				{
					o.SetActive(false);
					o.transform.parent = myTransform;
					objAvailable[i] = false;
					return;
				}
			}
			//  Not one of the pooled objects (made when the pool was full): destroy it
			Destroy(o);
		}
	}
}
