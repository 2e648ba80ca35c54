/// <summary>
/// The outcome of one Web request: success flag, HTTP status (0 when no answer came), body text
/// and error message.
/// </summary>
public class WebResult {
	public bool success;
	public int statusCode;
	public string text;
	public string error;

	public WebResult(bool success, int statusCode, string text, string error) {
		this.success = success;
		this.statusCode = statusCode;
		this.text = text;
		this.error = error;
	}
}
