/*
 * Declares the delegate for report action events and the four required-variable kinds.
 */
namespace CWReport
{
	#region Delegates

	public delegate void ReportActionEvent(object sender, GarleLia.CWCommandActionEventArgs e);

	#endregion

	#region RequiredVariableType

	public enum RequiredVariableType { set, let, combo, blank }

	#endregion
}
