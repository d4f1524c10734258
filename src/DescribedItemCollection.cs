/*
 * Holds Choice items for display in a property grid. As an ICustomTypeDescriptor it exposes each
 * item as its own read-only property through ItemPropertyDescriptor, while the other descriptor
 * members fall back to the standard TypeDescriptor answers.
 */
using System;
using System.Collections;
using System.ComponentModel; using Ngene;

[TypeConverter(typeof(ExpandableSummaryConverter))]
internal class DescribedItemCollection : CollectionBase, ICustomTypeDescriptor
{
	public void AddItem(Choice item)
	{
		List.Add(item);
	}

	public void RemoveItem(Choice item)
	{
		List.Remove(item);
	}

	public Choice this[int index] => (Choice)List[index];

	public string GetClassName()
	{
		// noCustomTypeDesc: true makes TypeDescriptor skip this class's custom descriptor, so
		// these calls do not come back into these same methods.
		return TypeDescriptor.GetClassName(this, noCustomTypeDesc: true);
	}

	public AttributeCollection GetAttributes()
	{
		return TypeDescriptor.GetAttributes(this, noCustomTypeDesc: true);
	}

	public string GetComponentName()
	{
		return TypeDescriptor.GetComponentName(this, noCustomTypeDesc: true);
	}

	public TypeConverter GetConverter()
	{
		return TypeDescriptor.GetConverter(this, noCustomTypeDesc: true);
	}

	public EventDescriptor GetDefaultEvent()
	{
		return TypeDescriptor.GetDefaultEvent(this, noCustomTypeDesc: true);
	}

	public PropertyDescriptor GetDefaultProperty()
	{
		return TypeDescriptor.GetDefaultProperty(this, noCustomTypeDesc: true);
	}

	public object GetEditor(Type editorBaseType)
	{
		return TypeDescriptor.GetEditor(this, editorBaseType, noCustomTypeDesc: true);
	}

	public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
	{
		return TypeDescriptor.GetEvents(this, attributes, noCustomTypeDesc: true);
	}

	public EventDescriptorCollection GetEvents()
	{
		return TypeDescriptor.GetEvents(this, noCustomTypeDesc: true);
	}

	public object GetPropertyOwner(PropertyDescriptor pd)
	{
		return this;
	}

	public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
	{
		// The attribute filter is ignored, so every item is returned.
		return GetProperties();
	}

	public PropertyDescriptorCollection GetProperties()
	{
		// Builds a new descriptor for each item on every call. Each descriptor keeps only an
		// index, so removing an item shifts which item later indices point to.
		PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);
		for (int i = 0; i < List.Count; i++)
		{
			ItemPropertyDescriptor descriptor = new ItemPropertyDescriptor(this, i);
			propertyDescriptorCollection.Add(descriptor);
		}
		return propertyDescriptorCollection;
	}
}
