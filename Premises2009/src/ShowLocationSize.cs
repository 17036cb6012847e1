namespace Premises2009
{
	/// <summary>Size of each location in the view</summary>
	public enum ShowLocationSize
	{
        /// <summary>Lots of detail, good for seeing one day only</summary>
        Full,

        /// <summary>Some details, showing up to 7 days</summary>
        Normal,

        /// <summary>Partial details, showing up to 7 days</summary>
        Mini
	}
}
