/*
 * Declares enumerations shared across the control set; CWComboBox uses the CWComboBox ones for
 * matching mode, popup kind, history saving and alignment.
 */
namespace GarleLia
{
	public enum CWComboBoxAutoFillType {Off, Basic, Extended}
	public enum CWComboBoxSource {None, DropDownList, History}
	public enum CWComboBoxDropDownType {DropDown, History, Predictive}
	/// <summary>
	/// Manual makes CWComboBox save nothing itself, leaving SaveHistory to the caller; the others
	/// save after a list choice, 500 ms after leaving, or at finalization.
	/// </summary>
	public enum CWComboBoxSaveHistory {Manual, onSelect, onLeave, onDestroy}
	public enum CWReportPeriodEnum {All, ThisMonth, ThisQtr, ThisFY, LastMonth, LastQtr, LastFY, Custom}
	public enum CWMonitorDataType {manualData, SQLData, IISLogData, systemData, fileData}
	public enum CWMonitorGaugeType {positiveBarChart, negativeBarChart, posnegBarChart, numeric, numericleadingzero, needlegauge, textstring, currency, linegraph}
	public enum CWTabDropTreeAllowDropType {Manual, AllowAll, AllowMoveBetweenParents, AllowMoveToParents}
	public enum CWTemplateItemType {None, Text, Image, Line, Rectangle, Fill}
	public enum CWPositionType {Absolute, Percentage, Relative}
	public enum CWPositionRelation {left, right, top, bottom, width, height}
	public enum CWTabDropTreeDataActionType {Custom, Created, Deleted, Modified, ReloadRequest}
	public enum CWMonitorStatus {unknown, normal, warning, error}
	public enum CWCollectionEventType {unknown, insert, add, remove, removeat}
	public enum CWButtonState {normal, over, down}
	public enum CWFlashMode {off, timed, continuous}
	public enum CWComboBoxAlignment {Left, Right}
}
