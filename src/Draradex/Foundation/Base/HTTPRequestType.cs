/*
 * The HTTP method a request uses: GET or POST.
 */
namespace Draradex.Foundation.Base
{
    public enum HTTPRequestType
    {
        GET,
        POST
    }
}
