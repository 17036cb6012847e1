using System;

namespace Premises2009
{
	/// <summary>Type of action happenening to events</summary>
	public enum BookingEventActionType
	{
		/// <summary>Expand</summary>
		Expand,
		/// <summary>Delete</summary>
		Delete,
		/// <summary>Progress</summary>
		Progress,
		/// <summary>Lock</summary>
		Lock,
	}
}
