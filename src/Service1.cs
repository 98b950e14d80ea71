namespace MEDS_Configuration_Manager.net.branovia.webspinner
{
	using System.Configuration;
	using System.Web.Services;
	using System.Web.Services.Protocols;

	// Web-reference proxy to the vendor's licence web service. Its address is the appSettings
	// entry keyed by this class's full name in the program's App.config.
	[WebServiceBinding(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
	public class Service1 : SoapHttpClientProtocol
	{
		// Read before the first proxy is made: under Mono, SoapHttpClientProtocol's constructor hands
		// the configuration over to System.Web's, which outside the program's own process (a test
		// host) no longer sees its appSettings.
		private static readonly string url = ConfigurationManager.AppSettings["MEDS_Configuration_Manager.net.branovia.webspinner.Service1"];

		public Service1()
		{
			this.Url = url;
		}

		[SoapDocumentMethod("http://tempuri.org/IsRegistered")]
		public string IsRegistered(string mac)
		{
			return ((string)(this.Invoke("IsRegistered", new object[] { mac })[0]));
		}

		[SoapDocumentMethod("http://tempuri.org/KeyVerify")]
		public string KeyVerify(string key, string mac)
		{
			return ((string)(this.Invoke("KeyVerify", new object[] { key, mac })[0]));
		}
	}
}
