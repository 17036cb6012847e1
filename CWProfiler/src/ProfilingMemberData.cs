/*
 * Wraps any reflected member that the profiler doesn't model in detail and answers template fields
 * from its MemberInfo; its signature is just the member's name.
 */
using System.Reflection;

using CWSystem2;


namespace CWProfiler {
	public class ProfilingMemberData : ProfilingBaseData { 
		public MemberInfo theMember;

		public ProfilingMemberData(MemberInfo member, ProfilingBaseData owner) {
			theMember = member;
			this.owner = owner;
		}

		public string GetSignature() {
			return (theMember.Name);
		}

		protected override string DoGetParam(string ParamName) {
			if (ParamName == "DeclaringType") return (theMember.DeclaringType.ToString());
			if (ParamName == "MemberType") return (theMember.MemberType.ToString());
			if (ParamName == "MetadataToken") return (theMember.MetadataToken.ToString());
			if (ParamName == "Name") return (theMember.Name);
			if (ParamName == "ReflectedType") return (theMember.ReflectedType.ToString());
			if (ParamName == "Signature") return (GetSignature());

			return ("(unknown field)");
		}


		/// <summary>
		/// Members carry no child data, so loading has nothing to do.
		/// </summary>
		public override void LoadChildren() {
		}
	}
}
