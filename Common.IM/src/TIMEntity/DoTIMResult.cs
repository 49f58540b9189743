/*
 * Pairs an integer result code with a message text; the constructor stores both unchecked.
 */
namespace Common.IM.TIMEntity
{
    public class DoTIMResult
    {

        public int Code { get; set; }

        public string Message { get; set; }

        public DoTIMResult(int code, string message)
        {
            this.Code = code;
            this.Message = message;
        }
    }
}
