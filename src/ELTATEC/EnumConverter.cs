using System;

namespace ELTATEC
{
    /// <summary>
    /// Converts between KLP enums and Thrift enums, whose type names start with "bridetia".
    /// Conversion is either by number or by member name. A Thrift member name is the KLP name with
    /// a leading "k": kPing and Ping.
    /// </summary>
    public class EnumConverter
    {
        /// <summary>
        /// Converters from enum type to short type.
        /// </summary>
        /// <param name="origin">Enum type.</param>
        /// <returns>Return to short type.</returns>
        public static short ConvertToInt16(Enum origin)
        {
            // Convert.ToInt16 throws OverflowException when the underlying value does not fit in a
            // short.
            return Convert.ToInt16(origin);
        }

        /// <summary>
        /// Converters from Message Category (KLP and Thrift) to Thrift Server.
        /// </summary>
        /// <param name="category">MessageCatgory.</param>
        /// <returns>Correctly converted to Thrift Server. Otherwise, -1.</returns>
        public static int ToThriftServer(short category)
        {
            try
            {
                // Enum.ToObject does not validate, so any short gives a value. Unnamed values
                // reach the default branch and return -1.
                bridetia.klp.protocol.MessageCategory thriftCategory = (bridetia.klp.protocol.MessageCategory)Enum.ToObject(typeof(bridetia.klp.protocol.MessageCategory), category);

                if (category.Equals(typeof(bridetia.klp.protocol.MessageCategory)))
                    return -1;

                // Only the client-to-lobby, room, web gateway and friends categories map to a
                // server; every other category, the user gateway included, gives -1.
                switch (thriftCategory)
                {
                    case bridetia.klp.protocol.MessageCategory.kClientToLobby:
                        return bridetia.klp.protocol.Constants.kLobbyServer;

                    case bridetia.klp.protocol.MessageCategory.kClientToRoom:
                        return bridetia.klp.protocol.Constants.kRoomServer;

                    case bridetia.klp.protocol.MessageCategory.kClientToWebGateway:
                        return bridetia.klp.protocol.Constants.kWebGatewayServer;

                    case bridetia.klp.protocol.MessageCategory.kClientToFriends:
                        return bridetia.klp.protocol.Constants.kFriendsServer;

                    default:
                        return -1;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Converters from short type to enum by template type.
        /// </summary>
        /// <typeparam name="T">Display to enum type.</typeparam>
        /// <param name="value">Short type.</param>
        /// <returns>Enum object.</returns>
        public static T GetEnum<T>(short value)
        {
            // No range check: a number with no named member comes back as an unnamed value of T.
            return (T)Enum.ToObject(typeof(T), value);
        }

        public static T GetEnum<T>(int value)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// Converter by the enum tone is outside.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <param name="value">Enum type.</param>
        /// <returns>Change from the enum type to a type of value.</returns>
        public static T GetEnum<T>(Enum value)
        {
            // Maps by member name, not by number, so two enums with different numbering still line
            // up. Enum.Parse throws ArgumentException when T has no member with the converted
            // name.
            string valueString = ConvertedEnumString(value, typeof(T));
            return (T)System.Enum.Parse(typeof(T), valueString);
        }

        /// <summary>
        /// There is a check if it is able to convert from enum value by template onin a enum value.
        /// </summary>
        /// <typeparam name="T1">Enum type to convert the second value to.</typeparam>
        /// <typeparam name="T2">Enum type to convert the first value to.</typeparam>
        /// <param name="value1">First enum value.</param>
        /// <param name="value2">Second enum value.</param>
        /// <returns>True if both values can be converted.</returns>
        public static bool CanParse<T1,T2>(Enum value1, Enum value2)
        {
            try
            {
                // The pairing crosses over: value2 is converted to T1 and value1 to T2. A name
                // with no match throws out of this method rather than returning false.
                object result = GetEnum<T1>(value2);
                
				if (result == null)
					return false;

                result = GetEnum<T2>(value1);

				if (result == null)
					return false;
			}
			catch (Exception exception)
			{
				throw exception;
			}

            return true;
        }

        /// <summary>
        /// After converting to match the enum value for the enums type.
        /// </summary>
        /// <param name="origin">Enum value.</param>
        /// <param name="type">Enum type.</param>
        /// <returns>The string value after the conversion.</returns>
        private static string ConvertedEnumString(Enum origin, Type type)
        {
            // The name is only changed when converting between a Thrift enum and a KLP enum;
            // same-side conversions keep it.
            string valueString = origin.ToString();

            bool needThrif = IsThriftType(origin.GetType()) && !IsThriftType(type);
            bool needKLP = !IsThriftType(origin.GetType()) && IsThriftType(type);

            // A Thrift source loses its leading character; a KLP source gains a leading "k".
            if (needThrif)
                return ToKLPName(valueString);
            else if (needKLP)
                return ToThriftName(valueString);
            else
                return valueString;
        }

        /// <summary>
        /// To see if the enum type as a thrift type.
        /// </summary>
        /// <param name="valueType">Enum type.</param>
        /// <returns>True if the type belongs to the Thrift protocol namespace.</returns>
        private static bool IsThriftType(Type valueType)
        {
            string typeName = valueType.ToString();

            // Thrift types are recognized only by the full type name prefix, so an enum moved to
            // another namespace is treated as KLP.
            return typeName.StartsWith("bridetia");
        }

        /// <summary>
        /// To Convert a object from a string.
        /// </summary>
        /// <param name="name">String Convert need.</param>
        /// <param name="type">The target type.</param>
        /// <returns>Convert to an object after the conversion.</returns>
        private static object ToObject(string name, Type type)
        {
            return Enum.ToObject(type, Enum.Parse(type, name));
        }

        /// <summary>
        /// Short type to convert an object.
        /// </summary>
        /// <param name="value">Short type3</param>
        /// <param name="type">The target type.</param>
        /// <returns>Convert to an object after the conversion.</returns>
        private static object ToObject(short value, Type type)
        {
            return Enum.ToObject(type, value);
        }

        /// <summary>
        /// Target the type of Thrift to change the name.
        /// </summary>
        /// <param name="origin">Origin name you want to change.</param>
        /// <returns>Changed his name.</returns>
        private static string ToThriftName(string origin)
        {
            // Example: "Ping" becomes "kPing".
            return "k" + origin;
        }

        /// <summary>
        /// To change the name of the target KLP .
        /// </summary>
        /// <param name="origin">Origin name to change.</param>
        /// <returns>Convert name.</returns>
        private static string ToKLPName(string origin)
        {
            // Drops the first character without checking it: "kPing" becomes "Ping".
            return origin.Substring(1);
        }
    }
}
