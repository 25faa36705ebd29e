/*
 * An HttpClient pipeline stage that adds a bearer Authorization header from Token to each outgoing
 * request, then passes the request to the inner handler.
 */
using Serilog;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Integration.Communication
{
    public class SessionTokenMessageHandler : DelegatingHandler
    {
        public SessionTokenMessageHandler(HttpMessageHandler innerHandler) : base(innerHandler) { }

        public SessionToken Token { get; set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // When Token is null the request goes out unchanged. IsExpired is not consulted, so an
            // expired token is still attached.
            if (Token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("bearer", Token.Token);
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
