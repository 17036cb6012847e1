/*
 * One named value that every template may use, such as the company name.
 */
namespace GarleLia
{
	public class CWSystemVariable
	{
		public string Name;
		public string Value;

		public CWSystemVariable(string Name, string Value)
		{
			this.Name = Name;
			this.Value = Value;
		}
	}
}
