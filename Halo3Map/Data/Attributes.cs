/*
 * Declares attribute types that only carry metadata: a description, a byte size, a string size and
 * encoding, and tag authorship details. Each one stores its constructor arguments in read-only
 * properties for code that reads fields' attributes by reflection.
 */
using System;
using System.Text;

namespace Halo3Map.Data
{
    public class DescriptionAttribute : Attribute
    {
        string description;
        public string Description
        {
            get { return description; }
        }

        public DescriptionAttribute(string Description)
        {
            description = Description;
        }
    }
    /// <summary>
    /// Size is a byte count; Header.cs uses it on byte array fields, such as [Size(4)] on unused1.
    /// </summary>
    public class SizeAttribute : Attribute
    {
        int size;
        public int Size
        {
            get { return size; }
        }

        public SizeAttribute(int Size)
        {
            size = Size;
        }
    }
    /// <summary>
    /// Defaults to 32 characters of StringType.Ascii, and each constructor overrides only what it
    /// is given, so [String(4)] keeps Ascii with a size of 4.
    /// </summary>
    public class StringAttribute : Attribute
    {
        int size = 32;
        public int Size
        {
            get { return size; }
        }
        StringType stringType = StringType.Ascii;
        public StringType StringType
        {
            get { return stringType; }
        }
        public StringAttribute()
        {
        }

        public StringAttribute(int Size)
        {
            size = Size;
        }
        public StringAttribute(StringType Type)
        {
            stringType = Type;
        }
        public StringAttribute(StringType Type, int Size)
        {
            stringType = Type;
            size = Size;
        }
    }
    public class TagAttribute : Attribute
    {
        string author;
        public string Author
        {
            get { return author; }
        }
        string tagType;
        public string TagType
        {
            get { return tagType; }
        }
        double version;
        public double Version
        {
            get { return version; }
        }

        /// <summary>
        /// All three values are required and stored as given, with no checks.
        /// </summary>
        public TagAttribute(string Author, string TagType, double Version)
        {
            author = Author;
            tagType = TagType;
            version = Version;
        }
    }
}
