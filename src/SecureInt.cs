/*
 * Keeps an int together with cross-check values so that a change to its stored fields can be
 * detected. The constructor stores the value, a random number, their sum as a long, the value's
 * decimal text, and the Encrypt result of that text followed by the random digits. GetValue
 * returns value when isValid's sum and text checks agree. Otherwise it recovers the number from
 * the encrypted string, and throws SecureIntException if that also fails to match. Every operator
 * returns a new SecureInt, and comparisons return false when either side is invalid.
 */
using System;
using UnityExtensions;

[System.Serializable]
public class SecureInt : System.IComparable, IComparable<SecureInt>
{
	readonly int value;
	int randomValue;
	/// <summary>
	/// Stored as a long so randomValue + value cannot overflow. For example, randomValue 2147483000
	/// plus value 1000 gives 2147484000, which is above int.MaxValue.
	/// </summary>
	long checkValue;
	string valueString;
	string hashedString;

	/// <summary>
	/// Initializes a new instance of the <see cref="SecureInt"/> class.
	/// </summary>
	/// <param name="value">Value.</param>
	public SecureInt(int value)
	{
		this.value = value;

		System.Random randomSource = new System.Random(DateTime.Now.Millisecond);
		randomValue = randomSource.Next();
		checkValue = (long)randomValue + value;
		valueString = value.ToString();
		// For value 42 and random 7, the string to encrypt is "427". retrieveOriginalValue later
		// splits it using the length of the random digits.
		hashedString = valueString + randomValue.ToString();
		hashedString = hashedString.Encrypt();
	}

	bool isValid()
	{
		// Valid only when both cross-checks agree with value: the stored sum minus the random
		// number, and the stored decimal text.
		if ((checkValue - randomValue != value) || !value.ToString().Equals(valueString))
		{
			return false;
		}
		return true;
	}

	int retrieveOriginalValue()
	{
		string decryptedString = hashedString.Decrypt();
		// Takes the random digits from the end using their current length; "427" with randomValue
		// 7 gives the tail "7" and the head "42". If randomValue itself was changed, the tail no
		// longer matches and the exception is thrown.
		string randomValueString = decryptedString.Substring(decryptedString.Length - randomValue.ToString().Length);
		if (randomValue.ToString().Equals(randomValueString))
		{
			return System.Convert.ToInt32(decryptedString.Substring(0, decryptedString.Length - randomValue.ToString().Length));
		}
		throw new SecureIntException("Tampered SecureInt. Unable to retrieve original value.");
	}

	#region Integer operators

	public static implicit operator SecureInt(int integer)
	{
		return new SecureInt(integer);
	}

	public static implicit operator int(SecureInt integer)
	{
		// A null SecureInt converts to 0 instead of throwing.
		if(ReferenceEquals(integer, null)) return 0;
		return integer.GetValue();
	}

	/// <summary>
	/// Returns a fresh instance with new random data; the operand is left unchanged.
	/// </summary>
	public static SecureInt operator ++(SecureInt integer)
	{
		return new SecureInt(integer.GetValue() + 1);
	}

	public static SecureInt operator --(SecureInt integer)
	{
		return new SecureInt(integer.GetValue() - 1);
	}

	public static SecureInt operator -(SecureInt integer)
	{
		return new SecureInt(-integer.GetValue());
	}
	#endregion

	#region SecureInt operators
	/// <summary>
	/// Each operand goes through GetValue, which may throw SecureIntException. Int arithmetic wraps
	/// on overflow in an unchecked build, and division or modulo by zero throws
	/// DivideByZeroException.
	/// </summary>
	public static SecureInt operator +(SecureInt one, SecureInt two)
	{
		return new SecureInt(one.GetValue() + two.GetValue());
	}

	public static SecureInt operator -(SecureInt one, SecureInt two)
	{
		return new SecureInt(one.GetValue() - two.GetValue());
	}

	public static SecureInt operator *(SecureInt one, SecureInt two)
	{
		return new SecureInt(one.GetValue() * two.GetValue());
	}

	public static SecureInt operator /(SecureInt one, SecureInt two)
	{
		return new SecureInt(one.GetValue() / two.GetValue());
	}

	public static SecureInt operator %(SecureInt one, SecureInt two)
	{
		return new SecureInt(one.GetValue() % two.GetValue());
	}

	public static bool operator ==(SecureInt one, SecureInt two)
	{
		// Two nulls are equal and one null is not. Otherwise both sides must be valid and hold the
		// same value.
		if(ReferenceEquals(one, null) || ReferenceEquals(two, null)) return ReferenceEquals(one, two);
		return one.isValid() && two.isValid() && one.value == two.value;
	}

	public static bool operator !=(SecureInt one, SecureInt two)
	{
		if(ReferenceEquals(one, null) || ReferenceEquals(two, null)) return !ReferenceEquals(one, two);
		// An invalid operand makes both == and != return false.
		return one.isValid() && two.isValid() && one.value != two.value;
	}

	public static bool operator >=(SecureInt one, SecureInt two)
	{
		// Ordering compares the stored value fields directly, and any invalid side makes the
		// result false.
		return one.isValid() && two.isValid() && one.value >= two.value;
	}

	public static bool operator <=(SecureInt one, SecureInt two)
	{
		return one.isValid() && two.isValid() && one.value <= two.value;
	}

	public static bool operator >(SecureInt one, SecureInt two)
	{
		return one.isValid() && two.isValid() && one.value > two.value;
	}

	public static bool operator <(SecureInt one, SecureInt two)
	{
		return one.isValid() && two.isValid() && one.value < two.value;
	}
	
	#endregion

	#region Integer operators
	public static SecureInt operator +(SecureInt one, int two)
	{
		return new SecureInt(one.GetValue() + two);
	}

	public static SecureInt operator -(SecureInt one, int two)
	{
		return new SecureInt(one.GetValue() - two);
	}

	public static SecureInt operator *(SecureInt one, int two)
	{
		return new SecureInt(one.GetValue() * two);
	}

	public static SecureInt operator /(SecureInt one, int two)
	{
		return new SecureInt(one.GetValue() / two);
	}

	public static SecureInt operator %(SecureInt one, int two)
	{
		return new SecureInt(one.GetValue() % two);
	}

	public static bool operator ==(SecureInt one, int two)
	{
		return one.isValid() && one.value == two;
	}

	public static bool operator !=(SecureInt one, int two)
	{
		return one.isValid() && one.value != two;
	}

	public static bool operator >=(SecureInt one, int two)
	{
		return one.isValid() && one.value >= two;
	}

	public static bool operator <=(SecureInt one, int two)
	{
		return one.isValid() && one.value <= two;
	}

	public static bool operator >(SecureInt one, int two)
	{
		return one.isValid() && one.value > two;
	}

	public static bool operator <(SecureInt one, int two)
	{
		return one.isValid() && one.value < two;
	}
	#endregion

	/// <summary>
	/// Gets the unobfuscated value of this SecureInt.
	/// </summary>
	/// <returns>The value.</returns>
	public int GetValue()
	{
		// Uses value directly when the cross-checks agree; otherwise it falls back to the
		// encrypted copy.
		if (isValid())
		{
			return value;
		}
		return retrieveOriginalValue();
	}

	/// <summary>
	/// Check equivalency with an object.
	/// </summary>
	/// <param name="obj">Object to check equivalency with.</param>
	public override bool Equals(object obj)
	{
		// Only a SecureInt can be equal, so a boxed int argument returns false.
		SecureInt si = obj as SecureInt;
		if (ReferenceEquals(si, null))
		{
			return false;
		}
		if (!isValid() || !si.isValid())
		{
			return false;
		}
		return value == si.value;
	}

	/// <summary>
	/// Check equivalency with a SecureInt.
	/// </summary>
	/// <param name="other">SecureInt to check equivalency with.</param>
	public bool Equals(SecureInt other)
	{
		if(ReferenceEquals(other, null)) return false;
        if (!isValid() || !other.isValid())
        {
            return false;
        }
        return value == other.value;
	}

	/// <summary>
	/// Compare this SecureInt with an object.
	/// </summary>
	/// <param name="obj">Object to compare with.</param>
	public int CompareTo(object obj)
    {
		// Null and non-SecureInt arguments both return 1, which sorts this instance after them.
		if (obj == null)
		{
			return 1;
		}
		SecureInt si = obj as SecureInt;
		if (ReferenceEquals(si, null))
		{
			return 1;
		}
		if (obj is SecureInt)
		{
			if (value < si.value)
			{
				return -1;
			}
			if (value > si.value)
			{
				return 1;
			}
			return 0;
		}
		throw new ArgumentException("Argument must be SecureInt");
	}

	/// <summary>
	/// Compare this SecureInt with another SecureInt.
	/// </summary>
	/// <param name="other">SecureInt to compare with.</param>
	public int CompareTo(SecureInt other)
	{
		// Compares the stored value fields, and a null argument sorts first.
		if (ReferenceEquals(other, null))
		{
			return 1;
		}
		if (value < other.value)
		{
			return -1;
		}
		if (value > other.value)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Gets the hash code.
	/// </summary>
	public override int GetHashCode()
	{
		// Equal values give equal hash codes, which stays consistent with Equals.
		return value;
	}

	/// <summary>
	/// Gives a string representation of this SecureInt.
	/// </summary>
	public override string ToString()
	{
		// An invalid instance prints as an empty string instead of its value.
		if (isValid())
		{
			return value.ToString();
		}
		return "";
	}
}

/// <summary>
/// SecureInt exceptions.
/// </summary>
public class SecureIntException : Exception
{
	public SecureIntException()
			: base()
	{
	}

	public SecureIntException(string message)
			: base(message)
	{
	}

	public SecureIntException(string message, Exception inner)
			: base(message, inner)
	{
	}
}
