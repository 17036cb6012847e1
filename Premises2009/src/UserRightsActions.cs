/*
 * Packs four permission flags into a bit code: View 1, Edit 2, Create 4, Delete 8. The int
 * constructor decodes a code, ToCode rebuilds it, and ToString lists the set flags. A
 * parameterless instance starts with View only.
 */
namespace Premises2009
{
	/// <summary>
	/// Summary description for UserRightsActions.
	/// </summary>
	public class UserRightsActions
	{
		public UserRightsActions()
		{
		}

		public UserRightsActions(int Code)
		{
			// A code of 5 sets View and Create; bits above 8 are ignored.
			this.CanView=((Code&0x1)==0x1);
			this.CanEdit=((Code&0x2)==0x2);
			this.CanCreate=((Code&0x4)==0x4);
			this.CanDelete=((Code&0x8)==0x8);
		}

		public int ToCode()
		{
			int code=0;
			if(CanView) code+=1;
			if(CanEdit) code+=2;
			if(CanCreate) code+=4;
			if(CanDelete) code+=8;
			return code;
		}

        public bool CanView = true;
		public bool CanEdit;
		public bool CanCreate;
		public bool CanDelete;

		public override string ToString()
		{
			string s="";
			if(CanView) s+=", View";
			if(CanEdit) s+=", Edit";
			if(CanCreate) s+=", Create";
			if(CanDelete) s+=", Delete";
			// The leading ", " is dropped, so View plus Edit gives "View, Edit"; with no flags set
			// the text is "(none)".
			if(s.Length>0) s=s.Substring(2);
			else s="(none)";
			return s;
		}
	}
}
