namespace Premises2009
{
	/// <summary>Arguments of event</summary>
	public delegate void LocationEventActionHandler( object sender, LocationEventActionArgs e );
}
