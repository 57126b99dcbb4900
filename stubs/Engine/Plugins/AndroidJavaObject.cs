// Stands in for UnityEngine.AndroidJavaObject and AndroidJavaClass: calls reach the Java side the game talks to (JavaSide.cs), by class, field and method name.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's AndroidJavaObject, this stub does not implement IDisposable, so it has no
	/// Dispose.
	/// </summary>
	public class AndroidJavaObject
	{
		internal JavaClass m_Class;
		internal JavaObject m_Object;

		internal AndroidJavaObject(JavaObject obj)
		{
			m_Class = obj.Class;
			m_Object = obj;
		}

		internal AndroidJavaObject(JavaClass cls)
		{
			m_Class = cls;
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Class = JavaSide.FindClass(className);
			m_Object = m_Class.New(ToJava(args));
		}

		public void Call(string methodName, params object[] args)
		{
			Target(methodName).Call(methodName, ToJava(args));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(Target(methodName).Call(methodName, ToJava(args)), methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return FromJava<FieldType>(m_Class.GetStatic(fieldName), fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			m_Class.CallStatic(methodName, ToJava(args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(m_Class.CallStatic(methodName, ToJava(args)), methodName);
		}

		JavaObject Target(string methodName)
		{
			// A Java-side error is thrown here as InvalidOperationException, unlike Unity, which
			// throws AndroidJavaException; the same holds in FromJava.
			if (m_Object == null)
				throw new InvalidOperationException("java.lang.NoSuchMethodError: no non-static method " + m_Class.Name + "." + methodName);
			return m_Object;
		}

		static object[] ToJava(object[] args)
		{
			if (args == null)
				return new object[] { null };
			object[] java = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject ajo = args[i] as AndroidJavaObject;
				java[i] = ajo != null ? (object)ajo.m_Object : args[i];
			}
			return java;
		}

		T FromJava<T>(object value, string memberName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				if (value == null)
					return default(T);
				JavaObject obj = value as JavaObject;
				if (obj == null)
					throw new InvalidOperationException("java.lang.NoSuchFieldError: " + m_Class.Name + "." + memberName + " is not an object");
				return (T)(object)new AndroidJavaObject(obj);
			}
			if (value == null && default(T) == null)
				return default(T);
			if (value is T)
				return (T)value;
			throw new InvalidOperationException("java.lang.NoSuchMethodError: " + m_Class.Name + "." + memberName + " has no " + typeof(T).Name + " signature");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(JavaSide.FindClass(className))
		{
		}
	}
}
