/*
 * Call outcome: a success flag, an Error, and raw response text, which PostEventArgs forwards.
 */
namespace Genesis.M4.Web.Client
{
    public class GenericResponse
    {
        
        public bool success;
        public Error error;
        public string raw;
        

    }
}
