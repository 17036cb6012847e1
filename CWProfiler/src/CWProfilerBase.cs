/*
 * Uses reflection to describe the structure of .NET assemblies in two ways.
 * CWStaticProfiler.WriteStaticStructure walks an assembly's modules, their global fields and
 * methods, and their types recursively, writing an indented plain-text outline.
 * CWStaticProfileData builds an in-memory tree rooted at a ProfilingAssemblyData, loads it on
 * construction, links method calls only when LoadMethodCalls is called, and renders output by
 * passing a resource template chosen by verbosity through ParseText. ProfilingEventData and
 * ProfilingPropertyData each wrap one reflected member and answer named parameter lookups through
 * DoGetParam, and the two collection classes give typed access to their inherited List.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using CWSystem2;
using System.Resources;

namespace CWProfiler
{
    /// <summary>
    /// Tree node for one event; it keeps a reference to the node that owns it so that
    /// "DeclaringType." lookups can be forwarded there.
    /// </summary>
    public class ProfilingEventData : ProfilingBaseData
    {
        public EventInfo thisEvent;

        /// <summary>
        /// The owner field is inherited from ProfilingBaseData and is the only link from this event
        /// back to its declaring type's node.
        /// </summary>
        public ProfilingEventData(EventInfo Event, ProfilingBaseData owner)
        {
            this.thisEvent = Event;
            this.owner = owner;
        }

        /// <summary>
        /// Uses the handler type's full ToString name, not GetFriendlyType, so an event Click of
        /// type EventHandler gives "event System.EventHandler Click".
        /// </summary>
        public string GetSignature()
        {
            StringBuilder sb = new StringBuilder(1024);

            sb.Append("event ");
            sb.Append(this.thisEvent.EventHandlerType.ToString());
            sb.Append(" ");
            sb.Append(this.thisEvent.Name);

            return sb.ToString();
        }

        protected override string DoGetParam(string ParamName)
        {
            // A null event returns placeholder text before any of its properties are read.
            if (this.thisEvent == null)
                return "(null event)";

            if (ParamName == "Attributes")
                return this.thisEvent.Attributes.ToString();
            else if (ParamName == "EventHandlerType")
                return this.thisEvent.EventHandlerType.ToString();
            else if (ParamName == "IsMulticast")
                return CWString2.BoolToYesNo(this.thisEvent.IsMulticast);
            else if (ParamName == "IsSpecialName")
                return CWString2.BoolToYesNo(this.thisEvent.IsSpecialName);
            else if (ParamName == "MemberType")
                return this.thisEvent.MemberType.ToString();
            else if (ParamName == "MetadataToken")
                return this.thisEvent.MetadataToken.ToString();
            else if (ParamName == "Name")
                return this.thisEvent.Name;
            else if (ParamName == "ReflectedType")
                return this.thisEvent.ReflectedType.ToString();
            else if (ParamName == "Signature")
                return this.GetSignature();
            else
            {
                #region linked lists

                // A name with a dot is treated as a path: the part before the first dot picks a
                // related node and the rest is asked of that node, so "DeclaringType.Name" splits
                // into "DeclaringType" and "Name" and becomes owner.GetParam("Name"). Requiring i
                // > 0 means a leading dot falls through to "(unknown field)".
                int i = ParamName.IndexOf(".");
                if (i > 0)
                {
                    string strSubname;
                    string strChildName;
                    ProfilingBaseData baseChild;

                    strSubname = ParamName.Substring(0, i);
                    strChildName = ParamName.Substring(i + 1);

                    baseChild = null;
                    // "DeclaringType" is the only prefix recognised here; any other prefix, or a
                    // null owner, yields "(null)".
                    if (strSubname == "DeclaringType")
                        baseChild = this.owner;

                    if (baseChild == null)
                        return "(null)";
                    else
                        return baseChild.GetParam(strChildName);
                }
                #endregion
            }

            // Reached for names with no dot that match none of the fixed names above.
            return "(unknown field)";
        }

        /// <summary>
        /// An event has no child nodes, so there is nothing to load.
        /// </summary>
        public override void LoadChildren()
        {
        }
    }

    /// <summary>
    /// Class CWStaticProfiler.
    /// 
    /// This class is used for analyzing the structure of a .NET assembly.
    /// 
    /// There are two main methods: 
    /// ProfileAssembly loads an assembly and creates a structure in memory.
    /// WriteStaticStructure creates a text file describing an assembly's structure.
    /// </summary>
    /// 
    public class CWStaticProfiler
    {
        #region static functions
        /// <summary>
        /// Maps seven full type names to their short C# spellings. Anything else comes back as its
        /// full name, so System.Int64 stays "System.Int64" and "System.String[]" is not shortened.
        /// </summary>
        public static string GetFriendlyType(Type type)
        {
            string strType = type.ToString();

            if (strType == "System.String")
                return "string";
            else if (strType == "System.Double")
                return "double";
            else if (strType == "System.Void")
                return "void";
            else if (strType == "System.DateTime")
                return "DateTime";
            else if (strType == "System.Boolean")
                return "bool";
            else if (strType == "System.Int32")
                return "int";
            else if (strType == "System.Object")
                return "object";
            else
                return strType;
        }

        /// <summary>
        /// All of the work happens in the CWStaticProfileData constructor, so the returned tree is
        /// already loaded apart from method-call links.
        /// </summary>
        public CWStaticProfileData ProfileAssembly(Assembly assembly)
        {
            return new CWStaticProfileData(assembly);
        }

        /// <summary>
        /// Creates or overwrites OutputFile, writes a header with the assembly name, then outlines
        /// each module at depth 1, so module lines are indented one level.
        /// </summary>
        public static void WriteStaticStructure(Assembly assembly, string OutputFile)
        {
            StreamWriter sw = new StreamWriter(OutputFile);

            sw.WriteLine("ASSEMBLY: " + assembly.GetName());

            Module[] aryModules = assembly.GetModules();
            foreach (Module module in aryModules)
            {
                WriteModule(module, sw, 1);
            }

            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Three spaces per level: depth 2 gives six spaces, and depth 0 gives an empty string.
        /// </summary>
        private static string GetSpacer(int Depth)
        {
            StringBuilder sb = new StringBuilder(Depth * 3);
            for (int i = 0; i < Depth; i++)
            {
                sb.Append("   ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Global fields and methods are listed one level below the module line, followed by each
        /// type the module returns, which is written at that same level.
        /// </summary>
        private static void WriteModule(Module module, StreamWriter sw, int Depth)
        {
            sw.WriteLine(GetSpacer(Depth) + "MODULE: " + module.Name);

            FieldInfo[] aryFields = module.GetFields();
            foreach (FieldInfo field in aryFields)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "FIELD: " + field.Name);
            }

            MethodInfo[] aryMethods = module.GetMethods();
            foreach (MethodInfo method in aryMethods)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "METHOD: " + method.Name);
            }

            Type[] aryTypes = module.GetTypes();
            foreach (Type type in aryTypes)
            {
                WriteType(type, sw, Depth + 1);
            }
        }

        private static void WriteType(Type type, StreamWriter sw, int Depth)
        {
            // Type members are read through a TypeDelegator wrapper, while the raw type is kept
            // for the declaring-type comparison further down.
            TypeDelegator thetype = new TypeDelegator(type);

            if (type == null)
            {
                return;
            }

            // The checks run in order and the last match wins. Because a struct is neither a
            // class, an enum nor an interface, it keeps the "UNKNOWN: " label.
            string strType = "UNKNOWN: ";
            if (thetype.IsClass) { strType = "CLASS: "; }
            if (thetype.IsEnum) { strType = "ENUM: "; }
            if (thetype.IsInterface) { strType = "INTERFACE: "; }

            sw.WriteLine(GetSpacer(Depth) + strType + thetype.Name);

            ConstructorInfo[] aryConstructors = thetype.GetConstructors();
            foreach (ConstructorInfo constructor in aryConstructors)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "CONSTRUCTOR: " + constructor.Name);
            }

            EventInfo[] aryEvents = thetype.GetEvents();
            foreach (EventInfo eventinfo in aryEvents)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "EVENT: " + eventinfo.Name);
            }

            FieldInfo[] aryFields = thetype.GetFields();
            foreach (FieldInfo field in aryFields)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "FIELD: " + field.Name);
            }

            // GetMembers also returns the constructors, events, fields, methods and properties
            // listed above, so each of those appears again under a "MEMBER:" line.
            MemberInfo[] aryMembers = thetype.GetMembers();
            foreach (MemberInfo member in aryMembers)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "MEMBER: " + member.Name);
            }

            MethodInfo[] aryMethods = thetype.GetMethods();
            foreach (MethodInfo method in aryMethods)
            {
                // Methods declared on another type, such as ToString from System.Object, are
                // written in parentheses and marked as inherited.
                if (method.DeclaringType == type)
                    sw.WriteLine(GetSpacer(Depth + 1) + "METHOD: " + method.Name);
                else
                    sw.WriteLine(GetSpacer(Depth + 1) + "(inherited METHOD: " + method.Name + ")");
            }

            PropertyInfo[] aryProperties = thetype.GetProperties();
            foreach (PropertyInfo property in aryProperties)
            {
                sw.WriteLine(GetSpacer(Depth + 1) + "PROPERTY: " + property.Name);
            }

            // Nested types and implemented interfaces are written recursively one level deeper,
            // each with its full member listing.
            Type[] aryTypes = thetype.GetNestedTypes();
            foreach (Type nestedtype in aryTypes)
            {
                WriteType(nestedtype, sw, Depth + 1);
            }

            Type[] aryInterfaces = thetype.GetInterfaces();
            foreach (Type nestedtype in aryInterfaces)
            {
                WriteType(nestedtype, sw, Depth + 1);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the root of the profiling tree and the variables used when a template is rendered.
    /// </summary>
    public class CWStaticProfileData
    {
        ProfilingAssemblyData mainAssembly;
        /// <summary>
        /// Callers fill this before WriteToFile, which hands it to ParseText along with the
        /// template.
        /// </summary>
        public Dictionary<string, string> Variables = new Dictionary<string,string>();

        public CWStaticProfileData(Assembly assembly)
        {
            // The profile back-reference is set before LoadChildren, so it is already in place
            // while the tree is being loaded.
            this.mainAssembly = new ProfilingAssemblyData(assembly);
            if (this.mainAssembly == null)
                throw (new Exception("Failed to load assembly into profiling structure"));
            this.mainAssembly.profile = this;
            this.mainAssembly.LoadChildren();
        }

        /// <summary>
        /// A separate, optional step to run after construction; without it the tree holds no
        /// method-call links when it is written.
        /// </summary>
        public void LoadMethodCalls()
        {
            this.mainAssembly.LinkMethods();
        }

        /// <summary>
        /// The StreamWriter is opened before the template lookup, so an existing file is truncated
        /// even when no template is found.
        /// </summary>
        public void WriteToFile(string OutputFile, CWStaticProfilingVerbosity verbosity)
        {
            StreamWriter sw = new StreamWriter(OutputFile);

            // The resource name is "profile_output_" plus the verbosity's name in lower case, so a
            // value named X looks up "profile_output_x".
            string strTemplate = Resource1.ResourceManager.GetString("profile_output_" + verbosity.ToString().ToLower());
            if (strTemplate == null)
            {
                // When no such template exists, an empty file is closed and nothing is written.
                sw.Close();
                return;
            }

            // All of the file's content comes from ParseText, which fills the template from the
            // tree and Variables.
            sw.Write(mainAssembly.ParseText(strTemplate, this.Variables));

            sw.Flush();
            sw.Close();
        }
    }

    /// <summary>
    /// Tree node for one property, answering named parameter lookups about it. Unlike the event
    /// node, it has no dotted-path forwarding and no null guard.
    /// </summary>
    public class ProfilingPropertyData : ProfilingBaseData
    {
        public PropertyInfo thisProperty;

        public ProfilingPropertyData(PropertyInfo property, ProfilingBaseData owner)
        {
            this.thisProperty = property;
            this.owner = owner;
        }

        /// <summary>
        /// Always starts with "public" whatever the accessors' visibility. A readable Int32
        /// property named Count with no setter gives "public int Count { read; }".
        /// </summary>
        public string GetSignature()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("public ");
            sb.Append(CWStaticProfiler.GetFriendlyType(this.thisProperty.PropertyType));
            sb.Append(" ");
            sb.Append(this.thisProperty.Name);
            sb.Append(" { ");
            if (this.thisProperty.CanRead)
                sb.Append("read; ");
            if (this.thisProperty.CanWrite)
                sb.Append("write; ");
            sb.Append("}");
            return sb.ToString();
        }

        protected override string DoGetParam(string ParamName)
        {
            if (ParamName == "Attributes")
                return this.thisProperty.Attributes.ToString();
            else if (ParamName == "CanRead")
                return CWString2.BoolToYesNo(this.thisProperty.CanRead);
            else if (ParamName == "CanWrite")
                return CWString2.BoolToYesNo(this.thisProperty.CanWrite);
            else if (ParamName == "DeclaringType")
                return this.thisProperty.DeclaringType.ToString();
            else if (ParamName == "IsSpecialName")
                return CWString2.BoolToYesNo(this.thisProperty.IsSpecialName);
            else if (ParamName == "MemberType")
                return this.thisProperty.MemberType.ToString();
            else if (ParamName == "MetadataToken")
                return this.thisProperty.MetadataToken.ToString();
            else if (ParamName == "Name")
                return this.thisProperty.Name;
            else if (ParamName == "PropertyType")
                return this.thisProperty.PropertyType.ToString();
            else if (ParamName == "ReflectedType")
                return this.thisProperty.ReflectedType.ToString();
            else if (ParamName == "Signature")
                return this.GetSignature();

            // Any name not matched above, including dotted paths, ends here.
            return "(unknown field)";
        }

        /// <summary>
        /// A property has no child nodes, so there is nothing to load.
        /// </summary>
        public override void LoadChildren()
        {
        }
    }

    /// <summary>
    /// Typed wrapper over the inherited List. The getter casts, so an element of another type
    /// stored through the base list makes it throw InvalidCastException.
    /// </summary>
    public class ProfilingMemberDataCollection : ProfilingBaseDataCollection
    {
        public ProfilingMemberData this[int index]
        {
            get { return (ProfilingMemberData)(this.List[index]); }
            set { this.List[index] = value; }
        }

        public void Add(ProfilingMemberData value)
        {
            this.List.Add(value);
        }

        public bool Contains(ProfilingMemberData value)
        {
            return this.List.Contains(value);
        }

        public int IndexOf(ProfilingMemberData value)
        {
            return this.List.IndexOf(value);
        }

        public void Insert(int index, ProfilingMemberData value)
        {
            this.List.Insert(index, value);
        }

        public void Remove(ProfilingMemberData value)
        {
            this.List.Remove(value);
        }
    }

    /// <summary>
    /// Same typed wrapper pattern, for event nodes.
    /// </summary>
    public class ProfilingEventDataCollection : ProfilingBaseDataCollection
    {
        public ProfilingEventData this[int index]
        {
            get { return (ProfilingEventData)(this.List[index]); }
            set { this.List[index] = value; }
        }

        public void Add(ProfilingEventData value)
        {
            this.List.Add(value);
        }

        public bool Contains(ProfilingEventData value)
        {
            return this.List.Contains(value);
        }

        public int IndexOf(ProfilingEventData value)
        {
            return this.List.IndexOf(value);
        }

        public void Insert(int index, ProfilingEventData value)
        {
            this.List.Insert(index, value);
        }

        public void Remove(ProfilingEventData value)
        {
            this.List.Remove(value);
        }
    }
}
