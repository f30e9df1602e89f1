/*
 * Downloads an XML resource, sending an If-Modified-Since header, and parses the body into a Hash.
 * finishLoad checks the STATUS header first: 304 dispatches notChanged, and any other code outside
 * 200–299 dispatches failed. Both of those set done, so the body is then skipped. Otherwise a
 * non-empty body is parsed and sent on complete, while parse errors and empty bodies dispatch
 * failed. The done flag keeps each load to at most one outcome signal.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class XmlRequest
{
	public Signal1 complete;
	public Signal0 notChanged;
	public Signal0 failed;
	public bool done;
	
	public XmlRequest ()
	{
		this.complete = new Signal1(typeof(Hash));
		this.notChanged = new Signal0();
		this.failed = new Signal0();
	}
	
	public virtual void load (string url, string method)
	{
	}
	
	public virtual void load (string url, string method, DateTime time)
	{
		// Reset here so that finishLoad reports an outcome for this load.
		done = false;
        Hashtable http = new Hashtable();
        http["User-Agent"] = "StickTennis " + AppConfig.platform + " " + "1.0.0";
        http["Accept"] = "application/xml,text/xml";
        if (time.CompareTo(null) != 0) {
        	http["If-Modified-Since"] = httpDate.lt(time);
		}
		SSDownloadManager.Instance().Download(url, finishLoad, http);
	}

	void finishLoad(WWW @event)
    {
         if (@event.responseHeaders.ContainsKey("STATUS")) {
			httpStatus(@event);
         }
         if (!done) {
			done = true;
			// An empty body dispatches failed.
			if (!string.IsNullOrEmpty(@event.data)) {
				try {
					XMLParser parser = new XMLParser();
					Hash xml = parser.Parse(@event.data);
					complete.dispatch(xml);
				}
				catch (Exception ex) {
					Debug.LogError(ex);
					failed.dispatch();
				}
			}
			else {
				failed.dispatch();
			}
		}
    }
	
	void httpStatus (WWW @event)
	{
       // Splits the status line on spaces and reads the second token, so "HTTP/1.1 304 Not
       // Modified" gives 304. A missing or unparsable code stays 0, which falls below 200 and
       // counts as a failure.
       string[] header = @event.responseHeaders["STATUS"].Split(" "[0]);
	   int status = 0;
	   if (header.Length > 1) {
		 	int.TryParse(header[1], out status);     
	   }
 
	   if (status == 304) {
	   		fileNotChanged();
	   }
	   else if ((status < 200) || (status >= 300)) {
			loadFailed(@event);
		}
	}
	
	void fileNotChanged ()
	{
		done = true;
		notChanged.dispatch();
	}
	
	void loadFailed (WWW @event)
	{
		if (!done) {
			done = true;
			failed.dispatch();
		}
	}
}
