// Stand-in for the two language runtimes the converted scripts call: Boo's RuntimeServices
// (Boo.Lang.Runtime) and UnityScript's Array (UnityScript.Lang). Called members only.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>With an empty name, the indexer: a list by position, a table by key.</summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			IList list = target as IList;
			return list != null && args[0] is int ? list[(int)args[0]] : ((IDictionary)target)[args[0]];
		}

		public static object GetProperty(object target, string name)
		{
			MemberInfo member = Member(target, name);
			return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
		}

		/// <summary>The value is converted to the member's type, so 4 sets a float field.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo member = Member(target, name);
			FieldInfo field = member as FieldInfo;
			Type type = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
			object converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (field != null) field.SetValue(target, converted);
			else ((PropertyInfo)member).SetValue(target, converted);
			return value;
		}

		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }

		static MemberInfo Member(object target, string name)
		{
			MemberInfo member = (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name);
			if (member == null) throw new MissingMemberException(target.GetType().Name, name);
			return member;
		}
	}
}

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public int length { get { return Count; } }
		public void push(object value) { Add(value); }
	}
}
