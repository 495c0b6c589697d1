using System;

/// <summary>
/// Marks a field for the editor's reflection inspector (editor tooling only).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReflectionGUIFieldAttribute : Attribute
{
}
