// Replacement for Boo's runtime (Boo.Lang.Runtime.RuntimeServices), which the scripts call
// for '+' on mixed operands and for '=='.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object lhs, object rhs) =>
			Convert.ToString(lhs, CultureInfo.InvariantCulture) + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		/// <summary>
		/// Uses Equals alone, so boxed 1 and 1.0 differ here, unlike Boo's runtime, which promotes
		/// numbers first.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs) => lhs == null ? rhs == null : lhs.Equals(rhs);
	}
}
