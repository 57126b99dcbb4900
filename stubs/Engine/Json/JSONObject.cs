// Stands in for the JSONObject script (the ArrayList version): a JSON value tree whose text is read and written by System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	// numbers JSON cannot hold are written as these strings and read back as numbers
	const string INFINITY = "INFINITY";
	const string NEGINFINITY = "NEGINFINITY";
	const string NaN = "NaN";

	public Type type = Type.NULL;
	public ArrayList list;
	public ArrayList keys = new ArrayList();
	public string str;
	public double n;
	public bool b;

	public JSONObject()
	{
		list = new FieldList(this);
	}

	public JSONObject(Type t) : this()
	{
		type = t;
	}

	// Reads a JSON text. Text that is not JSON gives a NULL value, as the original reader does.
	public JSONObject(string text) : this()
	{
		if (text == null || text.Trim().Length == 0)
			return;
		try
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(text, options))
			{
				Read(this, doc.RootElement);
			}
		}
		catch (JsonException)
		{
			Clear();
			Debug.Log("improper JSON formatting:" + text);
		}
	}

	static JSONObject MakeString(string val)
	{
		JSONObject obj = new JSONObject(Type.STRING);
		obj.str = val;
		return obj;
	}

	static JSONObject MakeNumber(double val)
	{
		JSONObject obj = new JSONObject(Type.NUMBER);
		obj.n = val;
		return obj;
	}

	static JSONObject MakeBool(bool val)
	{
		JSONObject obj = new JSONObject(Type.BOOL);
		obj.b = val;
		return obj;
	}

	static void Read(JSONObject obj, JsonElement e)
	{
		switch (e.ValueKind)
		{
		case JsonValueKind.Object:
			obj.type = Type.OBJECT;
			foreach (JsonProperty p in e.EnumerateObject())
			{
				JSONObject child = new JSONObject();
				Read(child, p.Value);
				obj.keys.Add(p.Name);
				obj.list.Add(child);
			}
			break;
		case JsonValueKind.Array:
			obj.type = Type.ARRAY;
			foreach (JsonElement item in e.EnumerateArray())
			{
				JSONObject child = new JSONObject();
				Read(child, item);
				obj.list.Add(child);
			}
			break;
		case JsonValueKind.String:
			string s = e.GetString();
			if (s == INFINITY) { obj.type = Type.NUMBER; obj.n = double.PositiveInfinity; }
			else if (s == NEGINFINITY) { obj.type = Type.NUMBER; obj.n = double.NegativeInfinity; }
			else if (s == NaN) { obj.type = Type.NUMBER; obj.n = double.NaN; }
			else { obj.type = Type.STRING; obj.str = s; }
			break;
		case JsonValueKind.Number:
			obj.type = Type.NUMBER;
			obj.n = e.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			obj.type = Type.BOOL;
			obj.b = e.GetBoolean();
			break;
		default:
			obj.type = Type.NULL;
			break;
		}
	}

	// Appends to an array; anything else becomes an array first.
	public void Add(JSONObject obj)
	{
		if (!obj)
			return;
		if (type != Type.ARRAY)
		{
			keys.Clear();
			type = Type.ARRAY;
		}
		list.Add(obj);
	}

	public void AddField(string name, bool val) { AddField(name, MakeBool(val)); }
	public void AddField(string name, float val) { AddField(name, MakeNumber(val)); }
	public void AddField(string name, int val) { AddField(name, MakeNumber(val)); }
	public void AddField(string name, string val) { AddField(name, MakeString(val)); }

	// Adds a named field; anything but an object becomes an object first (array items keep their places under "0", "1", ...).
	public void AddField(string name, JSONObject obj)
	{
		if (!obj)
			return;
		if (type != Type.OBJECT)
		{
			keys.Clear();
			if (type == Type.ARRAY)
			{
				for (int i = 0; i < list.Count; i++)
					keys.Add(i.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				list.Clear();
			}
			type = Type.OBJECT;
		}
		keys.Add(name);
		list.Add(obj);
	}

	public JSONObject GetField(string name)
	{
		int i = IndexOf(name);
		return i < 0 ? null : (JSONObject)list[i];
	}

	public bool HasField(string name)
	{
		return IndexOf(name) >= 0;
	}

	int IndexOf(string name)
	{
		if (type != Type.OBJECT)
			return -1;
		for (int i = 0; i < keys.Count && i < list.Count; i++)
		{
			if ((string)keys[i] == name)
				return i;
		}
		return -1;
	}

	public void Clear()
	{
		type = Type.NULL;
		list.Clear();
		keys.Clear();
		str = string.Empty;
		n = 0;
		b = false;
	}

	public JSONObject Copy()
	{
		return new JSONObject(ToString());
	}

	// Merges right into this value: fields are added or replaced, containers merged, a NULL value takes right whole.
	public void Merge(JSONObject obj)
	{
		MergeRecur(this, obj);
	}

	static void MergeRecur(JSONObject left, JSONObject right)
	{
		if (left.type == Type.NULL)
		{
			left.Absorb(right);
		}
		else if (left.type == Type.OBJECT && right.type == Type.OBJECT)
		{
			for (int i = 0; i < right.list.Count; i++)
			{
				string key = (string)right.keys[i];
				JSONObject value = (JSONObject)right.list[i];
				int at = left.IndexOf(key);
				if (at >= 0 && value.IsContainer && ((JSONObject)left.list[at]).IsContainer)
					MergeRecur((JSONObject)left.list[at], value);
				else if (at >= 0)
					left.list[at] = value;
				else
					left.AddField(key, value);
			}
		}
		else if (left.type == Type.ARRAY && right.type == Type.ARRAY)
		{
			if (right.list.Count > left.list.Count)
			{
				Debug.Log("Cannot merge arrays when right object has more elements");
				return;
			}
			for (int i = 0; i < right.list.Count; i++)
			{
				JSONObject l = (JSONObject)left.list[i];
				JSONObject r = (JSONObject)right.list[i];
				if (l.type != r.type)
					continue;
				if (l.IsContainer)
					MergeRecur(l, r);
				else
					left.list[i] = r;
			}
		}
	}

	bool IsContainer { get { return type == Type.ARRAY || type == Type.OBJECT; } }

	void Absorb(JSONObject obj)
	{
		if (ReferenceEquals(obj, this))
			return;
		type = obj.type;
		list.Clear();
		keys.Clear();
		list.AddRange(obj.list);
		keys.AddRange(obj.keys);
		str = obj.str;
		n = obj.n;
		b = obj.b;
	}

	public override string ToString()
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
			{
				Write(w);
			}
			return System.Text.Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
		case Type.OBJECT:
			w.WriteStartObject();
			for (int i = 0; i < list.Count; i++)
			{
				w.WritePropertyName(i < keys.Count ? (string)keys[i] : i.ToString(CultureInfo.InvariantCulture));
				((JSONObject)list[i]).Write(w);
			}
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject item in list)
				item.Write(w);
			w.WriteEndArray();
			break;
		case Type.STRING:
			w.WriteStringValue(str ?? string.Empty);
			break;
		case Type.NUMBER:
			if (double.IsPositiveInfinity(n)) w.WriteStringValue(INFINITY);
			else if (double.IsNegativeInfinity(n)) w.WriteStringValue(NEGINFINITY);
			else if (double.IsNaN(n)) w.WriteStringValue(NaN);
			else w.WriteNumberValue(n);
			break;
		case Type.BOOL:
			w.WriteBooleanValue(b);
			break;
		default:
			w.WriteNullValue();
			break;
		}
	}

	public static implicit operator bool(JSONObject o)
	{
		return (object)o != null;
	}

	// The value list of an object stays in step with its keys when the caller empties it.
	class FieldList : ArrayList
	{
		readonly JSONObject m_Owner;

		public FieldList(JSONObject owner)
		{
			m_Owner = owner;
		}

		public override void Clear()
		{
			base.Clear();
			m_Owner.keys.Clear();
		}
	}
}
