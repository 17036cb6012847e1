/*
 * Wraps one reflected module as a node in a tree of profiling data that templates query by name.
 * LoadChildren fills the module-level field, method, interface, class and enumeration lists, sorts
 * each list, and loads every child in turn. DoGetParam answers a plain property name with a single
 * string. A name of the form "Collection@resource" renders the resource against every child of
 * that list and joins the results. A name of the form "Assembly.param" forwards the rest of the
 * name to the owning assembly. AddCall, AddObjectCreation and LinkMethods only pass work down to
 * the global methods and classes, so they reach nothing until LoadChildren has filled those lists.
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;

namespace CWProfiler
{
    public class ProfilingModuleData : ProfilingBaseData
    {			
        public Module thisModule;

		public ProfilingFieldDataCollection GlobalFields = new ProfilingFieldDataCollection();

		public ProfilingMethodDataCollection GlobalMethods = new ProfilingMethodDataCollection();

		public ProfilingTypeDataCollection Interfaces = new ProfilingTypeDataCollection();

		public ProfilingTypeDataCollection Classes = new ProfilingTypeDataCollection();

		public ProfilingTypeDataCollection Enumerations = new ProfilingTypeDataCollection();

		
		/// <summary>
		/// Only the module and its owner are stored here, and every child list stays empty until
		/// LoadChildren runs.
		/// </summary>
		public ProfilingModuleData(Module module, ProfilingAssemblyData owner)
		{
			thisModule = module;
			this.owner = owner;
		}
		public string GetSignature()
		{
			return thisModule.Name;
		}
		/// <summary>
		/// The checks run in a fixed order: direct property names first, then "@" collection
		/// queries, then the remaining property names, then "." parent lookups. A name that
		/// contains both characters is handled by whichever test reaches it first.
		/// </summary>
		protected override string DoGetParam(string ParamName)
		{
			if (thisModule == null)
			{
				return "(null module)";
			}

            //Return things real simple
            if (ParamName == "IsResource")
			{
				return CWString2.BoolToYesNo(thisModule.IsResource());
			}
			if (ParamName == "FullyQualifiedName")
            {
                return thisModule.FullyQualifiedName;
            }
			
			//Check for anything that corresponds to a child collection
			int Pos = ParamName.IndexOf("@");
            
			// The test is Pos > 0 rather than >= 0, so a name that starts with "@" is not split.
			// It falls through and ends as "(unknown field)". For example, "Classes@X" splits into
			// the collection "Classes" and the resource "X".
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);
                
				ProfilingBaseDataCollection Collection = null;

				if (CollectionName == "GlobalFields")
				{
					Collection = GlobalFields;
				}
				if (CollectionName == "GlobalMethods")
				{
					Collection = GlobalMethods;
				}
				if (CollectionName == "Interfaces")
				{
					Collection = Interfaces;
				}
				if (CollectionName == "Classes")
				{
					Collection = Classes;
				}
				if (CollectionName == "Enumerations")
				{
					Collection = Enumerations;
				}

				// An unrecognised collection name returns "(null)", which is a different marker
				// from the "(unknown field)" returned for an unknown plain name.
				if (Collection == null)
				{
					return "(null)";
				}

				// An empty list yields an empty string, so the template produces no output for it.
				if (Collection.Count == 0)
				{
					return "";
				}

				StringBuilder ReturnVal = new StringBuilder(1024);
				for (int Loop = 0 ; Loop < Collection.Count ; Loop++)
				{
                    // Every child parses the same resource with the shared variable set from
                    // GetProfileData(). The outputs are joined in list order with no separator.
                    ReturnVal.Append(Collection[Loop].ParseResource(Resource, GetProfileData().Variables));
				}
				return ReturnVal.ToString();
			}

			if (ParamName == "MDStreamVersion")
			{
				return thisModule.MDStreamVersion.ToString();
			}
			if (ParamName == "MetadataToken")
			{
				return thisModule.MetadataToken.ToString();
			}
			if (ParamName == "Name")
			{
				return thisModule.Name;
			}
			if (ParamName == "ScopeName")
			{
				return thisModule.ScopeName;
			}
			if (ParamName == "Signature")
			{
				return GetSignature();
			}
			// For example, "Assembly.Name" becomes owner.GetParam("Name"). Any other prefix
			// returns "(null)".
			Pos = ParamName.IndexOf(".");
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);
				

				ProfilingBaseData ChildData = null;

				if (CollectionName == "Assembly")
				{
					ChildData = owner;
				}
 
				if (ChildData == null)
				{
					return "(null)";
				}

				return ChildData.GetParam(Resource);
            }

            return "(unknown field)";
		}

		/// <summary>
		/// Each wrapper is added to its list before its own LoadChildren runs, and each list is
		/// sorted only after all its items are in. Types are filed by their IsInterface, IsClass
		/// and IsEnum flags. A type that matches none of these, such as a struct, still has
		/// LoadChildren run on it but is kept in no list.
		/// </summary>
		public override void LoadChildren()
		{
            FieldInfo[] FieldInfos = thisModule.GetFields(
                BindingFlags.DeclaredOnly | 
                BindingFlags.Instance | 
                BindingFlags.Static | 
                BindingFlags.Public | 
                BindingFlags.NonPublic);
			if (FieldInfos != null)
			{
				foreach (FieldInfo thisField in FieldInfos)
				{
                    ProfilingFieldData thisFieldData = new ProfilingFieldData(thisField, this);
                    GlobalFields.Add(thisFieldData);
                    thisFieldData.LoadChildren();
                }
                GlobalFields.Sort();
			}

            MethodInfo[] MethodInfos = thisModule.GetMethods(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Static |
                BindingFlags.Public |
                BindingFlags.NonPublic);
            if (MethodInfos != null)
            {
                foreach (MethodInfo thisMethod in MethodInfos)
                {
                    ProfilingMethodData thisMethodData = new ProfilingMethodData(thisMethod, this);
                    GlobalMethods.Add(thisMethodData);
                    thisMethodData.LoadChildren();
                }
                GlobalMethods.Sort();
            }

			//Gather Classes
            Type[] Types = thisModule.GetTypes();
            if (Types != null)
			{
				foreach (Type thisType in Types)
				{
					ProfilingTypeData thisTypeData = new ProfilingTypeData(
						thisType,
						this);

					if (thisType.IsInterface)
					{
						Interfaces.Add(thisTypeData);
					}
					if (thisType.IsClass)
					{
						Classes.Add(thisTypeData);
					}
					if (thisType.IsEnum)
					{
						Enumerations.Add(thisTypeData);
					}
					thisTypeData.LoadChildren();
				}
				Interfaces.Sort();
				Classes.Sort();
				Enumerations.Sort();
			}

		}

        /// <summary>
        /// The full declaring-type path is handed unchanged to every global method and every class,
        /// and each one decides for itself whether the path names it.
        /// </summary>
        public void AddCall(string MethodDeclaringType, MethodBase methodBase, ProfilingMethodData caller)
        {
			for (int Loop = 0; Loop < GlobalMethods.Count; Loop++)
			{
				GlobalMethods[Loop].AddCall(MethodDeclaringType, methodBase,caller);
			}

			for (int Loop = 0; Loop < Classes.Count; Loop++)
            {
                Classes[Loop].AddCall(MethodDeclaringType, methodBase, caller);
            }
        }

		/// <summary>
		/// Only classes receive object-creation records. Interfaces, enumerations and global
		/// methods are not consulted.
		/// </summary>
		public void AddObjectCreation(string MethodDeclaringType, Type ClassType, ProfilingMethodData caller)
        {
            for (int Loop = 0; Loop < Classes.Count; Loop++)
            {
                Classes[Loop].AddObjectCreation(MethodDeclaringType, ClassType, caller);
            }
        }
		
		public void LinkMethods()
		{
			for (int Loop = 0; Loop < GlobalMethods.Count; Loop++)
			{
				GlobalMethods[Loop].LinkMethods();
			}

			for (int Loop = 0; Loop < Classes.Count; Loop++)
			{
				Classes[Loop].LinkMethods();
			}
		}
    }
}
