/*
 * Wraps one ParameterInfo for template queries. GetSignature builds a declaration-style string,
 * and DoGetParam maps property names to strings. A "Member.x" name is forwarded to the
 * ProfilingMemberData that LoadChildren creates, so before LoadChildren such a query returns
 * "(null)".
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;

namespace CWProfiler
{
	public class ProfilingParameterData : ProfilingBaseData
	{
		public ParameterInfo thisParameter;

        public ProfilingMemberData Member;

		public ProfilingParameterData(ParameterInfo parameter, ProfilingBaseData owner)
		{
			thisParameter = parameter;
			this.owner = owner;
		}
		/// <summary>
		/// The prefixes are appended independently, so a parameter flagged both in and out starts
		/// with "in out ". For example, an optional parameter named count with default 5 gives
		/// "&lt;type&gt; count = 5", where the type text comes from
		/// CWStaticProfiler.GetFriendlyType.
		/// </summary>
		public string GetSignature()
		{
			StringBuilder Signature = new StringBuilder(1024);
			if (thisParameter.IsIn == true)
			{
				Signature.Append("in ");
			}
			if (thisParameter.IsOut == true)
			{
				Signature.Append("out ");
			}

			Signature.Append(CWStaticProfiler.GetFriendlyType(thisParameter.ParameterType));
			Signature.Append(" ");
			Signature.Append(thisParameter.Name);
			if (thisParameter.IsOptional == true)
			{
				Signature.Append(" = ");
				// A null default is written as the word null, which avoids calling ToString on
				// null.
				Signature.Append(thisParameter.DefaultValue == null ? "null" : thisParameter.DefaultValue.ToString());
			}

			return Signature.ToString();
		}
		protected override string DoGetParam(string ParamName)
		{
			if (thisParameter == null)
			{
				return "(null parameter)";
			}

			#region Simple Return Values
			if (ParamName == "Attributes")
			{
				return thisParameter.Attributes.ToString();
			}
			if (ParamName == "DefaultValue")
			{
				if (thisParameter.DefaultValue == null)
				{
					return "null";
				}
				return thisParameter.DefaultValue.ToString();
			}
			if (ParamName == "IsIn")
			{
				return CWString2.BoolToYesNo(thisParameter.IsIn);
			}
			if (ParamName == "IsLcid")
			{
				return CWString2.BoolToYesNo(thisParameter.IsLcid);
			}
			if (ParamName == "IsOptional")
			{
				return CWString2.BoolToYesNo(thisParameter.IsOptional);
			}
			if (ParamName == "IsOut")
			{
				return CWString2.BoolToYesNo(thisParameter.IsOut);
			}
			if (ParamName == "IsRetval")
			{
				return CWString2.BoolToYesNo(thisParameter.IsRetval);
			}
			if (ParamName == "MetadataToken")
			{
				return thisParameter.MetadataToken.ToString();
			}
			if (ParamName == "Name")
			{
				return thisParameter.Name;
			}
			if (ParamName == "ParameterType")
			{
				return thisParameter.ParameterType.ToString();
			}
			if (ParamName == "Position")
			{
				return thisParameter.Position.ToString();
			}
			if (ParamName == "RawDefaultValue")
			{
				if (thisParameter.RawDefaultValue == null)
				{
					return "null";
				}
				return thisParameter.RawDefaultValue.ToString();
			}
			if (ParamName == "Signature")
			{
				return GetSignature();
			}
			#endregion
			#region Parents
			// As with the "@" test in other nodes, Pos > 0 means a name that begins with "." is
			// not split.
			int Pos = ParamName.IndexOf(".");
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0,Pos);
				string Resource = ParamName.Substring(Pos + 1);
 
                ProfilingBaseData ChildData = null;

                if (CollectionName == "Member")
                {
                    ChildData = Member;
                }
 
				if (ChildData == null)
				{
					return "(null)";
				}
 
				return ChildData.GetParam(Resource);
			}
			#endregion

			return "(unknown field)";
		}

		public override void LoadChildren()
		{
            // The member that declares this parameter is wrapped with this parameter as its owner.
            // Its own children are not loaded here.
            Member = new ProfilingMemberData(thisParameter.Member, this);
		}
	}
}
