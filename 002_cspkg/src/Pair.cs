/*
 * A mutable generic two-value holder with value equality, so it can serve as a dictionary or set
 * key. Equality and hashing use the default comparer for each type argument.
 */
using System;
using System.Collections.Generic;

public sealed class Pair<TFirst, TSecond> : IEquatable<Pair<TFirst, TSecond>>
{
	// Fields
	public TFirst first;        // public field
	public TSecond second;      // public field

	// Constructors
	public Pair()
	{
	}

	public Pair(TFirst first, TSecond second)
	{
		this.first = first;
		this.second = second;
	}

	// Methods
	public bool Equals(Pair<TFirst, TSecond> other)
	{
		// A null other, or a non-Pair passed through Equals(object), compares as unequal.
		if (other == null)
			return false;
		return (EqualityComparer<TFirst>.Default.Equals(this.first, other.first) &&
				EqualityComparer<TSecond>.Default.Equals(this.second, other.second));
	}

	public override bool Equals(object o)
	{
		return (this.Equals(o as Pair<TFirst, TSecond>));
	}

	public override int GetHashCode()
	{
		// Combines the two hashes, so hashes 2 and 5 give 2*37+5 = 79.
		return EqualityComparer<TFirst>.Default.GetHashCode(this.first) * 37 + EqualityComparer<TSecond>.Default.GetHashCode(this.second);
	}
}
