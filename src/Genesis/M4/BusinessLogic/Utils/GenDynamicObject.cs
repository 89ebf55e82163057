/*
 * Represents a loosely typed tree and maps it onto typed objects by reflection. Each node holds a
 * scalar in m_oValue, a list of child nodes in m_aoValues, or named children in m_dictChildren.
 * PopulateArtifact and ToType normalize each child key with ReflectionHelper.FixTypeName, match it
 * to a public instance field of the target type, and convert the child with Convert.ChangeType.
 * Because the node implements IConvertible, that call comes back into the node's ToX methods or
 * into ToType, so nested objects are built recursively, one call per level. JSON reading and
 * writing go through the DynamicObjectConverter named in the attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Reflection;

namespace Genesis.M4.BusinessLogic.Utils
{
    [JsonConverter(typeof(DynamicObjectConverter))]
    public class GenDynamicObject : IConvertible
    {
        /// <summary>
        /// Scalar slot; the ToX methods of IConvertible read only this field.
        /// </summary>
        public object m_oValue;
        /// <summary>
        /// Array slot; PopulateArtifact and ToType turn its elements into typed array elements.
        /// </summary>
        public GenDynamicObject[] m_aoValues;
        /// <summary>
        /// Named-children slot; keys pass through FixTypeName before they are compared with field
        /// names.
        /// </summary>
        public Dictionary<string, GenDynamicObject> m_dictChildren;

        /// <summary>
        /// Creates a node with all three slots null. PopulateArtifact on it returns default(T), and
        /// ToType for a non-IGenDynamic type returns a new instance with no fields set.
        /// </summary>
        public GenDynamicObject()
        {
            m_dictChildren = null;
            m_aoValues = null;
            m_oValue = null;
        }

        public GenDynamicObject(object value)
        {
            m_oValue = value;
            m_dictChildren = null;
            m_aoValues = null;
        }

        public GenDynamicObject(GenDynamicObject[] values)
        {
            m_aoValues = values;
            m_oValue = null;
            m_dictChildren = null;
        }

        public GenDynamicObject(Dictionary<string, GenDynamicObject> value)
        {
            m_dictChildren = value;
            m_oValue = null;
            m_aoValues = null;
        }

        /// <summary>
        /// Writing any of the three properties clears the other two slots, so a node filled only
        /// through the setters holds at most one kind of content; the public fields can be written
        /// directly and skip that clearing.
        /// </summary>
        public object Value
        {
            get
            {
                return m_oValue;
            }
            set
            {
                m_oValue = value;
                m_aoValues = null;
                m_dictChildren = null;
            }
        }

        public GenDynamicObject[] ArrayValues
        {
            get
            {
                return m_aoValues;
            }
            set
            {
                m_aoValues = value;
                m_dictChildren = null;
                m_oValue = null;
            }
        }

        public Dictionary<string, GenDynamicObject> Properties
        {
            get
            {
                return m_dictChildren;
            }
            set
            {
                m_dictChildren = value;
                m_aoValues = null;
                m_oValue = null;
            }
        }

        /// <summary>
        /// Creates a T with its parameterless constructor and sets each public instance field whose
        /// name equals a child key after FixTypeName; for example, key "reel_position" matches
        /// field ReelPosition. Unmatched keys are skipped, and fields with no key keep their
        /// defaults. When the node has no named children, it returns default(T), which is null for
        /// a class.
        /// </summary>
        public T PopulateArtifact<T>()
        {
            if (m_dictChildren == null)
            {
                return default(T);
            }

            //Ideally we would use ITypeFactory here, but we can't because we can't inject because GenDynamicObject
            //will be deserialized automatically.
            T item = Activator.CreateInstance<T>();
            // Only public instance fields are considered, so properties and non-public fields of T
            // are never set.
            FieldInfo[] aFields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);

            foreach (KeyValuePair<string, GenDynamicObject> itKV in m_dictChildren)
            {
                string sName = ReflectionHelper.FixTypeName(itKV.Key);
                IEnumerable<FieldInfo> eiField =
                    aFields.Where(field => field.Name == sName);

                if (eiField == null)
                {
                    continue;
                }

                if (eiField.Count() <= 0)
                {
                    continue;
                }

                FieldInfo fieldInfo = eiField.First();
                // Array fields are rebuilt element by element. A scalar element converts its value, as a
                // scalar field does; any other goes through Convert.ChangeType, which calls back into
                // ToType on the element node.
                if (fieldInfo.FieldType.IsArray)
                {
                    if (itKV.Value != null && itKV.Value.ArrayValues != null)
                    {
                        GenDynamicObject[] toCopy = itKV.Value.ArrayValues;
                        // The new array has the field's element type and the same length as the
                        // child list, so an empty child list yields an empty array, not null.
                        Array arrPro = Array.CreateInstance(fieldInfo.FieldType.GetElementType(), itKV.Value.ArrayValues.Length);
                        for (int i = 0; i < itKV.Value.ArrayValues.Length; ++i)
                        {
                            arrPro.SetValue(Convert.ChangeType(toCopy[i].Value ?? toCopy[i], fieldInfo.FieldType.GetElementType()), i);
                        }
                        fieldInfo.SetValue(item, arrPro);
                    }
                    else
                    {
                        // With no child list, Convert.ChangeType(null, arrayType) returns null, so
                        // the field ends up null.
                        fieldInfo.SetValue(item, Convert.ChangeType(null, fieldInfo.FieldType));
                    }
                }
                else
                {
                    if (itKV.Value == null)
                    {
                        // Convert.ChangeType(null, type) gives null for a reference-type field and
                        // throws InvalidCastException for a value-type field.
                        fieldInfo.SetValue(item, Convert.ChangeType(null, fieldInfo.FieldType));
                    }
                    else if (itKV.Value.Value == null)
                    {
                        // A child with no scalar (a nested object or array) is passed as the node
                        // itself, so Convert.ChangeType calls back into this class. A
                        // non-primitive field goes to ToType; a primitive field goes to an
                        // exact-type ToX method, which yields 0 or false here.
                        fieldInfo.SetValue(item, Convert.ChangeType(itKV.Value, fieldInfo.FieldType));
                    }
                    else
                    {
                        // A scalar goes through the framework conversion, so numeric types are
                        // widened or narrowed: a boxed long 3 becomes int 3, and an out-of-range
                        // value throws OverflowException.
                        fieldInfo.SetValue(item, Convert.ChangeType(itKV.Value.Value, fieldInfo.FieldType));
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Reporting TypeCode.Object makes the node count as a general object rather than a
        /// primitive for code that switches on the type code.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        /// <summary>
        /// This and each following ToX method through ToDateTime return the scalar only when its
        /// runtime type is exactly the target type, and otherwise the type's default. Nothing is
        /// widened, so a node holding a boxed long 5 gives 0 from ToInt32. The provider is ignored.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(bool))
                {
                    return (bool)m_oValue;
                }
            }
            return false;
        }

        public byte ToByte(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(byte))
                {
                    return (byte)m_oValue;
                }
            }
            return 0;
        }

        public char ToChar(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(char))
                {
                    return (char)m_oValue;
                }
            }
            return '\0';
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(sbyte))
                {
                    return (sbyte)m_oValue;
                }
            }
            return 0;
        }

        public short ToInt16(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(short))
                {
                    return (short)m_oValue;
                }
            }
            return 0;
        }

        public int ToInt32(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(int))
                {
                    return (int)m_oValue;
                }
            }
            return 0;
        }

        public long ToInt64(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(long))
                {
                    return (long)m_oValue;
                }
            }
            return 0;
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(ushort))
                {
                    return (ushort)m_oValue;
                }
            }
            return 0;
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(uint))
                {
                    return (uint)m_oValue;
                }
            }
            return 0;
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(ulong))
                {
                    return (ulong)m_oValue;
                }
            }
            return 0;
        }

        public float ToSingle(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(float))
                {
                    return (float)m_oValue;
                }
            }
            return 0.0f;
        }

        public double ToDouble(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(double))
                {
                    return (double)m_oValue;
                }
            }
            return 0.0;
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(decimal))
                {
                    return (decimal)m_oValue;
                }
            }
            return new decimal(0);
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                if (m_oValue.GetType() == typeof(DateTime))
                {
                    return (DateTime)m_oValue;
                }
            }
            return new DateTime();
        }

        /// <summary>
        /// Unlike the typed methods, this accepts any scalar and renders it with its own
        /// ToString(). A node without a scalar gives null, so Convert.ChangeType(node,
        /// typeof(string)) yields null for object and array nodes.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            if (m_oValue != null)
            {
                return m_oValue.ToString();
            }
            return null;
        }

        /// <summary>
        /// Convert.ChangeType calls this when the target is not a built-in type. It creates the
        /// target, then either hands the whole node to IGenDynamic.FromDynamicObject or, when there
        /// are named children, fills matching public fields as PopulateArtifact does. With neither,
        /// it returns the new instance unfilled.
        /// </summary>
        public virtual object ToType(Type conversionType, IFormatProvider provider)
        {
            // A GenDynamicObject field (a nested bonus's Properties) keeps the node itself, to be populated later.
            if (conversionType == typeof(GenDynamicObject))
                return this;
            //Ideally we would use ITypeFactory here, but we can't because we can't inject because GenDynamicObject
            //(or our constructor) will be deserialized automatically.
            FieldInfo[] aFields = conversionType.GetFields(BindingFlags.Public | BindingFlags.Instance);
            // The instance is created before the IGenDynamic check, so every target type,
            // IGenDynamic ones included, needs a public parameterless constructor.
            object item = Activator.CreateInstance(conversionType);

            if (typeof(IGenDynamic).IsAssignableFrom(conversionType))
            {
                IGenDynamic genDyn = (IGenDynamic)item;
                genDyn.FromDynamicObject(this);
            }
            else if (m_dictChildren != null)
            {
                
                foreach (KeyValuePair<string, GenDynamicObject> itKV in m_dictChildren)
                {
                    string sName = ReflectionHelper.FixTypeName(itKV.Key);
                    IEnumerable<FieldInfo> eiField =
                        aFields.Where(field => field.Name == sName);

                    if (eiField == null)
                    {
                        continue;
                    }

                    if (eiField.Count() <= 0)
                    {
                        continue;
                    }

                    FieldInfo fieldInfo = eiField.First();
                    if (fieldInfo.FieldType.IsArray)
                    {
                        // A null child for an array field leaves the field null, as in PopulateArtifact.
                        if (itKV.Value != null)
                        {
                            if (itKV.Value.ArrayValues != null)
                            {
                                GenDynamicObject[] toCopy = itKV.Value.ArrayValues;
                                Array arrPro = Array.CreateInstance(fieldInfo.FieldType.GetElementType(), itKV.Value.ArrayValues.Length);
                                for (int i = 0; i < toCopy.Length; ++i)
                                {
                                    // Elements are converted as whole nodes rather than as their
                                    // scalars, so a primitive element type follows the exact-type
                                    // ToX rule: an element holding a boxed long 2 becomes 0 in an
                                    // int[] here.
                                    arrPro.SetValue(Convert.ChangeType(toCopy[i], fieldInfo.FieldType.GetElementType()), i);
                                }
                                fieldInfo.SetValue(item, arrPro);
                            }
                            else
                            {
                                fieldInfo.SetValue(item, Convert.ChangeType(null, fieldInfo.FieldType));
                            }
                        }
                        else
                        {
                            fieldInfo.SetValue(item, Convert.ChangeType(null, fieldInfo.FieldType));
                        }
                    }
                    else
                    {
                        if (itKV.Value == null)
                        {
                            fieldInfo.SetValue(item, Convert.ChangeType(null, fieldInfo.FieldType));
                        }
                        else if (itKV.Value.Value == null)
                        {
                            // Nested objects recurse here: Convert.ChangeType calls ToType on the
                            // child node.
                            object value = Convert.ChangeType(itKV.Value, fieldInfo.FieldType);
                            fieldInfo.SetValue(item, value);
                        }
                        else
                        {
                            // Same framework conversion as in PopulateArtifact, so a scalar of
                            // another numeric type is widened or narrowed rather than dropped.
                            object value = Convert.ChangeType(itKV.Value.Value, fieldInfo.FieldType);
                            fieldInfo.SetValue(item, value);
                        }
                    }
                }
            }

            return item;
        }
    }
}
