/*
 * Declares the event delegate types for the control set. Each follows the usual
 * sender-and-arguments shape with its own argument type, so subscribers receive data specific to
 * that event through a strongly typed parameter.
 */
namespace GarleLia
{
	public delegate void CWInvalidDataEventHandler(object sender, CWInvalidDataEventArgs e);
	public delegate void CWReportDrillDownEventHandler(object sender, CWReportDrillDownEventArgs e);
	public delegate void CWTabDropTreeDataActionHandler(object sender, CWTabDropTreeDataActionEventArgs e);
	public delegate void CWCollectionEventHandler(object sender, CWCollectionEventArgs e);
	public delegate void CWBDDClickEventHandler(object sender, CWBDDClickEventArgs e);
	public delegate void CWGridPaintEventHandler(object sender, CWGridPaintEventArgs e);
	public delegate void CWImageComboBoxItemCollectionEventHandler(object sender, CWImageComboBoxItemCollectionEventArgs e);
	/// <summary>
	/// These two end in Event instead of Handler but have the same sender-and-arguments shape as
	/// the rest.
	/// </summary>
	public delegate void CWCommandActionEvent(object sender, CWCommandActionEventArgs e);
	public delegate void CWReportActionEvent(object sender, CWCommandActionEventArgs e);
	public delegate void CWTabItemAddedEventHandler(object sender, CWTabItemAddedEventArgs e);
	public delegate void CWTabClosingEventHandler(object sender, CWTabClosingEventArgs e);
	public delegate void CWTabClosedEventHandler(object sender, CWTabClosedEventArgs e);
	public delegate void CWTabSetReloadEventHandler(object sender, CWTabSetReloadEventArgs e);
	public delegate void CWTabDropTreeMovedEventHandler(object sender, CWTabDropTreeMovedEventArgs e);
	public delegate void CWTabDropTreeEventHandler(object sender, CWTabDropTreeEventArgs e);
}
