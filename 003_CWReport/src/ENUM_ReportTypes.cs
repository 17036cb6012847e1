namespace CWReport
{
	#region Delegates

	public delegate void ReportActionEvent(object sender, ReportActionEventArgs e);

	#endregion

	#region RequiredVariableType

	public enum RequiredVariableType { set, let, combo, blank }

	#endregion
}
