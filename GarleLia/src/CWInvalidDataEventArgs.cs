/*
 * Lets an InvalidData handler see the text typed and reject it by clearing bAllow.
 */
namespace GarleLia
{
	public class CWInvalidDataEventArgs
	{
		public bool bAllow = true;
		public string newText = "";
	}
}
