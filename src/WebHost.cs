using System;

/// <summary>
/// The base address of a web server: scheme, host name and port.
/// </summary>
[Serializable]
public class WebHost {
	public string scheme = "http";
	public string host = "localhost";
	public int port = 80;

	public WebHost() {
	}

	public WebHost(string scheme, string host, int port) {
		this.scheme = scheme;
		this.host = host;
		this.port = port;
	}

	public override string ToString() {
		return new UriBuilder(scheme, host, port).Uri.ToString().TrimEnd('/');
	}
}
