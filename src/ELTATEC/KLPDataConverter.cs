/*
 * Translates the library's own location, category, room and object-id values to and from the
 * Thrift-generated protocol types, in both directions and field by field. Identifiers move across
 * through explicit casts to the wire's int and long fields, and enum members are mapped with
 * EnumConverter. The list overloads run each element through the matching private single-item
 * converter. RequestMessageConverter uses the ObjectId pair when it builds forwarded object
 * messages.
 */
using System;
using System.Collections.Generic;
using bridetia.klp.protocol;
using bridetia.klp.protocol.lobby_to_client;
using bridetia.klp.protocol.contents_to_contents;
using Thrift.Protocol;

namespace ELTATEC
{
    public class KLPDataConverter
    {
		#region Convert ELTATEC.UserLocation
        /// <summary>
        /// Builds a new library location from a protocol one. For example, Category_id 3 and
        /// Room_id 42 become CategoryID 3 and RoomID 42, and Type is mapped by EnumConverter.
        /// </summary>
        public static UserLocation Convert(bridetia.klp.protocol.UserLocation value)
        {
            return new UserLocation() {
                CategoryID = (CategoryID)value.Category_id,
                Type = EnumConverter.GetEnum<UserLocationType>(value.Type),
                RoomID = (RoomID)value.Room_id
            };
        }

        /// <summary>
        /// Inverse of the converter above: CategoryID goes out as an int and RoomID as a long,
        /// matching the protocol field types.
        /// </summary>
        public static bridetia.klp.protocol.UserLocation Convert(UserLocation value)
        {
            bridetia.klp.protocol.UserLocation result = new bridetia.klp.protocol.UserLocation();
            result.Category_id = (int)value.CategoryID;
            result.Room_id = (long)value.RoomID;
            result.Type = EnumConverter.GetEnum<bridetia.klp.protocol.UserLocationType>(value.Type);
            return result;
        }

        /// <summary>
        /// True only when category, room and type all agree. The type check is left to
        /// EnumConverter.CanParse because the two sides use different enum types.
        /// </summary>
        public static bool Compare(UserLocation klpSession, bridetia.klp.protocol.UserLocation thriftSession)
        {
            bool sameCategory = (int)klpSession.CategoryID == thriftSession.Category_id;
            bool sameRoom = (long)klpSession.RoomID == thriftSession.Room_id;
            bool sameType = EnumConverter.CanParse<UserLocationType, bridetia.klp.protocol.UserLocationType>(klpSession.Type, thriftSession.Type);

            return (sameCategory && sameRoom != false) ? sameType : false;
        }

        /// <summary>
        /// Argument-order convenience: comparing in either direction gives identical results.
        /// </summary>
        public static bool Compare(bridetia.klp.protocol.UserLocation thriftSession, UserLocation klpSession)
        {
            return Compare(klpSession, thriftSession);
        }
		#endregion

		#region Convert List<ELTATEC.CategoryInfo>
        /// <summary>
        /// Converts each element through the private single-item overload chosen by element type.
        /// An empty list yields an empty list, and a null list throws on the ConvertAll call.
        /// </summary>
        public static List<CategoryInfo> Convert(List<bridetia.klp.protocol.lobby_to_client.CategoryInfo> value)
        {
            return value.ConvertAll<CategoryInfo>(Convert);
        }
		
        /// <summary>
        /// Mirror of the list conversion above, toward the protocol CategoryInfo type.
        /// </summary>
        public static List<bridetia.klp.protocol.lobby_to_client.CategoryInfo> Convert(List<CategoryInfo> value)
        {
            return value.ConvertAll<bridetia.klp.protocol.lobby_to_client.CategoryInfo>(Convert);
        }
        /// <summary>
        /// Private element converter for the list overloads; the title and both user counts are
        /// copied unchanged.
        /// </summary>
        private static CategoryInfo Convert(bridetia.klp.protocol.lobby_to_client.CategoryInfo value)
        {
            return new CategoryInfo() {
                CategoryID = (CategoryID)value.Category_id,
                Title = value.Title,
                MaxUserCount = value.Max_user_count,
                CurrentUserCount = value.Current_user_count
            };
        }
		/// <summary>
		/// Inverse element converter; CategoryID is narrowed to the int wire field.
		/// </summary>
		private static bridetia.klp.protocol.lobby_to_client.CategoryInfo Convert(CategoryInfo value)
		{
            bridetia.klp.protocol.lobby_to_client.CategoryInfo result = new bridetia.klp.protocol.lobby_to_client.CategoryInfo();
            result.Category_id = (int)value.CategoryID;
            result.Title = value.Title;
            result.Max_user_count = value.MaxUserCount;
            result.Current_user_count = value.CurrentUserCount;
            return result;
		}
		#endregion
		
		#region Convert List<ELTATEC.RoomInfo>
        /// <summary>
        /// Same per-element pattern as the category lists, applied to room records.
        /// </summary>
        public static List<RoomInfo> Convert(List<bridetia.klp.protocol.RoomInfo> value)
        {
            return value.ConvertAll<RoomInfo>(Convert);
        }
		
        public static List<bridetia.klp.protocol.RoomInfo> Convert(List<RoomInfo> value)
        {
            return value.ConvertAll<bridetia.klp.protocol.RoomInfo>(Convert);
        }
        /// <summary>
        /// RoomContentsData is turned into a Buffer by explicit cast from the protocol byte array.
        /// </summary>
        private static RoomInfo Convert(bridetia.klp.protocol.RoomInfo value)
        {
            return new RoomInfo() {
                CategoryID = (CategoryID)value.Category_id,
                SSN = (SSN)value.Ssn,
                RoomID = (RoomID)value.Room_id,
                RoomContentsData = (Buffer)value.Room_contents_data
            };
        }
		/// <summary>
		/// Inverse: the SSN goes out as an int, the room id as a long and the buffer as a byte
		/// array.
		/// </summary>
		private static bridetia.klp.protocol.RoomInfo Convert(RoomInfo value)
		{
            bridetia.klp.protocol.RoomInfo result = new bridetia.klp.protocol.RoomInfo();
            result.Category_id = (int)value.CategoryID;
            result.Ssn = (int)value.SSN;
            result.Room_id = (long)value.RoomID;
            result.Room_contents_data = (byte[])value.RoomContentsData;
			return result;
		}
		#endregion

		#region Convert ELTATEC.ObjectId
        /// <summary>
        /// Object ids keep their serial as is; only the type enum needs mapping between the two
        /// namespaces.
        /// </summary>
        public static ObjectId Convert(bridetia.klp.protocol.contents_to_contents.ObjectId value)
		{
            return new ObjectId() {
                type = EnumConverter.GetEnum<ObjectType>(value.Type),
                serial = value.Serial
            };
		}
		
		/// <summary>
		/// Used by RequestMessageConverter to fill the source and destination of ForwardToObject
		/// messages.
		/// </summary>
		public static bridetia.klp.protocol.contents_to_contents.ObjectId Convert(ObjectId value)
		{
            bridetia.klp.protocol.contents_to_contents.ObjectId result = new bridetia.klp.protocol.contents_to_contents.ObjectId();
            result.Type = EnumConverter.GetEnum<bridetia.klp.protocol.contents_to_contents.ObjectType>(value.type);
            result.Serial = value.serial;
            return result;
		}

		#endregion
    }
}
