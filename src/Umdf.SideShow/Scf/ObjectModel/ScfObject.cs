/*
 * Base class for SCF element types. Subclasses override DeserializeFromXml to pull their XML
 * attributes, using GetAttribute<T> to turn each attribute string into T. A missing attribute
 * yields the caller's default. Built-in primitives, DateTime, TimeSpan, Guid and decimal are
 * converted with XmlConvert. Enums are matched on XmlEnum names first and then on member names,
 * and any other type goes through its TypeConverter.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using Umdf.ComInterop;

namespace Umdf.SideShow.Scf.ObjectModel
{
    /// <summary>
    /// Base class for all scf objects
    /// </summary>
    public abstract class ScfObject : SideShowObject
    {
        /// <summary>
        /// Does nothing by default; ScfImage calls it first and then reads its own attributes.
        /// </summary>
        protected internal virtual void DeserializeFromXml(XmlNode node)
        {

        }

        /// <summary>
        /// A missing attribute gives default(T): null, zero or false.
        /// </summary>
        protected T GetAttribute<T>(XmlNode node, string name)
        {
            return GetAttribute<T>(node, name, default(T));
        }

        protected T GetAttribute<T>(XmlNode node, string name, T def)
        {
            // XmlNode.Attributes is null for nodes that are not elements, so node is expected to
            // be an element.
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
                return def;
            
            // Types are matched exactly, so a nullable type skips every XmlConvert branch.
            // Malformed or out-of-range text throws FormatException or OverflowException from
            // XmlConvert instead of returning def.
            Type type = typeof(T);

            // get value for basic types
            if (type == typeof(String))
                return (T)((object)attribute.Value);
            else if (type == typeof(uint))
                return (T)((object)XmlConvert.ToUInt32(attribute.Value));
            else if (type == typeof(int))
                return (T)((object)XmlConvert.ToInt32(attribute.Value));
            else if (type == typeof(byte))
                return (T)((object)XmlConvert.ToByte(attribute.Value));
            else if (type == typeof(bool))
                return (T)((object)XmlConvert.ToBoolean(attribute.Value));
            else if (type == typeof(char))
                return (T)((object)XmlConvert.ToChar(attribute.Value));
            else if (type == typeof(DateTime))
                return (T)((object)XmlConvert.ToDateTime(attribute.Value));
            else if (type == typeof(decimal))
                return (T)((object)XmlConvert.ToDecimal(attribute.Value));
            else if (type == typeof(double))
                return (T)((object)XmlConvert.ToDouble(attribute.Value));
            else if (type == typeof(Guid))
                return (T)((object)XmlConvert.ToGuid(attribute.Value));
            else if (type == typeof(Int16))
                return (T)((object)XmlConvert.ToInt16(attribute.Value));
            else if (type == typeof(Int64))
                return (T)((object)XmlConvert.ToInt64(attribute.Value));
            else if (type == typeof(SByte))
                return (T)((object)XmlConvert.ToSByte(attribute.Value));
            else if (type == typeof(Single))
                return (T)((object)XmlConvert.ToSingle(attribute.Value));
            else if (type == typeof(TimeSpan))
                return (T)((object)XmlConvert.ToTimeSpan(attribute.Value));
            else if (type == typeof(UInt16))
                return (T)((object)XmlConvert.ToUInt16(attribute.Value));
            else if (type == typeof(UInt64))
                return (T)((object)XmlConvert.ToUInt64(attribute.Value));
            else if (type.IsEnum)
            {
                // Go through all fields 
                foreach (FieldInfo field in type.GetFields())
                {
                    // An enum's GetFields also returns its value__ field, which has no XmlEnum and
                    // is skipped. For example, a member tagged XmlEnum("center") matches the
                    // attribute text center.
                    if (field.IsDefined(typeof(XmlEnumAttribute), false))
                    {
                        XmlEnumAttribute xea = (XmlEnumAttribute) field.GetCustomAttributes(typeof(XmlEnumAttribute), false)[0];
                        if (xea.Name == attribute.Value)
                        {
                            return (T)Enum.Parse(type, field.Name);
                        }
                    }
                }

                // With no XmlEnum match, the text is parsed as a member name, case-sensitively, or
                // as a number; an unknown name throws ArgumentException.
                return (T)System.Enum.Parse(type, attribute.Value);
            }
            else
            {
                // Try a type converter
                TypeConverter t = TypeDescriptor.GetConverter(type);
                // A type with no conversion from string quietly returns def instead of throwing.
                if (t.CanConvertFrom(typeof(String)))
                    return (T)t.ConvertFromInvariantString(attribute.Value);
                else
                    return def;
            }
        }
    }
}
