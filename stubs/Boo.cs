// Small working replacement for the parts of the Boo and UnityScript runtimes that the game's
// scripts (converted from UnityScript) call. Own code, written from those calls.
using System;
using System.Collections;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class DuckTypedAttribute : Attribute { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Equality as the converted scripts mean it: engine objects that were destroyed equal null, numbers compare by value.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
				return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object) && (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object);
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is IConvertible && rhs is IConvertible && IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte || o is decimal; }

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static Array AddArrays(Type resultingElementType, Array lhs, Array rhs)
		{
			Array result = Array.CreateInstance(resultingElementType, lhs.Length + rhs.Length);
			Array.Copy(lhs, 0, result, 0, lhs.Length);
			Array.Copy(rhs, 0, result, lhs.Length, rhs.Length);
			return result;
		}

		public static bool op_Equality(Array lhs, Array rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs.Length != rhs.Length) return false;
			for (int i = 0; i < lhs.Length; i++)
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i))) return false;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable array: a list of objects.</summary>
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(IEnumerable items)
		{
			foreach (object item in items) InnerList.Add(item);
		}

		public static implicit operator Array(object[] items) { return new Array(items); }

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				// As in JavaScript, writing past the end grows the array (the gap holds nulls).
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int length { get { return InnerList.Count; } }

		public void Add(object value) { InnerList.Add(value); }

		public object Shift()
		{
			if (InnerList.Count == 0) return null;
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		public object shift() { return Shift(); }
	}
}
