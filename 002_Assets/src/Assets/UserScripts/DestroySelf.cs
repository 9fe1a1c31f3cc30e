/*
 * Destroys its GameObject once wait seconds have passed, counting only frames in which no
 * MissionController instance exists or it is not paused.
 */
using UnityEngine;
using System.Collections;

class DestroySelf : MonoBehaviour
{
		[SerializeField]
		internal float wait = 0;

		// Use this for initialization
		void Start()
		{
				StartCoroutine(WaitAndDestroySelf());
		}

		// Update is called once per frame
		void Update()
		{
		}


		IEnumerator WaitAndDestroySelf()
		{
				yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
				Destroy(this.gameObject);
				yield return true;
		}

		IEnumerator WaitForSecondsAndBoundByPause(float seconds)
		{
				float timeElapsed = 0;
				while (timeElapsed < seconds)
				{
						// Paused frames add nothing, so pauses extend the wait; a wait of 0 or
						// less ends without yielding.
						if (MissionController.Instance == null || MissionController.Instance.isPause == false)
						{
								timeElapsed += Time.deltaTime;
						}
						yield return null;
				}
				yield return true;
		}
}
