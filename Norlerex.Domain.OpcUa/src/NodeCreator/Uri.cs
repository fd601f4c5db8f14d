/*
 * Uri subclass with a parameterless constructor defaulting to localhost.
 */
namespace Norlerex.Domain.OpcUa.NodeCreator
{
    public class Uri : System.Uri
    {
        public Uri(string url) : base(url)
        {

        }

        public Uri() : base("http://localhost")
        {
        }
    }
}
