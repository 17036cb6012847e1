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
	/// save after a list choice, 500 ms after leaving, or when the control is disposed.
	/// </summary>
	public enum CWComboBoxSaveHistory {Manual, onSelect, onLeave, onDestroy}
	public enum CWReportPeriodEnum {All, ThisMonth, ThisQtr, ThisFY, LastMonth, LastQtr, LastFY, Custom}
	public enum CWMonitorDataType {manualData, SQLData, IISLogData, systemData, fileData}
	public enum CWMonitorGaugeType {positiveBarChart, negativeBarChart, posnegBarChart, numeric, numericleadingzero, needlegauge, textstring, currency, linegraph}
	public enum CWTabDropTreeAllowDropType {Manual, AllowAll, AllowMoveBetweenParents, AllowMoveToParents,
		All = AllowAll, Items = AllowMoveBetweenParents, None = Manual}
	public enum CWTemplateItemType {None, Text, Image, Line, Rectangle, Fill}
	public enum CWPositionType {Absolute, Percentage, Relative}
	public enum CWPositionRelation {left, right, top, bottom, width, height}
	/// <summary>
	/// Data classes name their actions in their own words; each such name is an alias of one of
	/// the five kinds, so a listener waiting for one name hears every sender of the same kind.
	/// </summary>
	public enum CWTabDropTreeDataActionType {Custom, Created, Deleted, Modified, ReloadRequest,
		Create = Created, Add = Created, Added = Created, New = Created, ItemAdded = Created, Item_Added = Created,
		List_ItemAdded = Created, DatabaseRowInserted = Created, dataAdd = Created,
		Modify = Modified, Save = Modified, SaveExisting = Modified, Edit = Modified, Edited = Modified,
		Update = Modified, Updated = Modified, ItemUpdated = Modified, Item_Changed = Modified, List_ItemSaved = Modified,
		DatabaseRowUpdated = Modified, Change = Modified, Changing = Modified, GlobalVariablesChanged = Modified,
		MemberModified = Modified, AfterSaved = Modified, Moved = Modified, Rename = Modified, StatusChanged = Modified,
		Delete = Deleted, delete = Deleted, DeleteMe = Deleted, Item_Deleted = Deleted, List_ItemDeleted = Deleted,
		DatabaseRowDeleted = Deleted,
		GetFromDatabase = ReloadRequest, Refresh = ReloadRequest, RefreshAll = ReloadRequest, Reload = ReloadRequest,
		ReloadJustThisItem = ReloadRequest, List_Rebuild = ReloadRequest, List_Changed = ReloadRequest,
		Clear = ReloadRequest, Detail = ReloadRequest,
		ItemSelected = Custom, TabDelegate = Custom, ActionRequested = Custom, Unknown = Custom}
	public enum CWMonitorStatus {unknown, normal, warning, error}
	public enum CWCollectionEventType {unknown, insert, add, remove, removeat}
	public enum CWButtonState {normal, over, down}
	public enum CWFlashMode {off, timed, continuous}
	public enum CWComboBoxAlignment {Left, Right}
}
