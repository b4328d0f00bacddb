using System;

namespace Hive.Application
{
	/// <summary>
	/// Shows the field only in profiles of the given type; it may be used several times on a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class AppProfileFilterAttribute : Attribute
	{
		public Type ProfileType { get; set; }
	}

	/// <summary>
	/// Names a profile class as the editor lists it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AppProfileEntryAttribute : Attribute
	{
		public AppProfileEntryAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// Draws a bool field as a toggle with its label on the left.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ToggleLeftAttribute : Attribute
	{
		public ToggleLeftAttribute(string label = null)
		{
			Label = label;
		}

		public string Label { get; private set; }
	}
}
