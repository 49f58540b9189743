namespace Common.IM.Util
{
    public class TLSSigAPIv2
    {
        public TLSSigAPIv2(int sdkappid, string key) { }
        public string GenSig(string identifier, int expire = 180 * 86400) => null;
    }
}
