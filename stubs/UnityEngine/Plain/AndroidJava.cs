// Stand-in for the Unity engine's AndroidJavaObject / AndroidJavaClass (calls into the Android
// Java side). There is no Java here: a C# object registered under a Java class's own name (the part
// after the last dot of its full name) plays that class. CallStatic invokes the registered object's public method of the same name (by
// reflection, matched on argument count; Java objects go in as the C# objects they wrap);
// GetStatic reads its public field or property of that name. Calls to a class nobody
// registered do nothing and return default values.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, object> s_Classes = new Dictionary<string, object>();

		/// <summary>Makes impl answer for the Java class of that own name (an instance, or a Type for static members); null removes it.</summary>
		public static void Register(string javaClassName, object impl)
		{
			lock (s_Classes)
			{
				if (impl == null)
					s_Classes.Remove(javaClassName);
				else
					s_Classes[javaClassName] = impl;
			}
		}

		readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		/// <summary>The C# object standing for the Java side (what GetStatic of a registered value returns wraps it).</summary>
		internal object Target { get; set; }

		static object Find(string className)
		{
			lock (s_Classes)
			{
				object impl;
				return className != null && s_Classes.TryGetValue(className.Substring(className.LastIndexOf('.') + 1), out impl) ? impl : null;
			}
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			object impl = Find(m_ClassName);
			if (impl == null)
				return default(T);
			Type type = impl as Type ?? impl.GetType();
			object instance = impl is Type ? null : impl;
			BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
			object value;
			PropertyInfo property = type.GetProperty(fieldName, flags);
			if (property != null)
			{
				value = property.GetValue(instance);
			}
			else
			{
				FieldInfo field = type.GetField(fieldName, flags);
				if (field == null)
					return default(T);
				value = field.GetValue(instance);
			}
			return Convert<T>(value);
		}

		object Invoke(string methodName, object[] args)
		{
			object impl = Find(m_ClassName);
			if (impl == null)
				return null;
			args = args ?? new object[0];
			// A Java object handed back earlier goes in as the C# object it wraps.
			args = Array.ConvertAll(args, a => a is AndroidJavaObject j && j.Target != null ? j.Target : a);
			Type type = impl as Type ?? impl.GetType();
			object instance = impl is Type ? null : impl;
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
			{
				if (method.Name != methodName || method.GetParameters().Length != args.Length)
					continue;
				if (!method.IsStatic && instance == null)
					continue;
				try
				{
					return method.Invoke(method.IsStatic ? null : instance, args);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			throw new MissingMethodException(m_ClassName, methodName);
		}

		static T Convert<T>(object value)
		{
			if (value == null)
				return default(T);
			if (value is T t)
				return t;
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				var wrapper = new AndroidJavaObject(value.GetType().FullName);
				wrapper.Target = value;
				return (T)(object)wrapper;
			}
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
