/*
 * Resolves a URL's redirect target by requesting it synchronously on the calling thread, with
 * redirects turned off. It dispatches the Location header, or the given fallback on any exception.
 */
using System;
using System.Net;

[Serializable]
public class RedirectUrlFetcher 
{
	public Signal1 complete = new Signal1 (typeof(string));
	private string defaultUrl;

	public virtual void fetch (string url,string defaultUrl)
	{
		HttpWebRequest request = null;
		HttpWebResponse response = null;
		try
		{
			request = WebRequest.Create(url) as HttpWebRequest;
			request.UserAgent="StickTennis "+AppConfig.platform+" "+"1.0.0";
			// Without this, the client would follow the redirect itself and return the final
			// response instead.
			request.AllowAutoRedirect = false;
			response = request.GetResponse() as HttpWebResponse;
			string redirectUrl = response.GetResponseHeader("Location");
			complete.dispatch(redirectUrl);
		}
		catch (Exception)
		{
			complete.dispatch(defaultUrl);
		}
		finally
		{
			if (response != null)
			{
				response.Close();
				response = null;
			}
		}
	}
}
