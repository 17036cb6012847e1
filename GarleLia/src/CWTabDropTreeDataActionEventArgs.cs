/*
 * Carries the item acted on, the kind of action and an optional payload for a tree-data action
 * handler. It is a plain class, not an EventArgs.
 */
namespace GarleLia
{
	public class CWTabDropTreeDataActionEventArgs
	{
		public object Item;
		public CWTabDropTreeDataActionType EventType;
		public object Data;

		public CWTabDropTreeDataActionEventArgs()
		{
		}

		public CWTabDropTreeDataActionEventArgs(object Item)
		{
			this.Item = Item;
		}

		public CWTabDropTreeDataActionEventArgs(object Item, CWTabDropTreeDataActionType EventType, object Data)
		{
			this.Item = Item;
			this.EventType = EventType;
			this.Data = Data;
		}
	}
}
