namespace Premises2009
{
	/// <summary>Mouse actions</summary>
	public enum MouseAction
	{
		/// <summary>Not in action</summary>
		None,

		/// <summary>Moving the whole booking</summary>
		Move,			

		/// <summary>Move the start of time</summary>
		MoveStart, 		

		/// <summary>Move the end</summary>
		MoveEnd,
	}
}
