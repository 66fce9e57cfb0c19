using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Base of a class-based enum: each instance has a value and a lowercase name, and the instances
/// a subclass declares as static fields are its members, listed by All and found by name by Parse.
/// </summary>
[System.Serializable]
public abstract class EnumBase<TEnum, TValue> where TEnum : EnumBase<TEnum, TValue>
{
	private static readonly List<TEnum> members = new List<TEnum>();

	public TValue Value { get; private set; }
	public string Name { get; private set; }

	protected EnumBase()
	{
	}

	protected EnumBase(TValue value, string name)
	{
		Value = value;
		Name = name;
		members.Add((TEnum)this);
	}

	/// <summary>
	/// Every member of TEnum, in declaration order.
	/// </summary>
	public static IEnumerable<TEnum> All
	{
		get
		{
			RuntimeHelpers.RunClassConstructor(typeof(TEnum).TypeHandle);
			return members;
		}
	}

	/// <summary>
	/// The member with that name; null when there is none.
	/// </summary>
	public static TEnum Parse(string name)
	{
		foreach (TEnum member in All)
		{
			if (member.Name == name)
			{
				return member;
			}
		}
		return null;
	}

	public override string ToString()
	{
		return Name;
	}
}
