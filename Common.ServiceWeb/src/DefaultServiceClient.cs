/*
 * Two clients built on AbstractServiceBase. DefaultServiceClient keeps the user id and token given
 * to InitToken and returns that token from GetToken. LocalServiceClient throws from GetToken, so
 * each of its requests ends in the base class's error result.
 */
namespace Common.ServiceWeb
{
    /// <summary>
    /// 默认的客户端
    /// </summary>
    public class DefaultServiceClient : AbstractServiceBase
    {
        private string _token;
        private string _userId;

        public override string GetToken()
        {
            return _token;
        }

        public override void ClearToken()
        {
          // The base method does nothing, so _token is kept and the retry sends the same token.
          base.ClearToken();
        }

        public override void InitToken(string userId,string token)
        {
            _userId = userId;
            _token = token;
        }
    }


    /// <summary>
    /// 调用本地服务的客户端
    /// </summary>
    public class LocalServiceClient : AbstractServiceBase
    {
        public override string GetToken()
        {
            throw new System.NotImplementedException();
        }
    }
}
