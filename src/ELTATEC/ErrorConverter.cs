/*
 * Translates error results between the Thrift Error and the KLP Error, matching codes by member
 * name through EnumConverter, where Thrift names carry a leading k.
 */
using System;
using bridetia.klp.protocol.error;

namespace ELTATEC
{

	public class ErrorConverter
	{
		public ErrorConverter()
		{
		}

		public static Error Convert(bridetia.klp.protocol.error.Error value)
		{
			Error error;

			error = new Error();
			error.ErrorString = value.Error_string;

			try
			{
				// A Thrift member kIncorrectServer is looked up as IncorrectServer; a name with no
				// KLP twin makes Enum.Parse throw ArgumentException, caught below to give
				// ErrorCode.Internal.
				error.Code = EnumConverter.GetEnum<ELTATEC.ErrorCode>(value.Error_code);
			}
			catch (ArgumentException)
			{
				error.Code = ErrorCode.Internal;
			}

			return error;
		}

	    public static bridetia.klp.protocol.error.Error Convert(Error value)
	    {
	    	bridetia.klp.protocol.error.Error thriftError = new bridetia.klp.protocol.error.Error();

            // No catch in this direction: a KLP code without a Thrift twin throws
            // ArgumentException.
            thriftError.Error_code = EnumConverter.GetEnum<bridetia.klp.protocol.error.ErrorCode>(value.Code);
            thriftError.Error_string = value.ErrorString;

            return thriftError;
	    }

        public static bool Compare(Error klpError, bridetia.klp.protocol.error.Error thriftError)
        {
            bool result = klpError.ErrorString == thriftError.Error_string;

            // True when the strings match and each code has a counterpart by name in the other
            // enum; a missing counterpart throws rather than returning false.
            if (!EnumConverter.CanParse<ELTATEC.ErrorCode, bridetia.klp.protocol.error.ErrorCode>(klpError.Code, thriftError.Error_code))
                return false;

            return result;
		}

		public static bool Compare(bridetia.klp.protocol.error.Error thriftError, Error klpError)
		{
			return Compare(klpError, thriftError);
		}
	}
}
