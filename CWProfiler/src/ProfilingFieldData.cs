/*
 * Wraps one reflected field for the profiler: it answers template parameters about the field and
 * builds a C#-like declaration line. The owner passed in links it into the profiling tree above
 * it.
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;

namespace CWProfiler
{
	public class ProfilingFieldData : ProfilingBaseData
	{
		public FieldInfo thisField;

		public ProfilingFieldData(FieldInfo field, ProfilingBaseData owner)
		{
			thisField = field;
			this.owner = owner;
		}
		public string GetSignature()
		{
			StringBuilder Signature = new StringBuilder(1024);

			if (thisField.IsPublic == true)
			{
				Signature.Append("public ");
			}
			else
			{
				Signature.Append("private ");
			}
			// Const fields also report IsStatic, so the else-if keeps a constant from reading
			// "const static".
			if (thisField.IsLiteral == true)
			{
				Signature.Append("const ");
			}
			else if (thisField.IsStatic == true)
			{
				Signature.Append("static ");
			}
			// Example: a public static readonly string field named Name gives "public static
			// readonly string Name", with the type text from GetFriendlyType. Anything not public
			// is written "private".
			if (thisField.IsInitOnly == true)
			{
				Signature.Append("readonly ");
			}

			Signature.Append(CWStaticProfiler.GetFriendlyType(thisField.FieldType));
			Signature.Append(" ");
			Signature.Append(thisField.Name);

			return Signature.ToString();
		}
		protected override string DoGetParam(string ParamName)
		{
			// A null field answers every parameter with this text.
			if (thisField == null)
			{
				return "(null field)";
			}

			if (ParamName == "FieldType")
			{
				return thisField.FieldType.ToString();
			}
			if (ParamName == "IsPublic")
			{
				return CWString2.BoolToYesNo(thisField.IsPublic);
			}
			if (ParamName == "IsStatic")
			{
				return CWString2.BoolToYesNo(thisField.IsStatic);
			}
			if (ParamName == "Name")
			{
				return thisField.Name;
			}
			if (ParamName == "Signature")
			{
				return GetSignature();
			}

			return "(unknown field)";
		}
	}
}
