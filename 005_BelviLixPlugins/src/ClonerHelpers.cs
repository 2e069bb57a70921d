using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters;

namespace BelviLix.Plugins
{
	#region ClonerHelpers

	/// <summary>
	/// Gathers fields from a type and all its base classes, since GetFields alone does not return
	/// private fields of base classes.
	/// </summary>
	static class ClonerHelpers
	{
		public static FieldInfo[] GetFieldInfosIncludingBaseClasses(Type type, BindingFlags bindingFlags)
		{
			FieldInfo[] fieldInfos = type.GetFields(bindingFlags);

			// If this class doesn't have a base, don't waste any time
			if (type.BaseType == typeof(object))
			{
				return fieldInfos;
			}
			else
			{   // Otherwise, collect all types up to the furthest base class
				List<FieldInfo> fieldInfoList = new List<FieldInfo>(fieldInfos);
				while (type.BaseType != typeof(object))
				{
					type = type.BaseType;
					fieldInfos = type.GetFields(bindingFlags);

					// Look for fields we haven't seen before
					for (int i = 0; i < fieldInfos.Length; i++)
					{
						bool found = false;
						for (int j = 0; j < fieldInfoList.Count; j++)
						{
							// Matching on declaring type and name avoids adding a field twice when
							// a base type's fields were already returned for the derived type.
							if (fieldInfoList[j].DeclaringType == fieldInfos[i].DeclaringType &&
								fieldInfoList[j].Name == fieldInfos[i].Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							fieldInfoList.Add(fieldInfos[i]);
						}
					}
				}
				return fieldInfoList.ToArray();
			}
		}
	}
	#endregion
}
