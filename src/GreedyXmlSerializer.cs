using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

/// <summary>
/// Writes an object as XML with every field, public and private, of its class and its bases (except
/// those marked [XmlIgnore]), each element naming its own type, so Deserialize needs no type.
/// Objects are built through their parameterless constructors, public or not.
/// </summary>
public class GreedyXmlSerializer
{
	private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public void Serialize(object obj, string filePath)
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.IndentChars = "\t";
		// Keeps \r in strings through the reader's line-end normalising.
		settings.NewLineHandling = NewLineHandling.Entitize;
		using(XmlWriter writer = XmlWriter.Create(filePath, settings)) {
			Write(writer, "object", obj);
		}
	}

	public object Deserialize(string xml)
	{
		return Read(XDocument.Parse(xml, LoadOptions.PreserveWhitespace).Root);
	}

	private void Write(XmlWriter writer, string name, object value)
	{
		writer.WriteStartElement(XmlConvert.EncodeLocalName(name));
		if(value == null) {
			writer.WriteAttributeString("null", "true");
		} else {
			Type type = value.GetType();
			writer.WriteAttributeString("type", type.FullName);
			if(IsText(type)) {
				writer.WriteString(ToText(value));
			} else if(value is IList) {
				foreach(object item in (IList)value) Write(writer, "item", item);
			} else {
				foreach(FieldInfo field in Fields(type)) Write(writer, field.Name, field.GetValue(value));
			}
		}
		writer.WriteEndElement();
	}

	private object Read(XElement element)
	{
		if((string)element.Attribute("null") == "true") return null;

		Type type = FindType((string)element.Attribute("type"));
		if(IsText(type)) return FromText(element.Value, type);

		if(type.IsArray) {
			List<XElement> items = new List<XElement>(element.Elements());
			System.Array array = System.Array.CreateInstance(type.GetElementType(), items.Count);
			for(int i = 0; i < items.Count; i++) array.SetValue(Read(items[i]), i);
			return array;
		}

		object obj = Activator.CreateInstance(type, true);
		if(obj is IList) {
			foreach(XElement item in element.Elements()) ((IList)obj).Add(Read(item));
			return obj;
		}

		// Fields missing from the file keep the constructor's values; elements of fields that no
		// longer exist are skipped. Same-named fields of a class and its base are matched in order.
		List<FieldInfo> fields = Fields(type);
		foreach(XElement child in element.Elements()) {
			string name = XmlConvert.DecodeName(child.Name.LocalName);
			int index = fields.FindIndex(f => f.Name == name);
			if(index < 0) continue;
			fields[index].SetValue(obj, Read(child));
			fields.RemoveAt(index);
		}
		return obj;
	}

	private static List<FieldInfo> Fields(Type type)
	{
		List<FieldInfo> fields = new List<FieldInfo>();
		for(Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) {
			foreach(FieldInfo field in t.GetFields(FIELD_FLAGS)) {
				if(!field.IsDefined(typeof(XmlIgnoreAttribute), false)) fields.Add(field);
			}
		}
		return fields;
	}

	private static bool IsText(Type type)
	{
		return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
	}

	private static string ToText(object value)
	{
		if(value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		if(value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
		if(value is DateTime) return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	private static object FromText(string text, Type type)
	{
		if(type == typeof(string)) return text;
		if(type.IsEnum) return Enum.Parse(type, text);
		if(type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	private static Type FindType(string name)
	{
		Type type = Type.GetType(name);
		if(type != null) return type;
		foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
			type = assembly.GetType(name);
			if(type != null) return type;
		}
		throw new TypeLoadException("GreedyXmlSerializer: unknown type " + name);
	}
}
