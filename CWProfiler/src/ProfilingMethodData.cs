/*
 * Represents one method or constructor of a profiled assembly: its parameters, its text forms, and
 * the calls it makes and receives. LoadChildren fills Parameters, which GetSignature and
 * GetFullSpec read, so it has to run before either of them or before linking. LinkMethods walks
 * the method's IL, resolves each method token, and hands the target to the assembly, which
 * forwards it to every module. The matching method's AddCall then counts the pair in both methods'
 * Calls and CalledBy and marks cross-class access on the owning type.
 */
using System;
using CWSystem2;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;

namespace CWProfiler
{
	public class ProfilingMethodData : ProfilingBaseData
	{
		/// <summary>
		/// Each constructor sets only one of these two fields; GetMethodBase picks whichever is
		/// set, preferring thisMethod.
		/// </summary>
		public MethodInfo thisMethod;

		public ConstructorInfo thisConstructor;

		public ProfilingParameterDataCollection Parameters = new ProfilingParameterDataCollection();

		//Filled by LinkMethods: the methods of this assembly that this method calls, and those that call it
		public ProfilingStringCountDataCollection Calls = new ProfilingStringCountDataCollection();
		public ProfilingStringCountDataCollection CalledBy = new ProfilingStringCountDataCollection();

		public ProfilingMethodData(MethodInfo method, ProfilingBaseData owner)
		{
			thisMethod = method;
			this.owner = owner;
		}

		public ProfilingMethodData(ConstructorInfo constructor, ProfilingBaseData owner)
		{
			thisConstructor = constructor;
			this.owner = owner;
		}

		private MethodBase GetMethodBase()
		{
			if (thisMethod != null)
			{
				return thisMethod;
			}
			return thisConstructor;
		}

		/// <summary>
		/// Abstract wins over virtual because abstract methods also report IsVirtual. Constructors
		/// get no return type, so a public constructor reads "public .ctor(...)".
		/// </summary>
		public string GetSignature()
		{
			MethodBase method = GetMethodBase();
			StringBuilder Signature = new StringBuilder(1024);

			if (method.IsPublic == true)
			{
				Signature.Append("public ");
			}
			else
			{
				Signature.Append("private ");
			}
			if (method.IsStatic == true)
			{
				Signature.Append("static ");
			}
			if (method.IsAbstract == true)
			{
				Signature.Append("abstract ");
			}
			else if (method.IsVirtual == true)
			{
				Signature.Append("virtual ");
			}
			if (thisMethod != null)
			{
				Signature.Append(CWStaticProfiler.GetFriendlyType(thisMethod.ReturnType));
				Signature.Append(" ");
			}

			Signature.Append(method.Name);
			Signature.Append("(");
			for (int Loop = 0; Loop < Parameters.Count; Loop++)
			{
				if (Loop > 0)
				{
					Signature.Append(", ");
				}
				Signature.Append(Parameters[Loop].GetSignature());
			}
			Signature.Append(")");

			return Signature.ToString();
		}

		// The fully qualified name with the parameter types, e.g. MyAssembly.MyClass.MyMethod(int, string)
		public string GetFullSpec()
		{
			StringBuilder Spec = new StringBuilder(GetFullyQualifiedName());

			Spec.Append("(");
			for (int Loop = 0; Loop < Parameters.Count; Loop++)
			{
				if (Loop > 0)
				{
					Spec.Append(", ");
				}
				Spec.Append(CWStaticProfiler.GetFriendlyType(Parameters[Loop].thisParameter.ParameterType));
			}
			Spec.Append(")");

			return Spec.ToString();
		}

		protected override string DoGetParam(string ParamName)
		{
			MethodBase method = GetMethodBase();
			// When neither field is set, every parameter gets this text.
			if (method == null)
			{
				return "(null method)";
			}

			if (ParamName == "IsPublic")
			{
				return CWString2.BoolToYesNo(method.IsPublic);
			}
			if (ParamName == "IsStatic")
			{
				return CWString2.BoolToYesNo(method.IsStatic);
			}
			if (ParamName == "Name")
			{
				return method.Name;
			}
			if (ParamName == "Signature")
			{
				return GetSignature();
			}
			if (ParamName == "FullSpec")
			{
				return GetFullSpec();
			}

			//Check for anything that corresponds to a child collection
			int Pos = ParamName.IndexOf("@");
			// Same "Collection@resource" scheme as the assembly: "Calls@row" renders each call
			// entry with resource "row". Only Calls and CalledBy are known; other names give
			// "(null)".
			if (Pos > 0)
			{
				string CollectionName = ParamName.Substring(0, Pos);
				string Resource = ParamName.Substring(Pos + 1);

				ProfilingBaseDataCollection Collection = null;

				if (CollectionName == "Calls")
				{
					Collection = Calls;
				}
				if (CollectionName == "CalledBy")
				{
					Collection = CalledBy;
				}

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
			ParameterInfo[] ParameterInfos = GetMethodBase().GetParameters();
			foreach (ParameterInfo thisParameter in ParameterInfos)
			{
				ProfilingParameterData thisParameterData = new ProfilingParameterData(thisParameter, this);
				Parameters.Add(thisParameterData);
				thisParameterData.LoadChildren();
			}
		}

		// The path of a type from its outermost declaring type, without the namespace, as the
		// module and type AddCall/AddObjectCreation follow it: "Outer.Inner"; "" for a global method
		private static string GetDeclaringTypePath(Type type)
		{
			if (type == null)
			{
				return "";
			}
			if (type.DeclaringType == null)
			{
				return type.Name;
			}
			// Recurses outward, so Inner nested in Outer gives "Outer.Inner"; Name keeps a generic
			// arity suffix such as "List`1".
			return GetDeclaringTypePath(type.DeclaringType) + "." + type.Name;
		}

		// A method (or constructor) of this assembly has been found to call methodBase; MethodDeclaringType
		// is what is left of the path to its type, so it is this method when the path is used up
		public void AddCall(string MethodDeclaringType, MethodBase methodBase, ProfilingMethodData caller)
		{
			MethodBase method = GetMethodBase();
			// A match needs the path fully used up and the same module and metadata token, which
			// together identify one method definition; every other method ignores the call.
			if (MethodDeclaringType != "" || method.Module != methodBase.Module || method.MetadataToken != methodBase.MetadataToken)
			{
				return;
			}

			// AddInstance counts repeats: if A calls B twice, B.CalledBy holds A's full spec with
			// count 2 and A.Calls holds B's full spec with count 2, one count per call instruction
			// found.
			CalledBy.AddInstance(caller.GetFullSpec());
			caller.Calls.AddInstance(GetFullSpec());

			ProfilingTypeData thisClass = owner as ProfilingTypeData;
			ProfilingTypeData callingClass = caller.owner as ProfilingTypeData;
			// Only calls between two different owning types mark access; calls within one class,
			// or from owners that aren't types, record none.
			if (thisClass != null && callingClass != null && thisClass != callingClass)
			{
				thisClass.SetAccessedBy(callingClass);
			}
		}

		/// <summary>
		/// Opcode tables shared by all instances, filled once on the first LinkMethods and indexed
		/// by the opcode's last byte.
		/// </summary>
		private static OpCode[] SingleByteOpCodes;
		private static OpCode[] MultiByteOpCodes;

		private static void LoadOpCodes()
		{
			SingleByteOpCodes = new OpCode[256];
			MultiByteOpCodes = new OpCode[256];
			foreach (FieldInfo field in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode code = (OpCode)field.GetValue(null);
				if (code.Size == 1)
				{
					// For two-byte codes the low byte of Value is the byte after the 0xfe prefix,
					// so the same index works for both tables.
					SingleByteOpCodes[code.Value & 0xff] = code;
				}
				else
				{
					MultiByteOpCodes[code.Value & 0xff] = code;
				}
			}
		}

		// Scans the body of this method for the methods it calls and the objects it creates, and
		// hands each to the assembly, which passes it down to the method or class concerned
		public void LinkMethods()
		{
			MethodBase method = GetMethodBase();
			ProfilingAssemblyData assemblyData = GetTopLevelOwner() as ProfilingAssemblyData;
			MethodBody body = method.GetMethodBody();
			// Abstract and extern methods have no body, and a method with no assembly at the top
			// of its owner chain has nowhere to report; either case ends the scan.
			if (assemblyData == null || body == null)
			{
				return;
			}
			byte[] IL = body.GetILAsByteArray();
			if (IL == null)
			{
				return;
			}
			if (SingleByteOpCodes == null)
			{
				LoadOpCodes();
			}

			// The generic arguments of the declaring type and of the method give ResolveMethod the
			// context for tokens that name generic parameters.
			Type[] TypeArguments = null;
			if (method.DeclaringType != null && method.DeclaringType.IsGenericType)
			{
				TypeArguments = method.DeclaringType.GetGenericArguments();
			}
			Type[] MethodArguments = null;
			if (method.IsGenericMethod)
			{
				MethodArguments = method.GetGenericArguments();
			}

			int Pos = 0;
			while (Pos < IL.Length)
			{
				OpCode code;
				// Two-byte opcodes start with the 0xfe prefix, so the next byte selects from the
				// second table; afterwards Pos points at the operand.
				if (IL[Pos] == 0xfe)
				{
					code = MultiByteOpCodes[IL[Pos + 1]];
					Pos += 2;
				}
				else
				{
					code = SingleByteOpCodes[IL[Pos]];
					Pos += 1;
				}

				if (code.OperandType == OperandType.InlineMethod)
				{
					MethodBase called = null;
					try
					{
						// The operand at Pos is a 4-byte metadata token; the default case below
						// skips it afterwards.
						called = method.Module.ResolveMethod(BitConverter.ToInt32(IL, Pos), TypeArguments, MethodArguments);
					}
					catch (Exception)
					{
						//Can't resolve the method (e.g. its assembly can't be loaded) - it isn't one of ours
					}
					if (called != null)
					{
						string DeclaringTypePath = GetDeclaringTypePath(called.DeclaringType);
						assemblyData.AddCall(DeclaringTypePath, called, this);
						// A newobj both calls the constructor and creates an instance of its
						// declaring type, so it is reported both ways.
						if (code.Value == OpCodes.Newobj.Value)
						{
							assemblyData.AddObjectCreation(DeclaringTypePath, called.DeclaringType, this);
						}
					}
				}

				// Advances past the operand so that Pos lands on the next opcode; a wrong size
				// here would misread every later instruction.
				switch (code.OperandType)
				{
					case OperandType.InlineNone:
						break;
					case OperandType.ShortInlineBrTarget:
					case OperandType.ShortInlineI:
					case OperandType.ShortInlineVar:
						Pos += 1;
						break;
					case OperandType.InlineVar:
						Pos += 2;
						break;
					case OperandType.InlineI8:
					case OperandType.InlineR:
						Pos += 8;
						break;
					case OperandType.InlineSwitch:
						// A switch operand is a 4-byte target count followed by that many 4-byte
						// targets: three targets advance Pos by 4 + 12 = 16.
						Pos += 4 + 4 * BitConverter.ToInt32(IL, Pos);
						break;
					// Tokens, 32-bit integers and floats, and long branch targets are all 4 bytes.
					default:
						Pos += 4;
						break;
				}
			}
		}
	}
}
