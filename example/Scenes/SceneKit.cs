// The host's scene-building kit: what Unity's scene files and inspector do, done in code.
// Makes objects, adds components, fills serialized fields by name (private ones too) and
// fills references that no job reads with a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly List<GameObject> made = new List<GameObject>();

    /// <summary>A new object, under parent when given, at a local position.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), bool active = true)
    {
        GameObject go = new GameObject(name);
        made.Add(go);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>The first T (a component, or the GameObject itself) on an object made here, active or not, with that name when given.</summary>
    public static T Find<T>(string name = null) where T : class
    {
        foreach (GameObject go in made)
        {
            if (go == null || (name != null && go.name != name))
            {
                continue;
            }
            object found = typeof(T) == typeof(GameObject) ? go : go.GetComponent(typeof(T));
            if (found is UnityEngine.Object && (UnityEngine.Object)found != null)
            {
                return (T)found;
            }
        }
        return null;
    }

    /// <summary>Adds T and sets its serialized fields: Add&lt;X&gt;(go, "speed", 3f, "target", t).</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = typeof(Transform).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        Set(component, fields);
        return component;
    }

    /// <summary>Sets fields by name in pairs: Set(obj, "a", 1, "b", x).</summary>
    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            FieldInfo field = Field(target.GetType(), (string)fields[i]);
            if (field == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + fields[i]);
            }
            field.SetValue(target, Convert(fields[i + 1], field.FieldType));
        }
    }

    /// <summary>Reads a field by name (private too).</summary>
    public static object Get(object target, string name)
    {
        FieldInfo field = Field(target.GetType(), name);
        return field == null ? null : field.GetValue(target);
    }

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        return null;
    }

    // Lets a scene write arrays and lists as object[] or as a single value.
    static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (value is Component && typeof(GameObject) == type)
        {
            return ((Component)value).gameObject;
        }
        if (value is GameObject && typeof(Component).IsAssignableFrom(type))
        {
            return ((GameObject)value).GetComponent(type);
        }
        if (type.IsArray && value is IList)
        {
            IList list = (IList)value;
            Array array = Array.CreateInstance(type.GetElementType(), list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                array.SetValue(Convert(list[i], type.GetElementType()), i);
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is IList)
        {
            IList result = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value)
            {
                result.Add(Convert(item, type.GetGenericArguments()[0]));
            }
            return result;
        }
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
        {
            return System.Convert.ChangeType(value, type);
        }
        return value;
    }

    /// <summary>
    /// Fills every still-null reference of the component (UnityEngine objects and arrays of them)
    /// with a fresh blank placeholder, as a scene always holds one. Only for references no job reads.
    /// </summary>
    public static void FillEmpty(Component component)
    {
        for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(Flags | BindingFlags.DeclaredOnly))
            {
                if (field.IsStatic || field.GetValue(component) != null)
                {
                    continue;
                }
                object blank = Blank(field.FieldType, component.transform, field.Name);
                if (blank != null)
                {
                    field.SetValue(component, blank);
                }
            }
        }
    }

    static object Blank(Type type, Transform parent, string name)
    {
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (type == typeof(Transform))
        {
            return Obj(name, parent).transform;
        }
        if (type.Assembly != typeof(GameObject).Assembly)
        {
            return null;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Obj(name, parent).AddComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Asset(type, name);
        }
        return null;
    }

    /// <summary>A blank asset (material, mixer, sprite...) of that type and name.</summary>
    public static UnityEngine.Object Asset(Type type, string name)
    {
        UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }
}
