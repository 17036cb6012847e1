/*
 * One named value of an enum with its integer, answered as the Name and Value template fields; any
 * other name gives "(unknown field)".
 */
using System;

namespace CWProfiler
{
	public class ProfilingEnumData : ProfilingBaseData
	{
		public string Name = "";

		public int Value = 0;

		protected override string DoGetParam(string ParamName)
		{
			if (ParamName == "Name")
			{
				return Name;
			}
			if (ParamName == "Value")
			{
				return Value.ToString();
			}

			return "(unknown field)";
		}
	}
}
