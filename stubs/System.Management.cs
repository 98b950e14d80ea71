// Stand-in for the framework's System.Management (WMI), built in where that is not implemented
// (Mono). It holds only what Form1.getMac calls: the class Win32_NetworkAdapterConfiguration, with
// IPEnabled and MacAddress read from this machine's real network adapters.
namespace System.Management
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.NetworkInformation;

	public class ManagementClass
	{
		private readonly string path;

		public ManagementClass(string path)
		{
			this.path = path;
		}

		public ManagementObjectCollection GetInstances()
		{
			if (this.path != "Win32_NetworkAdapterConfiguration")
			{
				throw new NotSupportedException("This stand-in knows only Win32_NetworkAdapterConfiguration, not " + this.path);
			}
			List<ManagementObject> adapters = new List<ManagementObject>();
			foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
				ManagementObject mo = new ManagementObject();
				// WMI enables IP on an adapter that has an address; the loopback is no adapter there.
				mo.properties["IPEnabled"] = adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback
					&& adapter.GetIPProperties().UnicastAddresses.Count > 0;
				mo.properties["MacAddress"] = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
				adapters.Add(mo);
			}
			return new ManagementObjectCollection(adapters);
		}
	}

	public class ManagementObject
	{
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public object this[string propertyName]
		{
			get { return this.properties[propertyName]; }
		}
	}

	public class ManagementObjectCollection
	{
		private readonly List<ManagementObject> items;

		internal ManagementObjectCollection(List<ManagementObject> items)
		{
			this.items = items;
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(this.items.GetEnumerator());
		}

		public class ManagementObjectEnumerator : IDisposable
		{
			private List<ManagementObject>.Enumerator inner;

			internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator inner)
			{
				this.inner = inner;
			}

			public ManagementObject Current
			{
				get { return this.inner.Current; }
			}

			public bool MoveNext()
			{
				return this.inner.MoveNext();
			}

			public void Dispose()
			{
				this.inner.Dispose();
			}
		}
	}
}
