/*
 * Sends a store receipt to the server for purchase validation and reports the outcome on two
 * signals. productIdBeingVerified blocks a second request for a product whose check is still
 * pending. The id is added before Server.validatePurchase and removed by each of the three
 * handlers. The failure signal carries a Hashtable with receipt, productId and callback, a
 * message, and a flag that is true only on the stFailure path. Callback adapts an Action<T> to
 * ICallable so lambdas can be added to the request's listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using ICallable = Boo.Lang.ICallable;

[Serializable]
public class IAPVerificationService
{
	internal readonly Signal3 _verificationFailureSignal;
	
	internal readonly Signal2 _verficationSuccessSignal;
	
	List<string> productIdBeingVerified;

	public IAPVerificationService()
	{
		_verificationFailureSignal = new Signal3(typeof(Hashtable), typeof(string), typeof(bool));
		_verficationSuccessSignal = new Signal2(typeof(string), typeof(ICallable));
		productIdBeingVerified = new List<string>();
	}

	public virtual Signal3 onVerificationFailed {
		get {
			return _verificationFailureSignal;
		}
	}

	public virtual Signal2 onVerificationSuccess {
		get {
			return _verficationSuccessSignal;
		}		
	}
	
	/// <summary>
	/// A duplicate product, an empty receipt or a platform other than ios or android returns
	/// without firing either signal. The receipt is parsed as JSON, and its "json" and "signature"
	/// fields are sent. The unparsed receipt is what goes into the failure details.
	/// </summary>
	public virtual void verifyReceipt(string userId, string receipt, string productId, ICallable successCallback)
	{
		if(productIdBeingVerified.Contains(productId))	{
			return;
		}

		if(string.IsNullOrEmpty(receipt))
		{
			return;
		}

		string store = null;
		var isTesting = false;
		
		if(AppConfig.platform == "ios") {
			store = "apple";
			isTesting = true;
		} else if(AppConfig.platform == "android") {
			store = "google";
			isTesting = false;
		} else {
			return;
		}

		string signature = string.Empty;
		var receiptWithProperType = receipt;
		// parse the json for the signature and json
		JSONNode J = JSON.Parse(receipt);
		receiptWithProperType = J["json"];
		signature = J["signature"];
		
		JsonRequest verificationRequest = new JsonRequest ();

		verificationRequest.success.add (new Callback<object> ((obj) =>
		{
			verificationSuccess(obj, receipt, productId, successCallback, verificationRequest);
		}));

		verificationRequest.failure.add (new Callback<string> ((error) =>
		{
			verificationError(error, receipt, productId, successCallback, verificationRequest);
		}));

		verificationRequest.stFailure.add (new Callback<string> ((error) =>
		{
			verificationFailure(error, receipt, productId, successCallback, verificationRequest);
		}));
		
		productIdBeingVerified.Add(productId);

		Server.validatePurchase (receiptWithProperType, store, signature, userId, productId, isTesting, verificationRequest);
	}

	void verificationSuccess(System.Object obj, string receipt, string productId, ICallable successCallback, JsonRequest verificationRequest)
	{
		verificationRequest.removeServiceListeners ();
		productIdBeingVerified.Remove(productId);
		
		// The server's reply is unboxed as a bool; false is reported as a failure, with the
		// reply's text as the message and the flag false.
		if(Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(obj))
		{
			onVerificationSuccess.dispatch(productId, successCallback);
		} else
		{
			onVerificationFailed.dispatch(getProductDetails(receipt, productId, successCallback), obj.ToString(), false);
		}
	}

	void verificationError(string error, string receipt, string productId, ICallable successCallback, JsonRequest verificationRequest)
	{
		verificationRequest.removeServiceListeners ();
		productIdBeingVerified.Remove(productId);
		onVerificationFailed.dispatch(getProductDetails(receipt, productId, successCallback), error, false);
	}

	void verificationFailure(string error, string receipt, string productId, ICallable successCallback, JsonRequest verificationRequest)
	{
		verificationRequest.removeServiceListeners ();
		productIdBeingVerified.Remove(productId);
		onVerificationFailed.dispatch(getProductDetails(receipt, productId, successCallback), error, true);
	}

	/// <summary>
	/// Bundles what a listener needs to identify the purchase, under the keys "receipt",
	/// "productId" and "successCallback".
	/// </summary>
	Hashtable getProductDetails(System.Object receipt, System.Object productId, System.Object successCallback)
	{
		var hash = new Hashtable();
		hash["receipt"] = receipt;
		hash["productId"] = productId;
		hash["successCallback"] = successCallback;
		return hash;
	}

	class Callback<T> : ICallable
	{
		readonly Action<T> action;

		public Callback(Action<T> action)
		{
			this.action = action;
		}

		/// <summary>
		/// Only the first argument is used, cast to T, and the method always returns null.
		/// </summary>
		public object Call(object[] args)
		{
			action((T)args[0]);
			return null;
		}
	}
}
