/*
 * Persists a settings object by reflection. Read and Write walk the same property list and store
 * the values back to back, with no names. Both sides therefore depend on the same properties in
 * the same order. Strings use BinaryWriter's length-prefixed form and enums a 32-bit int. Any
 * other property type that has Read(BinaryReader) and Write(BinaryWriter) methods saves itself.
 */
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Saves the public read-write properties of a settings class in declaration order: strings,
/// bools, enums (as their value) and setting lists.
/// </summary>
public class ISettings
{
    PropertyInfo[] Properties
    {
        // DeclaredOnly leaves out properties inherited from a base settings class, so those are
        // never saved.
        get { return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
    }

    public virtual void Read(BinaryReader br)
    {
        foreach (PropertyInfo p in Properties)
        {
            if (!p.CanRead || !p.CanWrite) continue;
            Type t = p.PropertyType;
            if (t == typeof(string)) p.SetValue(this, br.ReadString(), null);
            else if (t == typeof(bool)) p.SetValue(this, br.ReadBoolean(), null);
            else if (t.IsEnum) p.SetValue(this, Enum.ToObject(t, br.ReadInt32()), null);
            else if (t.GetMethod("Read", new Type[] { typeof(BinaryReader) }) != null)
            {
                // A new instance made with the parameterless constructor is filled and replaces
                // the old value.
                object list = Activator.CreateInstance(t);
                t.GetMethod("Read", new Type[] { typeof(BinaryReader) }).Invoke(list, new object[] { br });
                p.SetValue(this, list, null);
            }
        }
    }

    public virtual void Write(BinaryWriter bw)
    {
        foreach (PropertyInfo p in Properties)
        {
            if (!p.CanRead || !p.CanWrite) continue;
            // Types matching no branch are skipped here just as in Read, so the two stay in step.
            Type t = p.PropertyType;
            object value = p.GetValue(this, null);
            // A null string is written as empty and so reads back as empty.
            if (t == typeof(string)) bw.Write((string)value ?? "");
            else if (t == typeof(bool)) bw.Write((bool)value);
            else if (t.IsEnum) bw.Write(Convert.ToInt32(value));
            else if (t.GetMethod("Write", new Type[] { typeof(BinaryWriter) }) != null)
                t.GetMethod("Write", new Type[] { typeof(BinaryWriter) }).Invoke(value, new object[] { bw });
        }
    }
}
