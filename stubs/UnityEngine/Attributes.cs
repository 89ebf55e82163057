// Stand-in for the Unity engine: the serialization, inspector and component attributes the code carries.
using System;

namespace UnityEngine
{
	public sealed partial class SerializeField : Attribute { }   // no target limit: the engine's own takes it on properties too
	public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteAlways : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class SharedBetweenAnimatorsAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class SelectionBaseAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { this.m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { this.m_Type0 = requiredComponent; this.m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { this.m_Type0 = requiredComponent; this.m_Type1 = requiredComponent2; this.m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { this.componentMenu = menuName; }
		public AddComponentMenu(string menuName, int order) { this.componentMenu = menuName; this.componentOrder = order; }
		public string componentMenu { get; }
		public int componentOrder { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
		public string fileName { get; set; }
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed partial class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { this.menuItem = itemName; }
		/// <summary>
		/// In this stub the isValidateFunction and priority arguments are discarded and only
		/// menuItem is stored. Unity's ContextMenu also keeps them in its validate and priority
		/// fields.
		/// </summary>
		public ContextMenu(string itemName, bool isValidateFunction) { this.menuItem = itemName; }
		public ContextMenu(string itemName, bool isValidateFunction, int priority) { this.menuItem = itemName; }
		public readonly string menuItem;
	}
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed partial class ContextMenuItemAttribute : Attribute { public ContextMenuItemAttribute(string name, string function) { } }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract partial class PropertyAttribute : Attribute { public int order { get; set; } }
	public sealed partial class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public sealed partial class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { this.height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
	public sealed partial class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public sealed partial class MinAttribute : PropertyAttribute { public readonly float min; public MinAttribute(float min) { this.min = min; } }
	public sealed partial class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed partial class TextAreaAttribute : PropertyAttribute { public readonly int minLines = 3, maxLines = 3; public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; } }
	public sealed partial class MultilineAttribute : PropertyAttribute { public readonly int lines = 3; public MultilineAttribute() { } public MultilineAttribute(int lines) { this.lines = lines; } }
	public sealed partial class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool showAlpha) { } public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
}
