using System;

namespace Genesis.M4.BusinessLogic
{
    /// <summary>
    /// Exception type for game errors. Its three constructors only pass the message and inner cause
    /// on to Exception. DynamicObjectConverter throws it from WriteJson.
    /// </summary>
    public class GameException : Exception
    {
            public GameException()
            {
            }

            public GameException(String message)
                : base(message)
            {
            }

            public GameException(String message, Exception cause)
                : base(message, cause)
            {
            }
    }
}
