/*
 * Json.NET converter that stores a BitArray as one JSON string of boolean texts joined by a
 * string-table separator. Reading splits that string on commas and parses each piece back into a
 * bit.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Linq;

namespace App.Shell
{
	public class BitArrayConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(BitArray);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			BitArray bitArray = (BitArray)value;
			// Each bit becomes "True" or "False", so bits 1,0 are written as "True", the
			// separator, then "False".
			string text = string.Join(App.Strings.StringTable.v(), bitArray.Cast<bool>().Select(delegate(bool bit)
			{
				return bit.ToString();
			}).ToArray<string>());
			writer.WriteValue(text);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			string text = (string)reader.Value;
			// Each piece must parse as a boolean, ignoring case; any other piece, including an
			// empty one, makes bool.Parse throw FormatException.
			BitArray bitArray = new BitArray((from e in text.Split(new char[]
			{
				','
			})
			select bool.Parse(e)).ToArray<bool>());
			return bitArray;
		}
	}
}
