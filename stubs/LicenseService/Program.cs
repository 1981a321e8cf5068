// Stand-in for the licence web service (TrackAndTraceData.asmx) that always refuses: every
// IsAuthorizedV2 call gets the SOAP answer NOT_LICENSED. Nothing makes it answer otherwise.
// Usage: mono LicenseService.exe [port]   (default 8085; listens on http://127.0.0.1:<port>/)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace LicenseService
{
	internal static class Program
	{
		private const string Ns = "http://ws.tracking.example/ws/TrackAndTraceData";

		private static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Licence service stand-in (always refuses) on http://127.0.0.1:" + port + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
				action = action.Substring(action.LastIndexOf('/') + 1);
				var request = new XmlDocument();
				request.LoadXml(body);
				// the call and its arguments only (the header holds the credentials)
				Console.WriteLine(DateTime.Now + " " + request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].InnerXml);
				if (action == "IsAuthorizedV2")
					Answer(context.Response, 200, "<IsAuthorizedV2Response xmlns=\"" + Ns + "\"><IsAuthorizedV2Result>NOT_LICENSED</IsAuthorizedV2Result></IsAuthorizedV2Response>");
				else
					Answer(context.Response, 500, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>not served by the stand-in</faultstring></soap:Fault>");
			}
		}

		private static void Answer(HttpListenerResponse response, int status, string bodyContent)
		{
			byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ bodyContent + "</soap:Body></soap:Envelope>");
			response.StatusCode = status;
			response.ContentType = "text/xml; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
