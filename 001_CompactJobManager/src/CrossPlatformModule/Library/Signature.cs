/*
 * Holds one signature request in read-only fields that only the constructors set. The
 * parameterless constructor keeps the defaults: empty strings and Mandatory true.
 */
namespace CrossPlatformModule.Library
{
    public class Signature
    {
        public readonly string Signee = string.Empty;

        public readonly string Data = string.Empty;

        public readonly string HtmlDescription = string.Empty;

        public readonly string Response= string.Empty;

        public readonly bool Mandatory = true;

        public Signature()
        {
        }

        /// <summary>
        /// Chains with an empty HTML description and Mandatory true, then stores the response,
        /// turning null into an empty string.
        /// </summary>
        public Signature(string signee, string data, string response): this(signee, data, "", true)
        {
            Response = response ?? string.Empty;
        }

        public Signature(string signee, string data, string html, bool mandatory)
        {
            Signee = signee;
            Data = data;
            HtmlDescription = html;
            Mandatory = mandatory;
        }
    }
}
