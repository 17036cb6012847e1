namespace Premises2009
{
	/// <summary>
	/// Holds a single line on account 
	/// </summary>
	public class LineDetails
	{
		public int xpos;
		public bool IsMajor = false;
		public string Group = "";
		public string Line0 = "";
		public string Line1 = "";
		public bool Centralise = true;
	}
}
