// Stand-in for the Boo / UnityScript script runtime: the namespaces the converted scripts import
// and the two RuntimeServices helpers they call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The value itself when it already fits, else a conversion of a convertible value.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot convert " + value.GetType().FullName + " to " + toType.FullName + ".");
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	// Only imported by the scripts; the namespace needs a type to exist.
	internal static class Placeholder { }
}
