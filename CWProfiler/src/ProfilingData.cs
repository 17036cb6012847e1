/*
 * Holds the data objects behind a template-driven profiling report, their typed list collections,
 * and a small template engine in the shared base class. ParseText scans text for {type:name}
 * tokens and replaces each with a formatted GetParam value. GetParam handles "!" resource lookups,
 * "?" conditional blocks kept on a per-object stack, and a few generic names, then passes anything
 * else to the subclass's DoGetParam. Objects link upward through owner, and GetProfileData needs
 * the chain's root to be a ProfilingAssemblyData whose profile is set.
 */
using System;
using System.Data;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Reflection;

using CWSystem2;


namespace CWProfiler {
	/// <summary>
	/// Untyped base for the typed lists below; each item's sort key is its "Name" parameter as that
	/// item's GetParam returns it.
	/// </summary>
	public class ProfilingBaseDataCollection : CollectionBase {

		public ProfilingBaseData this[int index] {
			get {return (ProfilingBaseData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingBaseData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingBaseData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingBaseData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingBaseData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingBaseData value) {
			List.Remove(value);
		}

		/// <summary>
		/// Bubble sort that repeats passes until one makes no swap, comparing names without regard
		/// to case; equal names are never swapped, so their order is kept. For example, names "b"
		/// then "A" compare greater than zero and are swapped; lists with zero or one item skip the
		/// loop body.
		/// </summary>
		public void Sort() {
			bool Again = true;

			while(Again) {
				Again = false;
				for(int i=0; i<Count-1;i++) {
					string name1 = this[i].GetParam("Name");
					string name2 = this[i+1].GetParam("Name");

					if (String.Compare(name1, name2, true) > 0) {
						Again = true;
						ProfilingBaseData temp = this[i];
						this[i] = this[i+1];
						this[i+1] = temp;
					}
				}
			}
		}

	}

	public class ProfilingMethodDataCollection : ProfilingBaseDataCollection {

		/// <summary>
		/// Hides the base indexer with a typed one; the base Sort still works because it reads
		/// through the base indexer.
		/// </summary>
		public new ProfilingMethodData this[int index] {
			get {return (ProfilingMethodData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingMethodData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingMethodData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingMethodData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingMethodData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingMethodData value) {
			List.Remove(value);
		}

		/// <summary>
		/// Linear search returning the first item whose thisMethod is == to value, or null when
		/// none matches.
		/// </summary>
		public ProfilingMethodData Find(MethodInfo value) {
			for(int i=0; i<Count; i++) {
				if (this[i].thisMethod == value) {
					return (this[i]);
				}
			}
			return null;
		}
	}

	public class ProfilingAssemblyNameDataCollection : ProfilingBaseDataCollection {

		public new ProfilingAssemblyNameData this[int index] {
			get {return (ProfilingAssemblyNameData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingAssemblyNameData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingAssemblyNameData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingAssemblyNameData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingAssemblyNameData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingAssemblyNameData value) {
			List.Remove(value);
		}
	}

	public class ProfilingEnumDataCollection : ProfilingBaseDataCollection {

		public new ProfilingEnumData this[int index] {
			get {return (ProfilingEnumData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingEnumData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingEnumData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingEnumData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingEnumData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingEnumData value) {
			List.Remove(value);
		}
	}

	public class ProfilingModuleDataCollection : ProfilingBaseDataCollection {

		public new ProfilingModuleData this[int index] {
			get {return (ProfilingModuleData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingModuleData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingModuleData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingModuleData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingModuleData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingModuleData value) {
			List.Remove(value);
		}
	}

	public class ProfilingParameterDataCollection : ProfilingBaseDataCollection {

		public new ProfilingParameterData this[int index] {
			get {return (ProfilingParameterData)(List[index]); }
			set { List[index] = value; }
		}

		public void Add(ProfilingParameterData value) {
			List.Add(value);
		}

		public bool Contains(ProfilingParameterData value) {
			return (List.Contains(value));
		}

		public int IndexOf(ProfilingParameterData value) {
			return (List.IndexOf(value));
		}

		public void Insert(int index, ProfilingParameterData value) {
			List.Insert(index, value);
		}

		public void Remove(ProfilingParameterData value) {
			List.Remove(value);
		}
	}

	/// <summary>
	/// Base for every report object: subclasses supply values through DoGetParam and GetErrors, and
	/// the template logic here is shared by all of them.
	/// </summary>
	public abstract class ProfilingBaseData {

		/// <summary>
		/// Parent in the report hierarchy; null marks the root used by GetTopLevelOwner and
		/// GetFullyQualifiedName.
		/// </summary>
		public ProfilingBaseData owner = null;

		//
		//support for [param] replacement in templates
		//
		public string GetParam(string ParamName) {
			return (GetParam(ParamName, null));
		}
		/// <summary>
		/// Resolves one parameter name, checked in order: null or empty, "!" resource, "?"
		/// conditional, the generic names, then DoGetParam.
		/// </summary>
		public string GetParam(string ParamName, Dictionary<string, string> Vars) {
			if (ParamName == null ) return "";
			if (ParamName == "") return "";

			//get resources
			if (ParamName.StartsWith("!")) {
				try {
					// Exceptions from the lookup are turned into placeholder text instead of being
					// thrown to the caller.
					return (Resource1.ResourceManager.GetString(ParamName.Substring(1)));
				} catch (Exception) {
					return ("(invalid file name)");
				}
			}

			//handle if/else
			if (ParamName.StartsWith("?")) {
				string sParamName = ParamName.ToLower();

				// Pops the innermost block at index 0; output comes back on once no blocks remain,
				// otherwise it takes the enclosing block's state.
				if (sParamName == "?end") {
					if (IfStackList.Count == 0) throw new Exception("?end without ?if");
					IfStackList.RemoveAt(0);

					if (IfStackList.Count == 0) {
						WriteOutput = true;
					}else {
						WriteOutput = IfStackList[0];
					}

					return ("");
				}
				if (sParamName == "?else") {
					if (IfStackList.Count == 0) throw new Exception("?else without ?if");
					// Flips the innermost state, but only to true if the enclosing block (index 1)
					// is writing. With outer false and inner false, the stack is [false,false],
					// and else gives !false && false = false, so a suppressed outer block stays
					// silent.
					IfStackList[0] = !(IfStackList[0]) && (IfStackList.Count < 2 || IfStackList[1]);
					WriteOutput = IfStackList[0];

					return ("");
				}

				//otherwise must be if
				StringBuilder ParamList = new StringBuilder(ParamName);
				ParamList.Remove(0, 1);
				ParamList.Replace("[", "{");
				ParamList.Replace("]", "}");

				string test = ParseText(ParamList.ToString(), Vars);

				// The condition is evaluated only while output is on; inside a suppressed block
				// the new level is pushed as false.
				if(WriteOutput)WriteOutput = CWString.ParseConditional(test, null, null, null);
				IfStackList.Insert(0, WriteOutput);

				return ("");
			}

			//intercept some more generic names
			if (ParamName == "FullyQualifiedName") return (GetFullyQualifiedName());
			if (ParamName == "Errors") return (GetErrors());

			//for all others, call the backend class
			return (DoGetParam(ParamName));
		}

		/// <summary>
		/// Index 0 is the innermost open block. The list lives on the object, so an unclosed ?if
		/// carries over into later ParseText calls on the same object.
		/// </summary>
		List<bool> IfStackList = new List<bool>();//can't use stack as can't insert into stack
		bool WriteOutput = true;

		protected virtual string GetErrors() {
			return ("");
		}

		protected virtual string DoGetParam(string ParamName) {
			return ("(base class call)");
		}

		public virtual void LoadChildren() {
		}


		//support routine for resources
		public string ParseResource(string Resourcename, Dictionary<string, string> vars) {
			string text = "";
			try {
				text = Resource1.ResourceManager.GetString(Resourcename);
			} catch (Exception e) {
				return ("(unable to open '" + Resourcename + "' - " + e.Message.ToString() + ")");
			}

			return (ParseText(text, vars));
		}

		/// <summary>
		/// Copies text up to each "{", then resolves the token up to the next "}", repeating until
		/// no "{" remains.
		/// </summary>
		public string ParseText(string Text, Dictionary<string, string> vars) {
			// With no open blocks, output is reset so a new parse starts out writing.
			if (IfStackList.Count == 0) WriteOutput = true;
			if (Text == null) return ("");

			//harcoded values
			Text = Text.Replace("{APPPATH}", CWCore.GetCWD());

			//replace string thats passed to us that are defined in the vars array
			if (vars != null) {
				foreach (string key in vars.Keys) {
					Text = Text.Replace("{" + key + "}", vars[key]);
				}
			}

			//parse the result
			string ReturnStr = "";

			while(true) {
				
				//find next {, return if none
				int Pos1 = Text.IndexOf("{");
				if (Pos1 == -1) return (ReturnStr + Text);

				//print characters before {
				if (Pos1>=0) {
					if (WriteOutput) ReturnStr = ReturnStr + Text.Substring(0, Pos1);
					Text = Text.Substring(Pos1+1);
				}

				//find type:format pair
				int Pos2 = Text.IndexOf("}");
				// A "{" without a closing "}" is written back unchanged together with the rest of
				// the text.
				if (Pos2 == -1) return (ReturnStr + "{" + Text);
				string TempStr = Text.Substring(0, Pos2);
				if (Pos2<Text.Length-1) {
					Text = Text.Substring(Pos2+1);
				}else {
					Text = "";
				}

				//test to see if this is an if/else/end
				if (TempStr.StartsWith("?")) {
					ReturnStr = ReturnStr + GetParam(TempStr, vars);
					continue;
				}

				//get type / format pair
				int TypePos = TempStr.LastIndexOf(":");
				string Type = "T";
				if (TypePos>0) {
					Type = TempStr.Substring(0, TypePos);
					TempStr = TempStr.Substring(TypePos+1);
				}

				//call to get name
				if (WriteOutput) {
					ReturnStr = ReturnStr + CWString.FormatText(GetParam(TempStr, vars), Type);
				}
			}
		}

		/// <summary>
		/// Joins the owner chain's names with dots from the root down. For a chain named A, B, C
		/// this gives "A.C" if B is module data, since a module adds nothing and passes its owner's
		/// name through, and "A.B.C" otherwise.
		/// </summary>
		public string GetFullyQualifiedName() {
			if (owner == null) return (GetParam("Name"));
			if (this is ProfilingModuleData) return (owner.GetFullyQualifiedName());
			return (owner.GetFullyQualifiedName() + "." + GetParam("Name"));
		}

		public ProfilingBaseData GetTopLevelOwner() {
			ProfilingBaseData tempClass = this;
			while (tempClass.owner!=null) {
				tempClass = tempClass.owner;
			}

			return (tempClass);
		}

		/// <summary>
		/// Throws if the root is not ProfilingAssemblyData or its profile has not been set.
		/// </summary>
		public CWStaticProfileData GetProfileData() {
			ProfilingAssemblyData aAssemblyProfilingData = GetTopLevelOwner() as ProfilingAssemblyData;
			if (aAssemblyProfilingData == null) throw new Exception("Unable to get top level owner of class");
			if (aAssemblyProfilingData.profile == null) throw new Exception("Profile of ProfilingAssemblyData class not set");


			return (aAssemblyProfilingData.profile);
		}

	}

	public class ProfilingAssemblyNameData : ProfilingBaseData {
		public AssemblyName assemblyName;

		public ProfilingAssemblyNameData(AssemblyName assemblyName) {
			this.assemblyName = assemblyName;
		}

		/// <summary>
		/// Maps template names to AssemblyName members; any other name yields "(unknown field)".
		/// </summary>
		protected override string DoGetParam(string ParamName) {
			if (ParamName == "PublicKey") return (KeyToString(assemblyName.GetPublicKey()));
			if (ParamName == "PublicKeyToken") return (KeyToString(assemblyName.GetPublicKeyToken()));
			if (ParamName == "CodeBase") return (assemblyName.CodeBase);
			if (ParamName == "CultureInfo") {
				if(assemblyName.CultureInfo.IsNeutralCulture) return ("Neutral");
				return(assemblyName.CultureInfo.DisplayName);
			}
			if (ParamName == "EscapedCodeBase") return (assemblyName.EscapedCodeBase);
			if (ParamName == "FullName") return (assemblyName.FullName);
			if (ParamName == "KeyPair") {
				if (assemblyName.KeyPair == null) return ("(none)");
				if (assemblyName.KeyPair.PublicKey == null) return ("(none)");
				return (KeyToString(assemblyName.KeyPair.PublicKey));
			}
			if (ParamName == "ProcessorArchitecture") return (assemblyName.ProcessorArchitecture.ToString());
			if (ParamName == "Version") return (assemblyName.Version.ToString());
			if (ParamName == "VersionCompatability") return (assemblyName.VersionCompatibility.ToString());
			if (ParamName == "Name") return (assemblyName.Name);

			return ("(unknown field)");
		}

		/// <summary>
		/// BitConverter gives hyphen-separated hex pairs, e.g. bytes 0x0A, 0xFF become "0A-FF"; a
		/// null key gives "(none)".
		/// </summary>
		private static string KeyToString(byte[] key) {
			if (key == null) return ("(none)");
			return (BitConverter.ToString(key));
		}

		public override void LoadChildren() {
		}
	}

	/// <summary>
	/// A text value paired with a count that starts at 1.
	/// </summary>
	public class ProfilingStringCountData : ProfilingBaseData {

		public string Text = "";
		public int Count = 1;

		public ProfilingStringCountData(string Text) {
			this.Text = Text;
		}

		protected override string DoGetParam(string ParamName) {
			if (ParamName == "Value") {
				// The count is shown only above one, e.g. Text "Foo" with Count 3 gives "Foo (3
				// calls)".
				if (Count>1) return (Text + " (" + Count.ToString() + " calls)");
				return (Text);
			}

			return ("(unknown field)");
		}
	}

}
