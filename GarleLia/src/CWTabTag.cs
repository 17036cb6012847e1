/*
 * Kept in a tree node's Tag: whether the node is a group, the ID of its row or item, and the data
 * item itself when the tree was filled from collections (null when it was filled from SQL).
 */
namespace GarleLia
{
	public class CWTabTag
	{
		public bool ClassNode;
		public int NodeID;
		public CWTabDropTreeData Data;

		public CWTabTag(bool ClassNode, int NodeID) : this(ClassNode, NodeID, null)
		{
		}

		public CWTabTag(bool ClassNode, int NodeID, CWTabDropTreeData Data)
		{
			this.ClassNode = ClassNode;
			this.NodeID = NodeID;
			this.Data = Data;
		}
	}
}
