/*
 * Writes a string cell value from a named column into a field of a target object, which may sit
 * inside nested objects. SetColumnField asks FindColumnField for the chain of fields from the
 * target's type down to the matching field. It creates any missing objects along that chain and
 * hands the innermost object to SetFieldValue. SetFieldValue converts the string through
 * ConvertFrom and ParseValue into the field's type, then writes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Enums;
using UnityEngine;
using Enum = System.Enum;

namespace Pelsara.Framework.Sheets
{
	public static class ColumnUtility
	{
		private static object ConvertFrom(string stringValue, Type t, Type[] allowedEnumTypes)
		{
			if (t.IsArray)
			{
				// Array cells are split on spaces, commas, tabs and line breaks, and empty pieces
				// are dropped, so "1, 2,3" becomes three elements, each parsed as the element
				// type.
				string[] substrings = stringValue.Split(new char[] { ' ', ',', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				Array newArray = Array.CreateInstance(t.GetElementType(), substrings.Length);
				for (int i = 0; i < substrings.Length; i++)
					newArray.SetValue(ParseValue(substrings[i], t.GetElementType(), allowedEnumTypes), i);

				return newArray;
			}
			else
				return ParseValue(stringValue, t, allowedEnumTypes);
		}

		private static object ParseValue(string stringValue, Type t, Type[] allowedEnumTypes)
		{
			// Nullable targets go to NullableConverter; other value types given an empty cell get
			// their default, so "" for int yields 0.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				var conv = new NullableConverter(t);
				return conv.ConvertFrom(stringValue);
			}
			else if (t.IsValueType && string.IsNullOrEmpty(stringValue))
				return Activator.CreateInstance(t);
			else if (t == typeof(float) && stringValue.EndsWith("%"))
			{
				float identityAccuracy;
				// "50%" becomes 0.5 and is turned back into a string for Convert.ChangeType at the
				// end. The assignment inside the condition strips "%" even when parsing fails.
				if (float.TryParse(stringValue = stringValue.Substring(0, stringValue.Length - 1), out identityAccuracy))
				{
					float percent = identityAccuracy / 100f;
					stringValue = percent.ToString();
				}
			}
			else if (t == typeof(DateTimeUnity))
			{
				return new DateTimeUnity(stringValue);
			}
			else if (typeof(EnumItem).IsAssignableFrom(t))
			{
				if (string.IsNullOrEmpty(stringValue))
					return null;

				List<EnumItem> allItems;
				// For plain EnumItem, or when allowed types are given, names are matched
				// case-sensitively across every registered enum and filtered by item type.
				// Otherwise names are matched case-insensitively within the one enum that owns t.
				// Exactly one match must remain, or an exception is thrown.
				if (t == typeof(EnumItem) || allowedEnumTypes != null)
				{
					allItems = new List<EnumItem>(EnumRegistry.Enums.SelectMany(e => e.Cast<EnumItem>().Where(i => i.Name.Equals(stringValue) && (allowedEnumTypes == null || Array.IndexOf(allowedEnumTypes, i.GetType()) >= 0))));
				}
				else
				{
					Type baseType = Pelsara.Framework.Enums.Enum.GetEnumTypeByItemType(t);
					Pelsara.Framework.Enums.Enum enumValue = EnumRegistry.GetEnum(baseType);
					allItems = new List<EnumItem>();
					for (int i = 0; i < enumValue.Count; i++)
					{
						EnumItem item = enumValue[i];
						if (!item.Name.Equals(stringValue, StringComparison.OrdinalIgnoreCase))
							continue;

						allItems.Add(item);
					}
				}
				if (allItems.Count > 1)
					throw new ArgumentOutOfRangeException("Multiple items with the same value: " + stringValue + " of type " + t.Name);
				if (allItems.Count == 0)
					throw new ArgumentOutOfRangeException("Unknown enum item: " + stringValue + " of type " + t.Name);

				return allItems[0];
			}
			else if (t.IsEnum)
				return Enum.Parse(t, stringValue.Replace(" ", string.Empty), true);

			return Convert.ChangeType(stringValue, t);
		}

		private static void SetFieldValue(object target, FieldInfo field, object value)
		{
			// Looks up a property with the field's name, ignoring case; if it is writable, its
			// setter is used instead of the raw field. The value is still converted to the field's
			// type.
			PropertyInfo propertyInfo = target.GetType().GetProperty(field.Name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			AllowedEnumTypesAttribute enumAttribute = (AllowedEnumTypesAttribute)field.GetCustomAttributes(typeof(AllowedEnumTypesAttribute), false).FirstOrDefault();
			Type[] allowedEnumTypes = null;
			if (enumAttribute != null)
				allowedEnumTypes = enumAttribute.Types;
			
			// A value that is not a string arrives here as null.
			value = ConvertFrom(value as string, field.FieldType, allowedEnumTypes);

			if (propertyInfo != null && propertyInfo.CanWrite)
				propertyInfo.SetValue(target, value, null);
			else
				field.SetValue(target, value);
		}

		/// <summary>
		/// Fields carrying a ColumnAttribute match on its Name. Class-typed fields without the
		/// attribute are searched recursively only if marked SerializeField; a hit there is
		/// prepended, so fieldPath runs from outermost to innermost. If nothing matches, a field
		/// named like the column, ignoring case, is accepted at each level. On failure nothing is
		/// added.
		/// </summary>
		public static bool FindColumnField(Type targetType, string columnName, List<FieldInfo> fieldPath)
		{
			FieldInfo[] fields = targetType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			int i;
			for (i = 0; i < fields.Length; i++)
			{
				object[] attributes = fields[i].GetCustomAttributes(typeof(ColumnAttribute), true);
				if (attributes.Length > 0)
				{
					ColumnAttribute attribute = (ColumnAttribute)attributes[0];
					if (attribute.Name == columnName)
					{
						fieldPath.Add(fields[i]);
						return true;
					}
				}
				else if (fields[i].FieldType.IsClass)
				{
					if (fields[i].GetCustomAttributes(typeof(SerializeField), true).Length == 0)
						continue;

					if (FindColumnField(fields[i].FieldType, columnName, fieldPath))
					{
						fieldPath.Insert(0, fields[i]);
						return true;
					}
				}
			}

			FieldInfo field = targetType.GetField(columnName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				fieldPath.Add(field);
				return true;
			}

			return false;
		}

		public static void SetColumnField(object targetObject, object previousRowObject, string columnName, string value)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			if (FindColumnField(targetObject.GetType(), columnName, fields))
			{
				FieldInfo lastField = fields.Last();
				var column = (ColumnAttribute)lastField.GetCustomAttributes(typeof(ColumnAttribute), false).FirstOrDefault();
				// An empty primary-key cell repeats the value from previousRowObject, which must
				// then be non-null. This lets rows after the first leave a shared key blank.
				if (column != null && column.IsPrimaryKey && string.IsNullOrEmpty(value))
					lastField.SetValue(targetObject, lastField.GetValue(previousRowObject));
				else
				{
					// Walks every field but the last, building missing intermediates with their
					// parameterless constructor and moving targetObject inward, so the final write
					// lands on the innermost object.
					for (int i = 0; i < fields.Count - 1; i++)
					{
						object parent = fields[i].GetValue(targetObject);
						if (parent == null)
						{
							parent = Activator.CreateInstance(fields[i].FieldType);
							fields[i].SetValue(targetObject, parent);
						}
						targetObject = parent;
					}

					SetFieldValue(targetObject, lastField, value);
				}
			}
		}
	}
}
