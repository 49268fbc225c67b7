// Replacement for Unity's old UnityScript runtime (UnityScript.Lang.Array and Extensions) that the
// scripts call.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly ArrayList items = new ArrayList();
		public void Clear() => items.Clear();
		public void Add(object value) => items.Add(value);
		public System.Array ToBuiltin(System.Type type) => items.ToArray(type);
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}
}
