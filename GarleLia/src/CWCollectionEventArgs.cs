/*
 * Tells a CWTabTreeCollection listener what changed and which tree was involved (null for a
 * removal by index).
 */
namespace GarleLia
{
	public class CWCollectionEventArgs
	{
		public CWCollectionEventType EventType;
		public CWTabTree Item;

		public CWCollectionEventArgs(CWCollectionEventType EventType, CWTabTree Item)
		{
			this.EventType = EventType;
			this.Item = Item;
		}
	}
}
