/*
 * Answers an HTTP GET with the IPv4 address, as text, of the first network interface that is up
 * and not loopback. On Windows, interfaces whose names suggest virtual adapters or switches are
 * skipped too.
 */
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Settings.Network;

public sealed class NetworkController : ControllerBase
{
	[HttpGet]
	public IActionResult GetIpAddress()
	{
		var networkInterface = GetNetworkInterface();
		var ipProperties = networkInterface.GetIPProperties();
		// Only the first IPv4 (InterNetwork) unicast address is used; if the interface has none,
		// the response body is null.
		var address = ipProperties.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
		var ipAddress = address?.Address.ToString();

		return Ok(ipAddress);
	}

	private static NetworkInterface GetNetworkInterface()
	{
		// Name filtering applies only on Windows; elsewhere the first up, non-loopback interface
		// in enumeration order is taken.
		if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
		{
			return NetworkInterface.GetAllNetworkInterfaces()
				.FirstOrDefault(c => c.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
				                     c.OperationalStatus == OperationalStatus.Up);
		}

		return NetworkInterface.GetAllNetworkInterfaces()
			.FirstOrDefault(c => c.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
			                     !HasInValidName(c.Name) &&
			                     c.OperationalStatus == OperationalStatus.Up);
	}

	/// <summary>
	/// Case-insensitive substring match, so a name such as "vEthernet (Default Switch)" is rejected
	/// by two of the three terms.
	/// </summary>
	private static bool HasInValidName(string name)
	{
		return name.Contains("virtual", StringComparison.OrdinalIgnoreCase) ||
		       name.Contains("vEthernet", StringComparison.OrdinalIgnoreCase) ||
		       name.Contains("Switch", StringComparison.OrdinalIgnoreCase);
	}
}
