/*
 * Holds one reflected assembly as the root of a profiling tree and answers template fields about
 * it. LoadChildren must run first: it builds one ProfilingModuleData per module, each loading its
 * own children, adds one entry per referenced assembly, and sorts both lists. After that,
 * LinkMethods fans out to every module. The methods it reaches report each call and object
 * creation back through AddCall and AddObjectCreation, which pass it to every module in turn.
 * Without LoadChildren, Modules is empty and nothing is linked.
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;

namespace CWProfiler
{
	// The top of the profiling structure: the assembly, its modules and the assemblies it references
	public class ProfilingAssemblyData : ProfilingBaseData
	{
		public Assembly thisAssembly;

		public CWStaticProfileData profile;

		public ProfilingModuleDataCollection Modules = new ProfilingModuleDataCollection();

		public ProfilingAssemblyNameDataCollection ReferencedAssemblies = new ProfilingAssemblyNameDataCollection();

		public ProfilingAssemblyData(Assembly assembly)
		{
			thisAssembly = assembly;
		}
		protected override string DoGetParam(string ParamName)
		{
			// A null assembly answers every parameter, including collection ones, with this text.
			if (thisAssembly == null)
			{
				return "(null assembly)";
			}

			if (ParamName == "FullName")
			{
				return thisAssembly.FullName;
			}
			if (ParamName == "Name")
			{
				return thisAssembly.GetName().Name;
			}

			//Check for anything that corresponds to a child collection
			int Pos = ParamName.IndexOf("@");
			// Pos > 0 means a collection name comes before '@', so a leading '@' falls through to
			// "(unknown field)". Example: "Modules@row" renders resource "row" for each module
			// with the profile's variables and joins the results, so an empty collection yields
			// "".
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);

				ProfilingBaseDataCollection Collection = null;

				if (CollectionName == "Modules")
				{
					Collection = Modules;
				}
				if (CollectionName == "ReferencedAssemblies")
				{
					Collection = ReferencedAssemblies;
				}

				// Any other name before '@' gives "(null)" rather than "(unknown field)".
				if (Collection == null)
				{
					return "(null)";
				}

				StringBuilder ReturnVal = new StringBuilder(1024);
				for (int Loop = 0; Loop < Collection.Count; Loop++)
				{
					ReturnVal.Append(Collection[Loop].ParseResource(Resource, GetProfileData().Variables));
				}
				return ReturnVal.ToString();
			}

			return "(unknown field)";
		}

		public override void LoadChildren()
		{
			foreach (Module thisModule in thisAssembly.GetModules())
			{
				ProfilingModuleData thisModuleData = new ProfilingModuleData(thisModule, this);
				Modules.Add(thisModuleData);
				thisModuleData.LoadChildren();
			}
			Modules.Sort();

			foreach (AssemblyName thisName in thisAssembly.GetReferencedAssemblies())
			{
				ProfilingAssemblyNameData thisNameData = new ProfilingAssemblyNameData(thisName);
				thisNameData.owner = this;
				ReferencedAssemblies.Add(thisNameData);
			}
			ReferencedAssemblies.Sort();
		}

		public void AddCall(string MethodDeclaringType, MethodBase methodBase, ProfilingMethodData caller)
		{
			for (int Loop = 0; Loop < Modules.Count; Loop++)
			{
				Modules[Loop].AddCall(MethodDeclaringType, methodBase, caller);
			}
		}

		public void AddObjectCreation(string MethodDeclaringType, Type ClassType, ProfilingMethodData caller)
		{
			for (int Loop = 0; Loop < Modules.Count; Loop++)
			{
				Modules[Loop].AddObjectCreation(MethodDeclaringType, ClassType, caller);
			}
		}

		public void LinkMethods()
		{
			for (int Loop = 0; Loop < Modules.Count; Loop++)
			{
				Modules[Loop].LinkMethods();
			}
		}
	}
}
