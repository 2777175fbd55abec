// Stand-in for the native-size number types of the macOS .NET bindings (System.nfloat, System.nint, System.NMath).
namespace System
{
	public readonly struct nfloat : IEquatable<nfloat>
	{
		readonly double v;
		nfloat(double value) { v = value; }
		public static implicit operator nfloat(int value) => new nfloat(value);
		public static implicit operator nfloat(float value) => new nfloat(value);
		public static explicit operator nfloat(double value) => new nfloat(value);
		public static implicit operator double(nfloat value) => value.v;
		public static explicit operator float(nfloat value) => (float)value.v;
		public static explicit operator int(nfloat value) => (int)value.v;
		public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
		public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
		public static nfloat operator -(nfloat a) => new nfloat(-a.v);
		public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
		public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
		public static bool operator <(nfloat a, nfloat b) => a.v < b.v;
		public static bool operator >(nfloat a, nfloat b) => a.v > b.v;
		public static bool operator <=(nfloat a, nfloat b) => a.v <= b.v;
		public static bool operator >=(nfloat a, nfloat b) => a.v >= b.v;
		public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
		public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;
		public bool Equals(nfloat other) => v == other.v;
		public override bool Equals(object obj) => obj is nfloat other && Equals(other);
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}

	/// <summary>
	/// Only conversions are defined here, unlike the .NET binding's nint, which also has arithmetic
	/// and comparison operators.
	/// </summary>
	public readonly struct nint
	{
		readonly long v;
		nint(long value) { v = value; }
		public static implicit operator nint(int value) => new nint(value);
		public static explicit operator nint(nfloat value) => new nint((long)(double)value);
		public static implicit operator long(nint value) => value.v;
		public static explicit operator int(nint value) => (int)value.v;
		public override string ToString() => v.ToString();
	}

	public static class NMath
	{
		public static nfloat Min(nfloat a, nfloat b) => a < b ? a : b;
	}
}
