// Replacement for the Boo runtime's Boo.Lang.Runtime.RuntimeServices: the late-bound helpers (loose equality, string +, coercion, unboxing, truth) that decompiled UnityScript calls.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A user-defined operator found for a pair of operand types (null when the pair has none).
		private static readonly ConcurrentDictionary<(Type, Type, string), MethodInfo> operators = new ConcurrentDictionary<(Type, Type, string), MethodInfo>();

		/// <summary>UnityScript's ==: same object, numbers of any boxed type by value, user-defined == of either operand (this is how an engine
		/// object that was destroyed can equal null), else Equals.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}
			if (IsNumeric(lhs) && IsNumeric(rhs))
			{
				return NumericEquals(lhs, rhs);
			}
			if (lhs is string && rhs is string)
			{
				return string.Equals((string)lhs, (string)rhs);
			}
			MethodInfo op = FindOperator("op_Equality", lhs, rhs);
			if (op != null)
			{
				return (bool)op.Invoke(null, new object[] { lhs, rhs });
			}
			if (lhs == null || rhs == null)
			{
				return false;
			}
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, ToText(rhs));
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(ToText(lhs), rhs);
		}

		/// <summary>Converts value to toType the way UnityScript's implicit conversions do: instances pass through, numbers convert between
		/// boxed types, anything becomes a string, user-defined implicit/explicit operators are used; otherwise the value is returned as it is
		/// (the caller's cast then fails, as in UnityScript).</summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType == null || toType == typeof(object) || toType.IsInstanceOfType(value))
			{
				return value;
			}
			MethodInfo op = FindConversion(value.GetType(), toType);
			if (op != null)
			{
				return op.Invoke(null, new object[] { value });
			}
			if (toType == typeof(string))
			{
				return ToText(value);
			}
			if ((IsNumeric(value) || value is bool) && (IsNumericType(toType) || toType == typeof(bool) || toType.IsEnum))
			{
				return ConvertNumber(value, toType);
			}
			return value;
		}

		public static int UnboxInt32(object value)
		{
			if (value is int)
			{
				return (int)value;
			}
			return (int)ConvertNumber(value, typeof(int));
		}

		public static float UnboxSingle(object value)
		{
			if (value is float)
			{
				return (float)value;
			}
			return (float)ConvertNumber(value, typeof(float));
		}

		public static bool UnboxBoolean(object value)
		{
			if (value is bool)
			{
				return (bool)value;
			}
			if (value is string)
			{
				bool parsed;
				if (bool.TryParse((string)value, out parsed))
				{
					return parsed;
				}
			}
			return (bool)ConvertNumber(value, typeof(bool));
		}

		/// <summary>UnityScript's truth of a value: null, false, 0 and "" are false; an object whose type has an implicit conversion to bool
		/// (an engine object) asks it; anything else is true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool)
			{
				return (bool)value;
			}
			if (value is string)
			{
				return ((string)value).Length > 0;
			}
			if (IsNumeric(value))
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			}
			MethodInfo op = FindConversion(value.GetType(), typeof(bool));
			if (op != null)
			{
				return (bool)op.Invoke(null, new object[] { value });
			}
			return true;
		}

		private static string ToText(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value is string)
			{
				return (string)value;
			}
			MethodInfo op = FindConversion(value.GetType(), typeof(string));
			if (op != null)
			{
				return (string)op.Invoke(null, new object[] { value });
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static bool IsNumeric(object value)
		{
			return value != null && IsNumericType(value.GetType());
		}

		private static bool IsNumericType(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !type.IsEnum;
				default:
					return false;
			}
		}

		private static bool IsFloating(object value)
		{
			return value is float || value is double || value is decimal;
		}

		private static bool NumericEquals(object lhs, object rhs)
		{
			if (IsFloating(lhs) || IsFloating(rhs))
			{
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			}
			if (lhs is ulong || rhs is ulong)
			{
				return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
			}
			return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) == Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
		}

		// Converts a boxed number, bool or enum (null gives the target's default) to a numeric, bool or enum type; fractions are truncated
		// toward zero as UnityScript's casts do.
		private static object ConvertNumber(object value, Type toType)
		{
			Type target = toType.IsEnum ? Enum.GetUnderlyingType(toType) : toType;
			object result;
			if (value == null)
			{
				result = Activator.CreateInstance(target);
			}
			else if (!(value is IConvertible))
			{
				throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType + ".");
			}
			else if (target == typeof(bool))
			{
				result = value is bool ? value : (object)(Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0);
			}
			else if (IsFloating(value) && target != typeof(float) && target != typeof(double) && target != typeof(decimal))
			{
				result = Convert.ChangeType(Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture)), target, CultureInfo.InvariantCulture);
			}
			else
			{
				result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			return toType.IsEnum ? Enum.ToObject(toType, result) : result;
		}

		// A public static op_Implicit/op_Explicit of either type converting from the value's type to toType.
		private static MethodInfo FindConversion(Type from, Type toType)
		{
			return operators.GetOrAdd((from, toType, "conversion"), key =>
			{
				foreach (Type owner in new[] { key.Item1, key.Item2 })
				{
					foreach (string name in new[] { "op_Implicit", "op_Explicit" })
					{
						foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
						{
							ParameterInfo[] ps = m.GetParameters();
							if (m.Name == name && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(key.Item1) && key.Item2.IsAssignableFrom(m.ReturnType))
							{
								return m;
							}
						}
					}
				}
				return null;
			});
		}

		// A public static binary operator of either operand's type that accepts both operands (a null operand fits any reference parameter).
		private static MethodInfo FindOperator(string name, object lhs, object rhs)
		{
			Type l = lhs == null ? null : lhs.GetType();
			Type r = rhs == null ? null : rhs.GetType();
			return operators.GetOrAdd((l ?? typeof(void), r ?? typeof(void), name), key =>
			{
				foreach (Type owner in new[] { l, r })
				{
					if (owner == null)
					{
						continue;
					}
					foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name == name && ps.Length == 2 && m.ReturnType == typeof(bool) && Fits(ps[0].ParameterType, l) && Fits(ps[1].ParameterType, r))
						{
							return m;
						}
					}
				}
				return null;
			});
		}

		private static bool Fits(Type parameter, Type argument)
		{
			return argument == null ? !parameter.IsValueType || Nullable.GetUnderlyingType(parameter) != null : parameter.IsAssignableFrom(argument);
		}
	}
}
