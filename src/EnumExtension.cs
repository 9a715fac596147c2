using System;
using System.ComponentModel;
using System.Reflection;

/// <summary>
/// GetDescription gives the [Description] of an enum value, or its name when it has none.
/// </summary>
public static class EnumExtension
{
    public static string GetDescription(this Enum value)
    {
        FieldInfo field = value.GetType().GetField(value.ToString());
        DescriptionAttribute description = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
        return description == null ? value.ToString() : description.Description;
    }
}
