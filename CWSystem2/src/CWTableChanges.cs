/*
 * Change report for OnTrackChanges: the change kind plus the differing fields, or a null list when
 * none differ.
 */
namespace CWSystem2 
{
	public class CWTableChanges
	{
		public ChangeType changeType;
		public CWTableChange[] changeList;

		public CWTableChanges()
		{
		}
	}
}
