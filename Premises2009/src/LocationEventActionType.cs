using System;

namespace Premises2009
{
	/// <summary>Type of location list view items action</summary>
	public enum LocationEventActionType
	{
		/// <summary>none</summary>		
		None,

		/// <summary>expand</summary>		
		Expand,

		/// <summary>progress</summary>		
		Progress,			
				
		/// <summary>context menu on free time</summary>		
		FreeTimeContext,

		/// <summary>context menu on a booking</summary>		
		BookingContext,

		/// <summary>context menu on a closure</summary>		
		ClosureContext,

		/// <summary>time span menu</summary>		
		TimeSpanMenu,

		/// <summary>view menu</summary>		
		ViewMenu,

		/// <summary>activities menu</summary>
		ActivitiesMenu,
	}
}
