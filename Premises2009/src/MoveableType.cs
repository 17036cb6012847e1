namespace Premises2009
{
	/// <summary>Moveable type enum</summary>
	public enum MoveableType
	{
		/// <summary>This item is fixed and can not ever be moved to another location</summary>
		fixed_anywhere,

		/// <summary>Other names the code uses for fixed_anywhere</summary>
		None = fixed_anywhere, never_listed = fixed_anywhere, not_moveable = fixed_anywhere,
		
		/// <summary>This item is fixed and can not ever be moved to another location</summary>
		fixed_listed,
		
		/// <summary>This item is moveable and may be moved to anywhere</summary>
		moveable_anywhere,
		
		/// <summary>This item is moveable but may only me moved to a definite list of locations</summary>
		moveable_listed
	}
}
