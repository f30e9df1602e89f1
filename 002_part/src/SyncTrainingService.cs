/*
 * Submits one training result to the server and reports the outcome on the resultSubmission signal
 * it was given, tagged with the result's matchId. Each submitResult call builds a new JsonRequest
 * and wires its three outcome signals to handlers. Each handler receives that same request, so it
 * detaches exactly that request's listeners. Only success goes further and updates the progress
 * store.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class SyncTrainingService
{
	public TrainingResult trainingResult;
	Signal1 tsResultSubmissionSuccessHandler = new Signal1(typeof(string));
	Signal1 tsResultSubmissionFailureHandler = new Signal1(typeof(string));
	Signal1 tsResultSubmissionStFailureHandler = new Signal1(typeof(string));
	Signal2 resultSubmission;
	ProgressStore progressStore;
	JsonRequest jsonRequest;

	public SyncTrainingService (TrainingResult trainingResult, Signal2 resultSubmission, ProgressStore progressStore)
	{
		this.trainingResult = trainingResult;
		this.resultSubmission = resultSubmission;
		this.progressStore = progressStore;
	}

	public virtual void submitResult ()
	{
		JsonRequest vt = new JsonRequest();
		// The delegates capture vt, so each handler unhooks the request that fired it, even if
		// submitResult runs again in the meantime.
		vt.success.add(delegate(bool message) { submitResultSuccess(message,vt); });
		vt.failure.add(delegate(string message) { submitResultFail(message,vt); });
		vt.stFailure.add(delegate(string message) { submitResultError(message,vt); });
		Server.submitTrainingResult(trainingResult,vt);
		return;
	}

	void submitResultSuccess (bool message, JsonRequest jsonRequest)
	{
		jsonRequest.removeServiceListeners();
		// Success forwards the server's bool; failure and error both report false.
		resultSubmission.dispatch(message,trainingResult.matchId);
		// This runs after the dispatch, so listeners see the progress store before the practice
		// entry is updated.
		progressStore.markPracticeSynced(trainingResult.matchId,false);
	}

	void submitResultFail (string message, JsonRequest jsonRequest)
	{
		jsonRequest.removeServiceListeners();
       	resultSubmission.dispatch(false,trainingResult.matchId);

	}

	void submitResultError (string message, JsonRequest jsonRequest)
	{
		jsonRequest.removeServiceListeners();
       	resultSubmission.dispatch(false,trainingResult.matchId);

	}

	void removeListeners ()
	{
		if (tsResultSubmissionSuccessHandler != null) {
			tsResultSubmissionSuccessHandler.removeAll();
			tsResultSubmissionSuccessHandler = null;
		}
		if (tsResultSubmissionFailureHandler != null) {
			tsResultSubmissionFailureHandler.removeAll();
			tsResultSubmissionFailureHandler = null;
		}
		if (tsResultSubmissionStFailureHandler != null) {
			tsResultSubmissionStFailureHandler.removeAll();
			tsResultSubmissionStFailureHandler = null;
		}
		resultSubmission = null;
	}
}
