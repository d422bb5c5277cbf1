/*
 * Wraps a typed Result of a JSON upload, such as CreateFolder's, with a RawrJson string.
 */
namespace GARTEBEX.DataExchange.Models
{
    public class UploadJsonResult<T>
    {
        public T Result
        {
            get;
            set;
        }

        public string RawrJson
        {
            get;
            set;
        }
    }
}
