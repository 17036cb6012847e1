/*
 * Defines the handler and argument record that LocationControl raises through OnAction.
 */
using GarleLia;

namespace Premises2009
{
	public delegate void LocationEventActionHandler(object sender, LocationEventActionArgs e);

	public class LocationEventActionArgs
	{
		public LocationEventActionType action;
		public LocationData Location;
		public int X;
		public int Y;
		public object objRef;
	}

}
