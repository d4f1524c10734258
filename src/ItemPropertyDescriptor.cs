/*
 * Read-only grid property for one position in a DescribedItemCollection. Every member looks the
 * item up by index at call time, so the index must stay in range.
 */
using System;
using System.ComponentModel; using Ngene;

[TypeConverter(typeof(ExpandableTextConverter))]
internal class ItemPropertyDescriptor : PropertyDescriptor
{
	private DescribedItemCollection collection;

	private int index = -1;

	public override AttributeCollection Attributes => new AttributeCollection(null);

	public override Type ComponentType => collection.GetType();

	/// <summary>
	/// The display name and the description both come from the item's b().
	/// </summary>
	public override string DisplayName => collection[index].b();

	public override string Description => collection[index].b();

	public override bool IsReadOnly => true;

	/// <summary>
	/// Name is a StringTable prefix followed by the index, matching the name given to the base
	/// constructor.
	/// </summary>
	public override string Name => StringTable.a(51667) + index;

	public override Type PropertyType => collection[index].GetType();

	public ItemPropertyDescriptor(DescribedItemCollection collection, int index)
		: base(StringTable.a(51667) + index, null)
	{
		this.collection = collection;
		this.index = index;
	}

	public override bool CanResetValue(object component)
	{
		return true;
	}

	public override object GetValue(object component)
	{
		return collection[index];
	}

	public override void ResetValue(object component)
	{
	}

	public override bool ShouldSerializeValue(object component)
	{
		return true;
	}

	/// <summary>
	/// Does nothing, in line with IsReadOnly returning true.
	/// </summary>
	public override void SetValue(object component, object value)
	{
	}
}
