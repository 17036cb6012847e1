/*
 * Holds one CWTabDropTreeData reference in a public field, optionally set by the constructor.
 */
using GarleLia;

namespace Premises2009
{
    public class ShowInfoEventArgs
    {
        public CWTabDropTreeData data;
        public ShowInfoEventArgs() {  }

        public ShowInfoEventArgs(CWTabDropTreeData data)
        {
            this.data = data;
        }
    }
}
