/*
 * Repeats a single horizontal swipe hint. The tapObject's sprites fade in, the object slides in
 * local space between two marker transforms, fades out, then starts again. Update drives the State
 * timer and SetState resets it. End calls StartMove, which reads the markers again and begins the
 * next FadeIn.
 */
using UnityEngine;

internal sealed class SwipeDirectionMove : MonoBehaviour
{
	private enum State
	{
		None = 0,
		FadeIn,
		Move,
		FadeOut,
		End
	}

	[SerializeField]
	private GameObject tapObject;

	[SerializeField]
	private float moveTime = 0.5f;

	[SerializeField]
	private float alphaTime = 0.3f;

	[SerializeField]
	private Transform horizontalMoveStartPos;

	[SerializeField]
	private Transform horizontalMoveEndPos;

	private State state;
	private float stateElapsedTime;

	private Vector3 moveStartPos = Vector3.zero;
	private Vector3 moveEndPos = Vector3.zero;

	private void Awake()
	{
		SetAlpha(0.0f);
	}

	private void Start()
	{
		StartMove();
	}

	private void Update()
	{
		stateElapsedTime += Time.deltaTime;

		switch (this.state)
		{
			case State.FadeIn:

				{
					// Alpha goes from 0 to 1 over alphaTime; FadeOut uses 1 minus the same ratio.
					float time = Mathf.Clamp(stateElapsedTime / alphaTime, 0.0f, 1.0f);
					this.SetAlpha(time);

					if (stateElapsedTime >= alphaTime)
					{
						this.SetState(State.Move);
					}
				}
				break;

			case State.Move:

				{
					float time = Mathf.Clamp(stateElapsedTime / moveTime, 0.0f, 1.0f);

					Vector3 moveDist = moveEndPos - moveStartPos;
					
					tapObject.transform.localPosition = moveStartPos + (moveDist * time);

					if (stateElapsedTime >= moveTime)
					{
						SetState(State.FadeOut);
					}
				}
				break;

			case State.FadeOut:

				{
					float time = 1.0f - Mathf.Clamp(stateElapsedTime / alphaTime, 0.0f, 1.0f);
					this.SetAlpha(time);

					if (stateElapsedTime >= alphaTime)
					{
						this.SetState(State.End);
					}
				}
				break;
		}
	}

	private void StartMove()
	{
		// The markers are read on every loop, so moving them in the scene changes the next pass.
		moveStartPos = horizontalMoveStartPos.localPosition;
		moveEndPos = horizontalMoveEndPos.localPosition;

		tapObject.transform.localPosition = moveStartPos;

		SetAlpha(0.0f);
		SetState(State.FadeIn);
	}

	private void SetState(State setState)
	{
		this.state = setState;
		this.stateElapsedTime = 0.0f;

		// End goes straight into a new FadeIn, so the hint keeps repeating while Update runs.
		if (this.state == State.End)
			StartMove();
	}

	private void SetAlpha(float value)
	{
		UISprite[] sprs = tapObject.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite spr in sprs)
		{
			spr.alpha = value;
		}
	}
}
