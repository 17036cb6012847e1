namespace Premises2009
{
	/// <summary>Event for the ClassPropertyForm</summary>
	public delegate void ClassPropertyFormChangeEventHandler(object sender, ClassPropertyFormChangeData e);
}
