namespace Premises2009
{
	/// <summary>Data of a ClassPropertyForm change event</summary>
	public class ClassPropertyFormChangeData
	{
		/// <summary>What kind of change it was</summary>
		public ClassPropertyFormChangeEventType ChangeType;
	}
}
