/*
 * Marks fields whose string values vgLocalizedData.Dump adds to the tables.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class vgLocalizedStringAttribute : Attribute
{
}
