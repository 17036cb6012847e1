/*
 * Describes one table column: its name, its .NET type, its slot in the record arrays and its
 * default.
 */
using System;

namespace CWSystem2
{
	public class FieldDefinition
	{
		public Type DataType;
		public string FieldName = "";
		public int Index = 0;
		public object Default = null;

		public FieldDefinition()
		{
		}
	}
}
