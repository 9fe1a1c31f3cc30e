/// <summary>
/// Runs a finite state machine over an array of AIFsmState indexed by int. Initialize builds the
/// array through the overridable CreateStateArray, which by default holds one "None" state, and
/// Inits each state. Start then enters the state index given to the constructor. Each Update
/// advances the current state and hands its TransitionValue to TransitionCheck, which subclasses
/// override to call TransitionState; that call ends the old state and starts the new one, and does
/// nothing when the index is unchanged. Reset sets currentState to -1 and re-Inits all states
/// without calling End, so Start must run again before any state updates.
/// </summary>
internal class AIModelFsm : AIModel
{
	internal enum State
	{
		None,
		Max
	}

	protected AIFsmState[] stateArray;

	private int initState = -1;

	private int currentState = -1;

	protected int CurrentState
	{
		get
		{
			return currentState;
		}
	}

	internal AIModelFsm(int initState)
	{
		this.initState = initState;
	}

	protected virtual void CreateStateArray()
	{
		stateArray = new AIFsmState[1];
		stateArray[0] = new AIFsmState("None");
	}

	internal override void Initialize()
	{
		CreateStateArray();
		if (stateArray != null)
		{
			for (int i = 0; i < stateArray.Length; i++)
			{
				if (stateArray[i] != null)
				{
					stateArray[i].Init();
				}
			}
		}
		base.Initialize();
	}

	internal override void Start()
	{
		TransitionState(initState);
	}

	internal override void Reset()
	{
		currentState = -1;
		if (stateArray != null)
		{
			for (int i = 0; i < stateArray.Length; i++)
			{
				if (stateArray[i] != null)
				{
					stateArray[i].Init();
				}
			}
		}
	}

	internal override void Update(float deltaTime)
	{
		UpdateState(deltaTime);
		base.Update(deltaTime);
	}

	private void UpdateState(float deltaTime)
	{
		if (stateArray != null && currentState >= 0 && currentState < stateArray.Length)
		{
			stateArray[currentState].Update(deltaTime);
			int nextState = stateArray[currentState].TransitionValue;
			TransitionCheck(currentState, nextState);
		}
	}

	protected virtual void TransitionCheck(int currentState, int transitionValue)
	{
	}

	protected void TransitionState(int nextState)
	{
		if (stateArray != null && currentState != nextState)
		{
			if (currentState >= 0 && currentState < stateArray.Length)
			{
				stateArray[currentState].End();
			}
			if (nextState < stateArray.Length)
			{
				currentState = nextState;
				stateArray[currentState].Start();
			}
		}
	}

	internal override string DebugLogText()
	{
		string result = string.Empty;
		if (stateArray != null && currentState >= 0 && currentState < stateArray.Length)
		{
			result = stateArray[currentState].DebugLogText();
		}
		return result;
	}
}
