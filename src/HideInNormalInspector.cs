using System;

/// <summary>
/// Marks a public field the inspector hides; it has no effect at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HideInNormalInspector : Attribute
{
}
