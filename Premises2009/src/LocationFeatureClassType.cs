namespace Premises2009
{
	/// <summary>Location feature class type enum</summary>
	public enum LocationFeatureClassType
	{
		/// <summary>any number of features of this class can be selected</summary>
		Normal,

		/// <summary>only one feature of this class can be selected at a time</summary>
		MutuallyExclusive
	}
}
