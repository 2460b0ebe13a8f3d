/*
 * Shared types for the LitJson serializer: the JsonType tag for values, exporter and importer
 * delegate shapes, each in an untyped internal form and a generic public form, per-member
 * reflection metadata, and a wrapper factory delegate.
 */
using System;
using System.Reflection;

namespace LitJson
{
	internal enum Condition
	{
		InArray = 0,
		InObject = 1,
		NotAProperty = 2,
		Property = 3,
		Value = 4
	}

	internal delegate void ExporterFunc(object obj, JsonWriter writer);

	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

	internal delegate object ImporterFunc(object input);

	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	/// <summary>
	/// None is 0, so a default JsonType means no type has been set.
	/// </summary>
	public enum JsonType
	{
		None = 0,
		Object = 1,
		Array = 2,
		String = 3,
		Int = 4,
		Long = 5,
		Double = 6,
		Float = 7,
		Boolean = 8
	}

	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool IsField;
		public Type Type;
	}

	public delegate IJsonWrapper WrapperFactory();
}
