/*
 * Wraps a Type in a TypeDelegator and builds a tree of its declared contents: events, fields,
 * members, methods and public constructors, properties, and enum values. It also builds wrappers
 * for every interface it implements and for its nested types, which are split into class, enum and
 * interface lists. Each child is loaded recursively. DoGetParam serves template queries in three
 * forms: plain property names, "Collection@resource" expansions over any child list, and
 * "Parent.param" forwarding. Once loading is done, AddCall and AddObjectCreation walk a dotted
 * type-name path down through nested classes. The CreatedIn, AccessedBy and Accesses string counts
 * are filled from outside. GetErrors uses CreatedIn together with HasInstanceMembers to flag types
 * that are never instantiated.
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;

namespace CWProfiler
{
    public class ProfilingTypeData : ProfilingBaseData
    {
        /// <summary>
        /// Reflection calls and FullName comparisons throughout this class go through this
        /// delegator, not through the Type passed to the constructor.
        /// </summary>
        public TypeDelegator thisType;

        //Variables that get pulled from the thisType var
        public ProfilingMethodData DeclaringMethod;
 
		//Variables that you must manunally GetParam
        public ProfilingEventDataCollection Events = new ProfilingEventDataCollection();
		public ProfilingFieldDataCollection Fields = new ProfilingFieldDataCollection();
		public ProfilingTypeDataCollection Interfaces = new ProfilingTypeDataCollection();
		public ProfilingMemberDataCollection Members = new ProfilingMemberDataCollection();
		public ProfilingMethodDataCollection Methods = new ProfilingMethodDataCollection();
		public ProfilingTypeDataCollection NestedClasses = new ProfilingTypeDataCollection();
		public ProfilingTypeDataCollection NestedInterfaces = new ProfilingTypeDataCollection();
		public ProfilingTypeDataCollection NestedEnumerations = new ProfilingTypeDataCollection();
		public ProfilingPropertyDataCollection Properties = new ProfilingPropertyDataCollection();

		public ProfilingEnumDataCollection EnumValues = new ProfilingEnumDataCollection();

        /// <summary>
        /// CreatedIn receives the full spec of each method reported through AddObjectCreation,
        /// while AccessedBy and Accesses are filled in matching pairs by SetAccessedBy.
        /// </summary>
        public ProfilingStringCountDataCollection CreatedIn = new ProfilingStringCountDataCollection();
        public ProfilingStringCountDataCollection AccessedBy = new ProfilingStringCountDataCollection();
        public ProfilingStringCountDataCollection Accesses = new ProfilingStringCountDataCollection();
           
		public ProfilingTypeData(Type type, ProfilingBaseData owner)
		{
			thisType = new TypeDelegator(type);
            
            this.owner = owner;
		}
        /// <summary>
        /// Nested types report IsPublic as false, so they are always written as "private". For
        /// example, a public sealed type Foo whose base type is Bar gives "public sealed class Foo
        /// : Bar".
        /// </summary>
        public string GetClassSignature()
        {
            StringBuilder Signature = new StringBuilder(1024);

            if (thisType.IsPublic == true)
            {
                Signature.Append("public ");
            }
            else
            {
                Signature.Append("private ");
            }

            if (thisType.IsAbstract == true)
            {
                Signature.Append("abstract ");
            }
            if (thisType.IsSealed == true)
            {
                Signature.Append("sealed ");
            }

            Signature.Append("class ");
            Signature.Append(thisType.Name);

            // Only the base type's simple name is written, and it is left out when that name is
            // Object.
            if (thisType.BaseType.Name != "Object")
            {
                Signature.Append(" : ");
                Signature.Append(thisType.BaseType.Name);
            }

            return Signature.ToString();
        }
        /// <summary>
        /// Unlike the class form, this checks BaseType for null, which is what an interface
        /// reports. Interfaces carry the abstract flag, so a public interface IFoo comes out as
        /// "public abstract interface IFoo".
        /// </summary>
        public string GetInterfaceSignature()
        {
            StringBuilder Signature = new StringBuilder(1024);

            if (thisType.IsPublic == true)
            {
                Signature.Append("public ");
            }
            else
            {
                Signature.Append("private ");
            }

            if (thisType.IsAbstract == true)
            {
                Signature.Append("abstract ");
            }
            if (thisType.IsSealed == true)
            {
                Signature.Append("sealed ");
            }

            Signature.Append("interface ");
            Signature.Append(thisType.Name);

            if (thisType.BaseType != null && thisType.BaseType.Name != "Object")
            {
                Signature.Append(" : ");
                Signature.Append(thisType.BaseType.Name);
            }

            return Signature.ToString();
        }

		/// <summary>
		/// Enums are sealed, so a public enum Color gives "public sealed enum Color". No base type
		/// is written.
		/// </summary>
		public string GetEnumSignature()
		{
			StringBuilder Signature = new StringBuilder(1024);
            
            if (thisType.IsPublic == true)
            {
                Signature.Append("public ");
            }
            else
            {
                Signature.Append("private ");
            }

            if (thisType.IsAbstract == true)
            {
                Signature.Append("abstract ");
            }
            if (thisType.IsSealed == true)
            {
                Signature.Append("sealed ");
            }

            Signature.Append("enum ");
            Signature.Append(thisType.Name);
            
			return Signature.ToString();
		}

		/// <summary>
		/// Does nothing for non-enum types. Names and values are paired by index, so the two arrays
		/// must come back in the same order.
		/// </summary>
		public void GetEnumValueList()
		{
			if (thisType.IsEnum == false)
			{
				return;
			}

			// UnderlyingSystemType hands the Enum methods the wrapped runtime type rather than the
			// TypeDelegator itself.
			string[] Names = Enum.GetNames(thisType.UnderlyingSystemType);
			Array Values = Enum.GetValues(thisType.UnderlyingSystemType);

			for (int Loop = 0 ; Loop < Values.Length ; Loop++ )
			{
				ProfilingEnumData NewEnumData = new ProfilingEnumData();

				NewEnumData.Name = Names[Loop];
				try
				{
					// Unboxing to int only succeeds when the enum's underlying type is int. For
					// other underlying types the cast throws, and the entry is still added with
					// whatever Value ProfilingEnumData starts with.
					NewEnumData.Value = (int)Values.GetValue(Loop);
				}
				catch (Exception)
				{
					//Can't convert value to int - do nothing
				}
				
				EnumValues.Add(NewEnumData);
			}
		}

		/// <summary>
		/// The plain-name and count checks sit inside one try block, so any property access that
		/// throws returns "(no value available)". For example, "ArrayRank" on a non-array type
		/// throws from GetArrayRank, and "DeclaringType" or "BaseType" on a type where that value
		/// is null throws from ToString. Collection and parent lookups are outside the try block.
		/// </summary>
		protected override string DoGetParam(string ParamName)
		{
			if (thisType == null)
			{
				return "(null type)";
			}
            
            //Return things real simple
            try
            {
                #region BaseType

                if (ParamName == "AssemblyQualifiedName")
                {
                    return thisType.AssemblyQualifiedName;
                }
                if (ParamName == "Attributes")
                {
                    return thisType.Attributes.ToString();
                }
                if (ParamName == "BaseType")
                {
                    return thisType.BaseType.ToString();
                }
                if (ParamName == "ContainsGenericParameters")
                {
                    return CWString2.BoolToYesNo(thisType.ContainsGenericParameters);
                }
                if (ParamName == "DeclaringType")
                {
                    return thisType.DeclaringType.ToString();
                }
                if (ParamName == "FullName")
                {
                    return thisType.FullName;
                }
                if (ParamName == "ArrayRank")
                {
                    return thisType.GetArrayRank().ToString();
                }
                if (ParamName == "GUID")
                {
                    return thisType.GUID.ToString();
                }
                if (ParamName == "HasElementType")
                {
                    return CWString2.BoolToYesNo(thisType.HasElementType);
                }
                if (ParamName == "IsAbstract")
                {
                    return CWString2.BoolToYesNo(thisType.IsAbstract);
                }
                if (ParamName == "IsAnsiClass")
                {
                    return CWString2.BoolToYesNo(thisType.IsAnsiClass);
                }
                if (ParamName == "IsArray")
                {
                    return CWString2.BoolToYesNo(thisType.IsArray);
                }
                if (ParamName == "IsAutoClass")
                {
                    return CWString2.BoolToYesNo(thisType.IsAutoClass);
                }
                if (ParamName == "IsAutoLayout")
                {
                    return CWString2.BoolToYesNo(thisType.IsAutoLayout);
                }
                if (ParamName == "IsByRef")
                {
                    return CWString2.BoolToYesNo(thisType.IsByRef);
                }
                if (ParamName == "IsClass")
                {
                    return CWString2.BoolToYesNo(thisType.IsClass);
                }
                if (ParamName == "IsCOMObject")
                {
                    return CWString2.BoolToYesNo(thisType.IsCOMObject);
                }
                if (ParamName == "IsContextful")
                {
                    return CWString2.BoolToYesNo(thisType.IsContextful);
                }
                if (ParamName == "IsEnum")
                {
                    return CWString2.BoolToYesNo(thisType.IsEnum);
                }
                if (ParamName == "IsExplicitLayout")
                {
                    return CWString2.BoolToYesNo(thisType.IsExplicitLayout);
                }
                if (ParamName == "IsImport")
                {
                    return CWString2.BoolToYesNo(thisType.IsImport);
                }
                if (ParamName == "IsInterface")
                {
                    return CWString2.BoolToYesNo(thisType.IsInterface);
                }
                if (ParamName == "IsLayoutSequential")
                {
                    return CWString2.BoolToYesNo(thisType.IsLayoutSequential);
                }
                if (ParamName == "IsMarshalByRef")
                {
                    return CWString2.BoolToYesNo(thisType.IsMarshalByRef);
                }
                if (ParamName == "IsNested")
                {
                    return CWString2.BoolToYesNo(thisType.IsNested);
                }
                if (ParamName == "IsNestedAssembly")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedAssembly);
                }
                if (ParamName == "IsNestedFamANDAssem")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedFamANDAssem);
                }
                if (ParamName == "IsNestedFamily")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedFamily);
                }
                if (ParamName == "IsNestedFamilyOrAssem")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedFamORAssem);
                }
                if (ParamName == "IsNestedPrivate")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedPrivate);
                }
                if (ParamName == "IsNestedPublic")
                {
                    return CWString2.BoolToYesNo(thisType.IsNestedPublic);
                }
                if (ParamName == "IsNotPublic")
                {
                    return CWString2.BoolToYesNo(thisType.IsNotPublic);
                }
                if (ParamName == "IsPointer")
                {
                    return CWString2.BoolToYesNo(thisType.IsPointer);
                }
                if (ParamName == "IsPrimitive")
                {
                    return CWString2.BoolToYesNo(thisType.IsPrimitive);
                }
                if (ParamName == "IsPublic")
                {
                    return CWString2.BoolToYesNo(thisType.IsPublic);
                }
                if (ParamName == "IsSealed")
                {
                    return CWString2.BoolToYesNo(thisType.IsSealed);
                }
                if (ParamName == "IsSerializable")
                {
                    return CWString2.BoolToYesNo(thisType.IsSerializable);
                }
                if (ParamName == "IsSpecialName")
                {
                    return CWString2.BoolToYesNo(thisType.IsSpecialName);
                }
                if (ParamName == "IsUnicodeClass")
                {
                    return CWString2.BoolToYesNo(thisType.IsUnicodeClass);
                }
                if (ParamName == "IsValueType")
                {
                    return CWString2.BoolToYesNo(thisType.IsValueType);
                }
                if (ParamName == "IsVisible")
                {
                    return CWString2.BoolToYesNo(thisType.IsVisible);
                }
                if (ParamName == "MemberType")
                {
                    return thisType.MemberType.ToString();
                }
                if (ParamName == "MetadataToken")
                {
                    return thisType.MetadataToken.ToString();
                }
                if (ParamName == "Name")
                {
                    return thisType.Name;
                }
                if (ParamName == "Namespace")
                {
                    return thisType.Namespace;
                }
                if (ParamName == "ReflectedType")
                {
                    return thisType.ReflectedType.ToString();
                }
                if (ParamName == "UnderlyingSystemType")
                {
                    return thisType.UnderlyingSystemType.ToString();
                }
                if (ParamName == "ClassSignature")
                {
                    return GetClassSignature();
                }
                if (ParamName == "InterfaceSignature")
                {
                    return GetInterfaceSignature();
                }
				if (ParamName == "EnumSignature")
				{
					return GetEnumSignature();
				}
                #endregion
                #region Counts
                // These counts read the child lists, so each reports 0 until LoadChildren (or, for
                // CreatedIn, AccessedBy and Accesses, the recording calls) has run.
                if (ParamName == "EventsCount")
                {
                    return Events.Count.ToString();

                }
                if (ParamName == "FieldCount")
                {
                    return Fields.Count.ToString();

                }
                if (ParamName == "InterfacesCount")
                {
                    return Interfaces.Count.ToString();

                }
                if (ParamName == "MembersCount")
                {
                    return Members.Count.ToString();

                }
                if (ParamName == "MethodsCount")
                {
                    return Methods.Count.ToString();

                }
                if (ParamName == "NestedClassesCount")
                {
                    return NestedClasses.Count.ToString();

                }
                if (ParamName == "NestedEnumerationsCount")
                {
                    return NestedEnumerations.Count.ToString();

                }
                if (ParamName == "NestedInterfacesCount")
                {
                    return NestedInterfaces.Count.ToString();

                }
                if (ParamName == "PropertiesCount")
                {
                    return Properties.Count.ToString();

                }
                if (ParamName == "EnumValuesCount")
                {
                    return EnumValues.Count.ToString();

                }

                if (ParamName == "CreatedInCount")
                {
                    return CreatedIn.Count.ToString();
                }
                if (ParamName == "AccessedByCount")
                {
                    return AccessedBy.Count.ToString();
                }
                if (ParamName == "AccessesCount")
                {
                    return Accesses.Count.ToString();
                }

                #endregion
            }
            catch (Exception)
            {
                return "(no value available)";
            }

			#region Child Collections

			//Check for anything that corresponds to a child collection
			int Pos = ParamName.IndexOf("@");
			// Behaves like the module's collection lookup: an unknown collection name gives
			// "(null)", an empty list gives "", and otherwise each child's rendering of the
			// resource is joined with no separator.
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);
                
				ProfilingBaseDataCollection Collection = null;

				if (CollectionName == "Events")
				{
					Collection = Events;
				}
				if (CollectionName == "Fields")
				{
					Collection = Fields;
				}
				if (CollectionName == "Interfaces")
				{
					Collection = Interfaces;
				}
				if (CollectionName == "Members")
				{
					Collection = Members;
				}
				if (CollectionName == "Methods")
				{
					Collection = Methods;
				}
				if (CollectionName == "NestedClasses")
				{
					Collection = NestedClasses;
				}
				if (CollectionName == "NestedEnumerations")
				{
					Collection = NestedEnumerations;
				}
				if (CollectionName == "NestedInterfaces")
				{
					Collection = NestedInterfaces;
				}
				if (CollectionName == "Properties")
				{
					Collection = Properties;
				}
				if (CollectionName == "EnumValues")
				{
					Collection = EnumValues;
				}
                if (CollectionName == "CreatedIn")
                {
                    Collection = CreatedIn;
                }
                if (CollectionName == "AccessedBy")
                {
                    Collection = AccessedBy;
                }
                if (CollectionName == "Accesses")
                {
                    Collection = Accesses;
                }

				if (Collection == null)
				{
					return "(null)";
				}

				if (Collection.Count == 0)
				{
					return "";
				}

				StringBuilder ReturnVal = new StringBuilder(1024);
				for (int Loop = 0 ; Loop < Collection.Count ; Loop++)
				{
                    ReturnVal.Append(Collection[Loop].ParseResource(Resource,GetProfileData().Variables));  
				}
				return ReturnVal.ToString();
			}
			#endregion
            #region Parents
			// "Assembly" and "Module" cast the owner with "as", so each resolves only when the
			// direct owner is of that type. For a nested type or an interface, whose owner is
			// another type node, they return "(null)", while "Owner" forwards to whatever node
			// owns this one.
			Pos = ParamName.IndexOf(".");
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);
                
                ProfilingBaseData ChildData = null;

				if (CollectionName == "Assembly")
				{
					ChildData = owner as ProfilingAssemblyData;
				}
				if (CollectionName == "DeclaringMethod")
				{
					ChildData = DeclaringMethod;
				}
				if (CollectionName == "Module")
				{
					ChildData = owner as ProfilingModuleData;
				}
				if (CollectionName == "Owner")
				{
                    ChildData = owner;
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

		/// <summary>
		/// Each gathering step adds a child wrapper, loads that child's own children, and sorts the
		/// list after the loop. Besides the DeclaredOnly flag, each step keeps only items whose
		/// DeclaringType.FullName equals this type's FullName.
		/// </summary>
		public override void LoadChildren()
		{
			//Gather Events
			EventInfo[] EventInfos = thisType.GetEvents(
				BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Static | 
				BindingFlags.Public | 
				BindingFlags.NonPublic);
			if (EventInfos != null)
			{
				foreach (EventInfo thisEvent in EventInfos)
				{
                    if (thisEvent.DeclaringType.FullName == thisType.FullName)
                    {
                        ProfilingEventData thisEventData = new ProfilingEventData(
                            thisEvent,
                            this);

						Events.Add(thisEventData);

                        thisEventData.LoadChildren();

                    }
				}
				Events.Sort();
			}
			
			//Gather Fields
			FieldInfo[] FieldInfos = thisType.GetFields(
				BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Static | 
				BindingFlags.Public | 
				BindingFlags.NonPublic);
			if (FieldInfos != null)
			{
				foreach (FieldInfo thisField in FieldInfos)
				{
					if (thisField.DeclaringType.FullName == thisType.FullName)
					{
						ProfilingFieldData thisFieldData = new ProfilingFieldData(
							thisField, 
							this);

						Fields.Add(thisFieldData);

                        thisFieldData.LoadChildren();

					}
				}
				Fields.Sort();
			}
			
			//Gather Interfaces
			Type[] ClassInterfaces = thisType.GetInterfaces();
			if (ClassInterfaces != null)
			{
				foreach (Type thisInterface in ClassInterfaces)
				{
					ProfilingTypeData thisInterfaceData = new ProfilingTypeData(
						thisInterface,
						this);

					Interfaces.Add(thisInterfaceData);

                    thisInterfaceData.LoadChildren();

				}
				Interfaces.Sort();
			}

			//Gather Members
			MemberInfo[] ClassMembers = thisType.GetMembers(
				BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Static | 
				BindingFlags.Public | 
				BindingFlags.NonPublic);
			if (ClassMembers != null)
			{
				foreach (MemberInfo thisMember in ClassMembers)
				{
					if (thisMember.DeclaringType.FullName == thisType.FullName)
					{
						ProfilingMemberData thisMemberData = new ProfilingMemberData(
							thisMember, 
							this);

						Members.Add(thisMemberData);
                        
                        thisMemberData.LoadChildren();

					}
				}
				Members.Sort();
			}

			//Gather Methods
			MethodInfo[] ClassMethods = thisType.GetMethods(
				BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Static | 
				BindingFlags.Public |
				BindingFlags.NonPublic);
			if (ClassMethods != null)
			{
				foreach (MethodInfo thisMethod in ClassMethods)
				{
					if (thisMethod.DeclaringType.FullName == thisType.FullName)
					{
						ProfilingMethodData thisMethodData = new ProfilingMethodData(
							thisMethod,
							this);

						Methods.Add(thisMethodData);

                        thisMethodData.LoadChildren();
					}
				}
				// GetConstructors with no flags returns only public instance constructors, and
				// these skip the FullName filter. They go into Methods, so MethodsCount and
				// "Methods@" output include them. This step only runs inside the block where
				// ClassMethods is not null.
				ConstructorInfo[] ClassConstructors = thisType.GetConstructors();
				foreach (ConstructorInfo thisConstructor in ClassConstructors)
				{
					ProfilingMethodData thisConstructorData = new ProfilingMethodData(
						thisConstructor,
						this);

					Methods.Add(thisConstructorData);

                    thisConstructorData.LoadChildren();
				}
				Methods.Sort();
			}

			//Gather Nested Classes
			Type[] NestedTypes = thisType.GetNestedTypes(
				BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Static | 
				BindingFlags.Public | 
				BindingFlags.NonPublic);
			if (NestedTypes != null)
			{
				foreach (Type thisNestedType in NestedTypes)
				{
					ProfilingTypeData thisNestedTypeData = new ProfilingTypeData(
						thisNestedType,
						this);

					// A nested delegate reports IsClass and lands in NestedClasses. A nested
					// struct matches none of the three tests, so it is loaded but kept in no list.
					if (thisNestedType.IsClass)
					{
						NestedClasses.Add(thisNestedTypeData);
					}
					if (thisNestedType.IsEnum)
					{
						NestedEnumerations.Add(thisNestedTypeData);
					}
					if (thisNestedType.IsInterface)
					{
						NestedInterfaces.Add(thisNestedTypeData);
					}

                    thisNestedTypeData.LoadChildren();
				}
				NestedClasses.Sort();
				NestedEnumerations.Sort();
				NestedInterfaces.Sort();
			}
			
			//Gather Properties
			PropertyInfo[] ClassProperties = thisType.GetProperties(
				BindingFlags.DeclaredOnly |
				BindingFlags.Instance |
				BindingFlags.Static |
				BindingFlags.Public |
				BindingFlags.NonPublic);
			if (ClassProperties != null)
			{
				foreach (PropertyInfo thisProperty in ClassProperties)
				{
					if (thisProperty.DeclaringType.FullName == thisType.FullName)
					{
						ProfilingPropertyData thisPropertyData = new ProfilingPropertyData(
							thisProperty,
							this);

						Properties.Add(thisPropertyData);

						thisPropertyData.LoadChildren();
					}
				}
				Properties.Sort();
			}

			// This runs last and only adds entries for enum types.
			GetEnumValueList();
			
		}

        /// <summary>
        /// MethodDeclaringType is a dotted path of simple type names, and its first segment must
        /// equal this type's Name. For example, with "Outer.Inner" the node Outer splits off
        /// "Outer" and passes "Inner" to each nested class. The Inner node then finds no dot,
        /// matches its own name, and passes the call to each of its methods with an empty declaring
        /// type. Only NestedClasses are searched, so methods of nested enums or interfaces are
        /// never reached.
        /// </summary>
        public void AddCall(string MethodDeclaringType, MethodBase methodBase, ProfilingMethodData caller)
        {
            //Check if the MethodDeclaringType is something that this type actually contains
            int Pos = MethodDeclaringType.IndexOf(".");
            if (Pos == -1)
            {
                //Last transition for this label
                if (MethodDeclaringType == thisType.Name)
                {
                    for (int Loop = 0; Loop < Methods.Count; Loop++)
                    {
                        Methods[Loop].AddCall("", methodBase, caller);
                    }
                }
            }
            else
            {
                string TransitionName = MethodDeclaringType.Substring(0, Pos);
                string NextTransition = MethodDeclaringType.Substring(Pos + 1);

                //Transition to a nested class
                if (TransitionName == thisType.Name)
                {
                    for (int Loop = 0; Loop < NestedClasses.Count; Loop++)
                    {
                        NestedClasses[Loop].AddCall(NextTransition, methodBase, caller);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same path walk as AddCall. At the final segment, the caller's full spec is
        /// recorded in CreatedIn, and that list is what GetErrors inspects.
        /// </summary>
        public void AddObjectCreation(string MethodDeclaringType, Type ClassType, ProfilingMethodData caller)
        {
            int Pos = MethodDeclaringType.IndexOf(".");
            if (Pos == -1)
            {
                //Last transition for this label
                if (MethodDeclaringType == thisType.Name)
                {
                    CreatedIn.AddInstance(caller.GetFullSpec());
                }
            }
            else
            {
                string TransitionName = MethodDeclaringType.Substring(0, Pos);
                string NextTransition = MethodDeclaringType.Substring(Pos + 1);

                //Transition to a nested class
                if (TransitionName == thisType.Name)
                {
                    for (int Loop = 0; Loop < NestedClasses.Count; Loop++)
                    {
                        NestedClasses[Loop].AddObjectCreation(NextTransition, ClassType, caller);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes linking down to this type's methods and, recursively, to its nested classes.
        /// Interfaces and enumerations are not visited.
        /// </summary>
        public void LinkMethods()
        {
            for (int Loop = 0; Loop < Methods.Count; Loop++)
            {
                Methods[Loop].LinkMethods();
            }

            for (int Loop = 0; Loop < NestedClasses.Count; Loop++)
            {
                NestedClasses[Loop].LinkMethods();
            }
        }

        /// <summary>
        /// Returns true on the first hit, checking in this order: a non-static field, a non-static
        /// method whose thisMethod is set, any nested class that has instance members, and finally
        /// any declared instance property. For example, a type with only static fields and methods
        /// and no nested classes returns false.
        /// </summary>
        public bool HasInstanceMembers()
        {
            //Check if members on this alone
            
            for (int Loop = 0; Loop < Fields.Count; Loop++)
            {
                if (Fields[Loop].thisField.IsStatic == false)
                {
                    return true;
                }
            }
            

            for (int Loop = 0; Loop < Methods.Count; Loop++)
            {
                //Check that not talking about the default constructor
                if (Methods[Loop].thisMethod != null)
                {
                    if (Methods[Loop].thisMethod.IsStatic == false)
                    {
                        return true;
                    }
                }
            }

            //Check if members contained by a nested class
            for (int Loop = 0; Loop < NestedClasses.Count; Loop++)
            {
                if (NestedClasses[Loop].HasInstanceMembers())
                {
                    return true;
                }
            }

            // Properties are read directly through reflection here rather than from the Properties
            // list, using flags without Static so that only instance properties count.
            if (thisType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an HTML fragment, or an empty string once at least one creation has been
        /// recorded. Red means the type is never created even though it has instance members. Blue
        /// means it is never created and has no instance members. Calling this before object
        /// creations have been recorded reports every type.
        /// </summary>
        protected override string GetErrors()
        {
            StringBuilder Errors = new StringBuilder();

            if (CreatedIn.Count == 0)
            {
                if (HasInstanceMembers() == true)
                {
                    Errors.Append("<FONT COLOR=\"Red\"><B>NO INSTANCES OF THIS TYPE ARE CREATED.</B></FONT><br>");
                }
                else
                {
                    Errors.Append("<FONT COLOR=\"Blue\"><B>NO INSTANCES OF THIS TYPE ARE CREATED HOWEVER IT HAS NO INSTANCE MEMBERS, SO IS PROBABLY A CLASS FOR STATIC USE ONLY.</B></FONT><br>");
                }
            }

            return Errors.ToString();
        }

        /// <summary>
        /// Records the link in both directions with fully qualified names: the caller's name goes
        /// into this type's AccessedBy, and this type's name goes into the caller's Accesses.
        /// </summary>
        public void SetAccessedBy(ProfilingTypeData callingClass)
        {
            AccessedBy.AddInstance(callingClass.GetFullyQualifiedName());
            callingClass.Accesses.AddInstance(this.GetFullyQualifiedName());
        }

    }
}
