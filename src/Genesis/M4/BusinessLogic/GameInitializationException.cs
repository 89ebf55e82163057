using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Derives straight from Exception rather than GameException, so handlers that catch
     /// GameException do not catch it. Its constructors only forward the message and cause.
     /// </summary>
     public class GameInitializationException : Exception
    {
        public GameInitializationException()
        {
        }

        public GameInitializationException(String message)
            : base(message)
        {
        }

        public GameInitializationException(String message, Exception cause)
            : base(message, cause)
        {
        }
    }
}
