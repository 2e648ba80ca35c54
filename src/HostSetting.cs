using System;

/// <summary>
/// Which server the web requests go to. The host is a setting: set it in the inspector, or with
/// the environment variable WEB_HOST ("scheme://name:port"); without one it is localhost.
/// </summary>
[Serializable]
public class HostSetting {
	public WebHost host;

	public HostSetting() {
		host = new WebHost();
		string setting = Environment.GetEnvironmentVariable("WEB_HOST");
		Uri uri;
		if(!string.IsNullOrEmpty(setting) && Uri.TryCreate(setting, UriKind.Absolute, out uri)) {
			host = new WebHost(uri.Scheme, uri.Host, uri.Port);
		}
	}

	public HostSetting(WebHost host) {
		this.host = host;
	}
}
