/*
 * Marks a field or method with a Type, kept in enumType, for a Unity property drawer to read.
 */
using UnityEngine;
using System;

[AttributeUsage (AttributeTargets.Field | AttributeTargets.Method)]
public class EnumActionAttribute: PropertyAttribute
{
	public Type enumType;

	public EnumActionAttribute(Type enumType)
	{
		this.enumType = enumType;
	}
}
