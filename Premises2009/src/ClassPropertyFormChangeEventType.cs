using System;

namespace Premises2009
{
	/// <summary>Type of change event</summary>
	public enum ClassPropertyFormChangeEventType
	{
		/// <summary>The return key was pressed while an item was being edited</summary>
		ReturnPressed,
	
		/// <summary>The form content selection changed</summary>
		SelectionChanged,
	
		/// <summary>The value is changed in other ways</summary>
		Changed
	}
}
