/// <summary>
/// Lets callers start, stop or skip a tween setting and look it up by key.
/// </summary>
interface IiTweenSetting
{
	void StartITween();
	void Stop();
	void Skip();
	string Key{get;}
}
