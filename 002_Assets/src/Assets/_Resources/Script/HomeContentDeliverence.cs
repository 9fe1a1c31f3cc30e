/// <summary>
/// Tells the home content whether it was entered from the title screen.
/// </summary>
class HomeContentDelivery
{
	internal bool isFromTitle = false;
	public HomeContentDelivery(bool parameterIsFromTitle = false)
	{
		this.isFromTitle = parameterIsFromTitle;
	}
}
