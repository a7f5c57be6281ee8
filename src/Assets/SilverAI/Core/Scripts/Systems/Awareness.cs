/*
 * Picks one hostile object each frame and sets the flags that decide between melee and ranged
 * attack. Each Update runs constantCheck, which drops a dead nearestTarget and clears the attack
 * flags when currentTarget is gone. It then runs findTarget, which gathers every object carrying
 * one of targetTags and chooses a candidate within sightRange by the rule named in sBT. A linecast
 * then checks for a clear line to that candidate, and the distance from the scan origin sets
 * canMeleeAttack or canRangedAttack. A separate repeating call refreshes allyArr every two seconds
 * with the objects sharing this object's tag.
 */
using UnityEngine;
using System;
using System.Linq;

using UnityEngine.AI;

namespace SilverAI.Core {
	[AddComponentMenu("SILVER AI System/AI Core Modules/AI Awareness")]
	public class Awareness: SilverBase {

		/// <summary>
		/// Every selection method ignores candidates farther than this from the scan origin.
		/// </summary>
		[Range(0, 500)]
		public float sightRange = 40.0f;
		/// <summary>
		/// findTarget tests meleeRange first, so a ranged attack applies only to distances above
		/// meleeRange and up to this value.
		/// </summary>
		[Range(0, 200)]
		[Header("Range for ranged attacks")]
		public float shootRange = 30.0f;
		[Header("Range for melee attacks")]
		[Range(0, 3)]
		public float meleeRange = 3.0f;
		[Range(15, 180)]
		[Header("Sight angle for attack activation")]
		public float angleOfSight = 35.0f;
		public Transform scannerPosition;
		private NavMeshAgent agent;

		/// <summary>
		/// This is the resolved scan origin, set once in Start. Every distance and linecast in this
		/// class is measured from it.
		/// </summary>
		private Transform scannerLoc;

		[Header("Set unlimited hostile tags:")]
		public string[] targetTags;

		[HideInInspector]
		public GameObject[] enemyArr;

		[HideInInspector]
		public GameObject[] allyArr;

		/// <summary>
		/// Holds the candidate chosen by the sBT rule even when line of sight fails. It is the
		/// nearest enemy only under the nearest-distance rule or a fallback.
		/// </summary>
		[Header("Debug use only. Do not fill in.")]
		public GameObject nearestTarget;

		/// <summary>
		/// Set only after the line-of-sight check passes, even if the target is beyond shootRange.
		/// Cleared when that check fails or no candidate exists.
		/// </summary>
		public GameObject currentTarget;

		/// <summary>
		/// True only when the current target is visible and within meleeRange or shootRange.
		/// </summary>
		[HideInInspector]
		public bool targetFound;

		[HideInInspector]
		public bool canRangedAttack;

		[HideInInspector]
		public bool canMeleeAttack;

		public float distanceToTarget;

		[HideInInspector]
		public string sBT = "";

		[HideInInspector]
		public bool aSdqw;

		[HideInInspector]
		public string actQQ = "";

		private void Start ()
		{
			if (scannerPosition == null) {
				scannerLoc = this.transform;
			} else {
				scannerLoc = scannerPosition;
			}

			if (this.GetComponent<NavMeshAgent>() != null)
				agent = this.GetComponent<NavMeshAgent> ();



			// The first refresh comes two seconds after Start, so allyArr stays null until then.
			InvokeRepeating ("refreshAllyList", 2.0f, 2.0f);
		}

		private void Update ()
		{
			// constantCheck runs before findTarget, so a dead nearestTarget is cleared before the
			// next selection writes the fields again.
			constantCheck ();
			findTarget ();

		}

		//RUN THIS FUNCTION EVERY FRAME
		private void constantCheck ()
		{
			//we are constantly checking for nearest enemy
			if (nearestTarget != null) {
				//remove nearest enemy if dead
				if (nearestTarget.GetComponent<Health> () != null && nearestTarget.GetComponent<Health> ().alive == false) {
					targetFound = false;
					nearestTarget = null;

					CancelInvoke ("checkIfTargetAlive");
				}
			}



			//remove current target if enemy is null (destroyed)
			if (currentTarget == null) {
				canRangedAttack = false;
				canMeleeAttack = false;
			}
		}

		//REFRESH ALLY LIST
		private void refreshAllyList ()
		{
			// The result includes this object itself whenever it is active, since it carries the
			// same tag.
			allyArr = GameObject.FindGameObjectsWithTag (this.gameObject.tag);	//find all other allies (units sharing our tag) in the scene
		}



		/// <summary>
		/// Rebuilds enemyArr from scratch on each call and returns true only when at least one
		/// object carries a hostile tag. With tags A and B, the first pass stores A's objects and
		/// the second appends B's, so the result lists A's objects followed by B's.
		/// </summary>
		private bool findEnemies ()
		{
			GameObject[] arr = null;
			enemyArr = null;

			// With a single tag the result is used directly, with no concatenation.
			if (targetTags.Length == 1) {
				enemyArr = GameObject.FindGameObjectsWithTag (targetTags [0]);
			} else if (targetTags.Length > 1) {
				foreach (string tag in targetTags) {
					arr = GameObject.FindGameObjectsWithTag (tag);
					if (enemyArr == null)
						enemyArr = GameObject.FindGameObjectsWithTag (targetTags [0]);
					else
						enemyArr = enemyArr.Concat (arr).ToArray ();
				}
			} else if (targetTags.Length <= 0) {
				return false;
			}

			if (enemyArr != null && enemyArr.Length > 0)
				return true;
			else
				return false;
		}

		//find nearest target
		private GameObject findNearestTarget ()
		{
			// A linear scan keeps the closest non-null enemy within sightRange and returns null
			// when none qualifies. Example: with sightRange 40 and enemies at 12 and 35, the one
			// at 12 wins; an enemy at 45 fails the range test.
			GameObject unit = null;
			//start above the sight range so any target in range is nearer
			float nearestDist = sightRange + 99;

			float thisDist;
			bool found = false;

			foreach (GameObject target in enemyArr) {
				if (target != null) {
					thisDist = Vector3.Distance (scannerLoc.position, target.transform.position);
					if (thisDist <= sightRange && thisDist < nearestDist) {
						nearestDist = thisDist;
						unit = target;
						found = true;
					}
				}
			}

			if (found)
				return unit;
			else
				return null;
		}



		/// <summary>
		/// Only enemies within sightRange that carry AssignWeight count, and the running maximum
		/// starts at 0, so a weight must exceed 0 to win. On ties the first in enemyArr is kept. If
		/// nothing qualifies, the nearest-target rule is used, so the result is null only when no
		/// enemy is in range.
		/// </summary>
		private GameObject findHighestWeightTarget ()
		{
			GameObject unit = null;
			float highestWei = 0f;
			float thisWei = 0;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<AssignWeight> () != null) {
						thisWei = target.GetComponent<AssignWeight> ().priorityWeight;

						if (thisWei > highestWei) {
							highestWei = thisWei;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}

		/// <summary>
		/// The running minimum starts at 1, so only weights below 1 can win. Weights 0.8 and 0.3
		/// pick 0.3, while weights 1 and 2 fall back to the nearest enemy.
		/// </summary>
		private GameObject findLowestWeightTarget ()
		{
			GameObject unit = null;
			float lowestWei = 1f;
			float thisWei = 0;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<AssignWeight> () != null) {
						thisWei = target.GetComponent<AssignWeight> ().priorityWeight;

						if (thisWei < lowestWei) {
							lowestWei = thisWei;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}



		/// <summary>
		/// The maximum starts at 0, so an in-range target reporting health of 0 or less is never
		/// chosen here.
		/// </summary>
		private GameObject findHighestHealthTarget ()
		{
			GameObject unit = null;
			float highestHealth = 0f;
			float thisHealth = 0;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<Health> () != null) {
						thisHealth = target.GetComponent<Health> ().health;

						if (thisHealth > highestHealth) {
							highestHealth = thisHealth;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}


		/// <summary>
		/// Starting at Mathf.Infinity means the first in-range Health holder always becomes a
		/// candidate, whatever its value.
		/// </summary>
		private GameObject findLowestHealthTarget ()
		{
			GameObject unit = null;
			float lowestHealth = Mathf.Infinity;
			float thisHealth = 0;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<Health> () != null) {
						thisHealth = target.GetComponent<Health> ().health;

						if (thisHealth < lowestHealth) {
							lowestHealth = thisHealth;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}


		/// <summary>
		/// If every in-range enemy has armor 0, none beats the starting value and selection falls
		/// back to the nearest enemy.
		/// </summary>
		private GameObject findHighestArmorTarget ()
		{
			GameObject unit = null;
			float highestArmor = 0f;
			float thisArmor = 0;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<Health> () != null) {
						thisArmor = target.GetComponent<Health> ().armor;

						if (thisArmor > highestArmor) {
							highestArmor = thisArmor;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}

		/// <summary>
		/// As with lowest health, the Mathf.Infinity start lets any armor value qualify.
		/// </summary>
		private GameObject findLowestArmorTarget ()
		{
			float thisArmor;

			GameObject unit = null;
			float lowestArmor = Mathf.Infinity;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<Health> () != null) {
						thisArmor = target.GetComponent<Health> ().armor;

						if (thisArmor < lowestArmor) {
							lowestArmor = thisArmor;
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}






		//by character class.
		private GameObject findCharacterClassTarget ()
		{
			// Keeps the last in-range enemy whose Identity.charClass equals actQQ, not the nearest
			// one, because later matches overwrite earlier ones. With no match it falls back to
			// the nearest enemy.
			string thisClass = "";

			GameObject unit = null;

			bool found = false;


			foreach (GameObject target in enemyArr) {
				if (target != null) {
					if (Vector3.Distance (scannerLoc.position, target.transform.position) <= sightRange && target.GetComponent<Identity> () != null) {
						thisClass = target.GetComponent<Identity> ().charClass;

						if (thisClass == actQQ) {
							unit = target;
							found = true;
						}
					}
				}
			}

			if (found)
				return unit;
			else
				return findNearestTarget ();
		}


		//check if target is in sight
		private bool isTargetInSight ()
		{
			Vector3 targetDir = nearestTarget.transform.position - scannerLoc.position;
			Vector3 forward = scannerLoc.forward;

			float angle = Vector3.Angle (targetDir, forward);

			return angle <= angleOfSight;
		}


		//raycasting, preventing targeting obstacles
		private bool isTargetWithinLOS (Transform target)
		{
			RaycastHit hit;
			// A linecast reports the first collider between the two points. The target counts as
			// visible when that collider's object has the target's tag, so another object sharing
			// that tag in between also passes.
			if (target != null && Physics.Linecast (scannerLoc.position, target.position, out hit)) {
				//raycasting target is of hostile tag
				if (hit.collider.transform.gameObject.tag == target.gameObject.tag) {
					return true;
				}
			}
			return false;
		}

		//if there LOS is clear for a NavMeshAgent
		private bool isTargetWithinLOSNavMeshAgent (Transform target)
		{
			NavMeshHit hit;
			if (this.GetComponent<NavMeshAgent> () != null) {
				if (agent.Raycast (target.position, out hit)){ //RaycastsTarget is obstructed
					return false;
				}
				else //RaycastsTarget is clear 
					return true;
			}
			return false;
		}


		//FIND NEAREST TARGET. CHECK IF BLOCKED BY OBSTACLES. SET VARIABLES.
		private void findTarget ()
		{
			// Every branch writes all four outputs. targetFound is true only when the chosen
			// target is both visible and within an attack range.
			if (findEnemies ()) {



				// Any value not listed here falls to the nearest-distance rule.
				switch(sBT){
				case "NearestDistance":
					nearestTarget = findNearestTarget ();
					break;
				case "HighestPriorityWeight":
					nearestTarget = findHighestWeightTarget ();
					break;
				case "LowestPriorityWeight":
					nearestTarget = findLowestWeightTarget ();
					break;
				case "HighestHealth":
					nearestTarget = findHighestHealthTarget ();
					break;
				case "LowestHealth":
					nearestTarget = findLowestHealthTarget ();
					break;
				case "HighestArmor":
					nearestTarget = findHighestArmorTarget ();
					break;
				case "LowestArmor":
					nearestTarget = findLowestArmorTarget ();
					break;
				case "CharacterClass":
					nearestTarget = findCharacterClassTarget ();
					break;
				default:
					nearestTarget = findNearestTarget ();
					break;
				}



				if (nearestTarget != null) {
					//check if there is a clear LOS to target
					if (isTargetWithinLOS (nearestTarget.transform)) {
						// Example with meleeRange 3 and shootRange 30: a distance of 2 sets melee,
						// 20 sets ranged, and 35 clears both flags while currentTarget stays set.
						distanceToTarget = Vector3.Distance (scannerLoc.position, nearestTarget.transform.position);
						currentTarget = nearestTarget;

						//target is in our melee range
						if (distanceToTarget <= meleeRange) {
							
							targetFound = true;
							canMeleeAttack = true;
							canRangedAttack = false;


							//target is within our shooting range
						} else if (distanceToTarget <= shootRange) {
							//set flags
							targetFound = true;
							canMeleeAttack = false;
							canRangedAttack = true;
						} else {
							targetFound = false;
							canMeleeAttack = false;
							canRangedAttack = false;
						}
					} else {
						targetFound = false;
						currentTarget = null;
						canMeleeAttack = false;
						canRangedAttack = false;
					}
				} else {
					currentTarget = null;
					targetFound = false;
					canMeleeAttack = false;
					canRangedAttack = false;
				}
			} else {
				// When no hostile objects exist, nearestTarget is also cleared; the other branches
				// leave it holding the chosen candidate.
				nearestTarget = null;
				targetFound = false;
				currentTarget = null;
				canMeleeAttack = false;
				canRangedAttack = false;
			}
		}
	}
}
