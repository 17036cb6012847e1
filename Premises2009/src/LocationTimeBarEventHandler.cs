namespace Premises2009
{
	/// <summary>Arguments of location event</summary>
	public delegate void LocationTimeBarEventHandler( object sender, LocationTimeBarEventArgs e );
}
