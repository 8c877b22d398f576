using System;
using UnityEngine;

namespace Vellatix
{
/// <summary>
///   Base for field attribute to display control
/// </summary>
#pragma warning disable 618
[AttributeUsage(AttributeTargets.Field)]
public class FieldValidationAttribute : Attribute
{
}

/// <summary>
///   Mark the serialized field that it must be not empty
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class NotEmptyFiledAttribute : FieldValidationAttribute
{
}

/// <summary>
///   Mark the serialized field that it must be not null
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class NotNullFieldAttribute : FieldValidationAttribute
{
}

/// <summary>
///   Param of specified type generates content in Editor
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class PolymorphValueAttribute : FieldValidationAttribute
{
    public readonly Type type;

    public PolymorphValueAttribute(Type type)
    {
        this.type = type;
    }
}
}
