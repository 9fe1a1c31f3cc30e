/// <summary>
/// One state of an AI state machine. Update adds up elapsed time, and Start calls Init, which sets
/// elapsed time to 0 and TransitionValue to -1. Subclasses set TransitionValue to ask for a move,
/// and the name appears in the debug text.
/// </summary>
internal class AIFsmState
{
	private float elapsedTime;

	private string name = string.Empty;

	private int transitionValue = -1;

	protected float ElapsedTime
	{
		get
		{
			return elapsedTime;
		}
	}

	public int TransitionValue
	{
		get
		{
			return transitionValue;
		}
		protected set
		{
			transitionValue = value;
		}
	}

	internal AIFsmState(string name)
	{
		this.name = name;
	}

	internal virtual void Init()
	{
		elapsedTime = 0f;
		transitionValue = -1;
	}

	internal virtual void Start()
	{
		Init();
	}

	internal virtual void Update(float deltaTime)
	{
		elapsedTime += deltaTime;
	}

	internal virtual void End()
	{
	}

	internal virtual string DebugLogText()
	{
		string text = "State = " + name + "\n";
		text = text + "ElapsedTime = " + elapsedTime + "\n";
		return text;
	}
}
