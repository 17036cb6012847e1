/*
 * Records one changed field, with its value before and after; CWTable.CallTrackChanges fills
 * these.
 */
namespace CWSystem2 
{
	public class CWTableChange
	{
		public string FieldName = "";
		public object OriginalValue;
		public object NewValue;

		public CWTableChange()
		{
		}
	}
}
