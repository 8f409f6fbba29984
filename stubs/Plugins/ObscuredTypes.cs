// Stands in for the Anti-Cheat Toolkit's obscured types: each holds its plain value (hiding it in memory is not
// needed) and, like them, converts implicitly both ways and formats like its value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IFormattable
	{
		/// <summary>
		/// The plain value is the only field, so serializing writes the number in clear; the
		/// toolkit's types instead keep an encrypted value with its key and offer methods to read
		/// or replace them.
		/// </summary>
		int value;

		ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt i) { return i.value + 1; }
		public static ObscuredInt operator --(ObscuredInt i) { return i.value - 1; }

		public override bool Equals(object obj) { return obj is ObscuredInt o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider = null) { return value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredLong : IFormattable
	{
		long value;

		ObscuredLong(long value) { this.value = value; }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.value; }

		public override bool Equals(object obj) { return obj is ObscuredLong o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider = null) { return value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredFloat : IFormattable
	{
		float value;

		ObscuredFloat(float value) { this.value = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.value; }

		public override bool Equals(object obj) { return obj is ObscuredFloat o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider = null) { return value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredBool
	{
		bool value;

		ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }

		public override bool Equals(object obj) { return obj is ObscuredBool o && value.Equals(o.value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
