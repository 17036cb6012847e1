/*
 * The base of every data item a side-bar tree shows and the program saves: ID (0 until the item
 * is saved), Name, ParentID, ImageID and Archived, and the Action event that DoAction raises with
 * the item as sender. GetParam answers the base fields and the shared SystemVariables itself and
 * asks DoGetParam for every other name. ParseText fills the {Param} and {Format:Param} fields of
 * a template through GetParam and CWString.FormatText; GetParamList names the parameters worth
 * logging, Name and those BuildParamList adds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using CWSystem2;

namespace GarleLia
{
	public class CWTabDropTreeData
	{
		public int ID = 0;
		public string Name = "";
		public int ParentID = 0;
		public int ImageID = 0;
		public bool Archived = false;

		/// <summary>
		/// Shared by every item, so any template can name the company, currency and the like.
		/// </summary>
		public static CWSystemVariableCollection SystemVariables = new CWSystemVariableCollection();

		public event CWTabDropTreeDataActionHandler Action;

		/// <summary>
		/// Built on the first GetParamList call.
		/// </summary>
		private List<string> paramList = null;

		public CWTabDropTreeData()
		{
		}

		protected void DoAction(CWTabDropTreeDataActionType ActionType, object Data)
		{
			if (Action != null)
				Action(this, new CWTabDropTreeDataActionEventArgs(this, ActionType, Data));
		}

		/// <summary>
		/// Tells this item of an action on Item (maybe itself), as a collection's PassAction does.
		/// </summary>
		public void PassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType ActionType, object Data)
		{
			DoPassAction(Item, ActionType, Data);
		}

		protected virtual void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType ActionType, object Data)
		{
		}

		/// <summary>
		/// Saves without raising an action.
		/// </summary>
		public virtual void Save()
		{
			Save(null);
		}

		/// <summary>
		/// ActionData names what changed; a data class raises its action with it unless it is null.
		/// </summary>
		public virtual void Save(string ActionData)
		{
		}

		public virtual void SetParent(int ParentID)
		{
			this.ParentID = ParentID;
		}

		public virtual void SetParent(CWTabDropTreeData Parent)
		{
			ParentID = (Parent == null) ? 0 : Parent.ID;
		}

		public virtual string ToSortString()
		{
			return Name;
		}

		public virtual Color ToColor()
		{
			return Color.White;
		}

		public string GetParam(string ParamName)
		{
			if (ParamName == "Name") return Name;
			if (ParamName == "ID") return ID.ToString();
			if (ParamName == "ParentID") return ParentID.ToString();
			if (ParamName == "ImageID") return ImageID.ToString();
			if (ParamName == "Archived") return CWString2.BoolToYesNo(Archived);

			CWSystemVariable variable = SystemVariables.Find(ParamName);
			if (variable != null) return variable.Value;

			return DoGetParam(ParamName);
		}

		protected virtual string DoGetParam(string ParamName)
		{
			return "(unknown field)";
		}

		public string[] GetParamList()
		{
			if (paramList == null)
			{
				paramList = new List<string>();
				AddParam("Name");
				BuildParamList();
			}
			return paramList.ToArray();
		}

		protected virtual void BuildParamList()
		{
		}

		protected void AddParam(string ParamName)
		{
			paramList.Add(ParamName);
		}

		public virtual string ParseText(string Text)
		{
			return ParseText(Text, null);
		}

		/// <summary>
		/// Each {key} of vars is replaced first; then every {Name} or {Format:Name} field becomes
		/// GetParam(Name) passed through CWString.FormatText (format T, plain text, when none is
		/// given). A { without a closing } is left as it is.
		/// </summary>
		public string ParseText(string Text, Dictionary<string, string> vars)
		{
			if (Text == null) return "";

			if (vars != null)
			{
				foreach (string key in vars.Keys)
					Text = Text.Replace("{" + key + "}", vars[key]);
			}

			StringBuilder result = new StringBuilder();
			int pos = 0;
			while (true)
			{
				int open = Text.IndexOf('{', pos);
				if (open == -1) break;
				int close = Text.IndexOf('}', open + 1);
				if (close == -1) break;

				result.Append(Text, pos, open - pos);
				string field = Text.Substring(open + 1, close - open - 1);
				string format = "T";
				int colon = field.LastIndexOf(':');
				if (colon > 0)
				{
					format = field.Substring(0, colon);
					field = field.Substring(colon + 1);
				}
				result.Append(CWString.FormatText(GetParam(field), format));
				pos = close + 1;
			}
			result.Append(Text.Substring(pos));
			return result.ToString();
		}
	}
}
