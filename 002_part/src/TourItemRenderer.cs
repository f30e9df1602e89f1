/*
 * Renders one tournament tile and keeps its result in step with the server. prepareTile sets the
 * title, number and background, picks one of five layouts from tileData.state, draws the progress
 * bars and wires the button to the selected signal. When a present result still needs syncing and
 * the network is up, it submits the result through the shared tour service and listens on three
 * signals. The reply that matches this tour unsubscribes all three and clears syncing; on success
 * or conflict it also updates the data and redraws. prepareTile must run before syncResults, since
 * it captures the service.
 */
using System;

using UnityEngine;


/// <summary>
/// Tour item renderer.
/// </summary>
[Serializable]
public class TourItemRenderer : ItemRenderer
{

    public TourTileData tileData;
    public Signal1 selected;
    public CCText title;
    public tk2dTextMesh tournamentNo;
    public tk2dTextMesh pointsLabel;
    public tk2dTextMesh points;
    public tk2dTextMesh result;
    public GameObject pointsObject;
    public GameObject resultObject;
    public Transform button;
    public CCText buttonText;
    public tk2dUIItem buttonUIItem;
    public Spinner spinner;
    public SmartSprite trophy;
    public TileBackground background;
    public tk2dSprite[] bars;

    /// <summary>
    /// Fetched from the store manager on each prepareTile; syncResults and OnDestroy depend on it.
    /// </summary>
    private TourService tourService;
    private bool _syncing;
    /// <summary>
    /// Setting the flag also switches the button text between the syncing and sync strings and
    /// turns the spinner on or off.
    /// </summary>
    public virtual bool syncing
    {
        get { return _syncing; }
        set
        {
            _syncing = value;
            if (value == true)
            {
                buttonText.Text = StringsStore.Get("syncing");
                spinner.enabled = true;
            }
            else if (value == false)
            {
                buttonText.Text = StringsStore.Get("sync");
                spinner.enabled = false;
            }
        }
    }
    public TourItemRenderer()
    {
        // Typed for TourItemRenderer because the tile dispatches itself.
        selected = new Signal1(typeof(TourItemRenderer));
    }

    public static Component create(TileData data)
    {
        return STUtils.createObject("Tiles/TourTile", typeof(TourItemRenderer));
    }

    #region component
    public override void prepareTile()
    {
        tourService = App.Instance().storeManager.tourService;
        //name
        title.Text = tileData.tour.title;
        tournamentNo.text = tileData.tour.matchId;
        //reset progress bar
        spinner.enabled = false;

        //set sprites
        if (string.IsNullOrEmpty(tileData.tour.venueConfig.tileImage))
        {
            background.mainColour = tileData.tour.venueConfig.tileBgnColour;
            background.courtColour = tileData.tour.venueConfig.tileCourtColour;
        }
        else
        {
            background.backgroundUrl = tileData.tour.venueConfig.tileImage;
        }

        TourTileData.State state = tileData.state;
        if (state == TourTileData.State.Closed)
        {
            prepareClosedTile();
        }
        else if (state == TourTileData.State.Open)
        {
            prepareOpenTile();
        }
        else if (state == TourTileData.State.InProgress)
        {
            prepareInProgressTile();
        }
        else if (state == TourTileData.State.PresentNotSynced) //result needs syncing
        {
            // Offline, a result waiting to sync is drawn as if synced, with no submit attempt.
            // tileData.state is not changed here, so a later prepareTile while online tries the
            // sync.
            if (NetAvailabiltyService.isAvailable) preparePresentNotSyncedTile();
            else preparePresentSyncedTile();
        }
        else if (state == TourTileData.State.PresentSynced)
        {
            preparePresentSyncedTile();
        }

        setBars();

        // Removing before adding keeps a single click handler however many times the tile is
        // prepared.
        buttonUIItem.OnClick -= this.OnTileClick;
        buttonUIItem.OnClick += this.OnTileClick;
    }

    private void prepareClosedTile()
    {
        //show trophy
        button.gameObject.SetActive(false);
        // A closed tour shows a trophy and points only for a runner-up or better result that has a
        // matching trophy image. Otherwise the trophy, points and result are hidden.
        if (tileData.result != null && tileData.result.result >= TournamentState.Result.RUNNER_UP && !string.IsNullOrEmpty(trophyImageLink(tileData.result, tileData.tour)))
        {
            trophy.gameObject.SetActive(true);
            trophy.load(trophyImageLink(tileData.result, tileData.tour), "trophySilhouette");
            enableResultAndPoints(tileData.result.points.ToString());
        }
        else
        {
            trophy.gameObject.SetActive(false);
            disableResultAndPoints();
        }
    }

    private void prepareOpenTile()
    {

        trophy.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        spinner.gameObject.SetActive(false);
        buttonText.Text = StringsStore.Get("playNow");
        // An open or in-progress tour has no result yet, so the points shown are the winner's
        // prize.
        enableResultAndPoints(tileData.tour.points.winner.ToString());
    }

    private void prepareInProgressTile()
    {
        trophy.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        buttonText.Text = StringsStore.Get("continue");
        spinner.gameObject.SetActive(false);
        enableResultAndPoints(tileData.tour.points.winner.ToString());
    }

    private void preparePresentNotSyncedTile()
    {
        button.gameObject.SetActive(true);
        buttonText.Text = StringsStore.Get("sync");
        spinner.gameObject.SetActive(true);
        enableResultAndPoints(tileData.result.points.ToString());
        // The tile is drawn as a pending sync and starts the submit at once; syncResults ignores
        // the call while a submit is already running.
        syncResults();
    }

    private void preparePresentSyncedTile()
    {
        button.gameObject.SetActive(false);
        enableResultAndPoints(tileData.result.points.ToString());
        //set trophy
        if (tileData.result != null && tileData.result.result >= TournamentState.Result.LOSE && !string.IsNullOrEmpty(trophyImageLink(tileData.result, tileData.tour)))
        {
            trophy.gameObject.SetActive(true);
            trophy.load(trophyImageLink(tileData.result, tileData.tour), "trophySilhouette");
        }
        else
        {
            trophy.gameObject.SetActive(false);
        }
    }
    private void setBars()
    {
        // The draw's current round takes priority over the result's enum value; either is the
        // number of lit bars. E.g. round 3 with five bars turns bars 0–2 on and 3–4 off.
        int barAmt = 0;
        if (tileData.drawStatus != null)
            barAmt = (int)tileData.drawStatus.currentRound;
        else if (tileData.result != null)
            barAmt = (int)tileData.result.result;

        for (int i = 0; i < bars.Length; i++)
        {
            if (i < barAmt)
                bars[i].SetSprite("240_bar_on");
            else
                bars[i].SetSprite("240_bar_off");
        }
    }

    private void timeup()
    {
        // Recomputes the state from the data and redraws the whole tile.
        tileData.updateState();
        prepareTile();
    }

    private string trophyImageLink(TournamentResult result, Tour tour)
    {
        if (result == null) return string.Empty;

        // Compares the awarded points with the tour's prizes, checking runner-up first. Points
        // equal to the runner-up prize give its image, points equal to the winner prize give the
        // winner's, and any other amount gives an empty string, which callers treat as no trophy.
        string image = result.points == tour.points.runnerUp ? tour.trophies.runnerUp.normalURL :
                       result.points == tour.points.winner ? tour.trophies.winner.normalURL : string.Empty;
        return image;
    }

    private void enableResultAndPoints(string pointsText)
    {
        // The result key is chosen by threshold: WINNER or above, then RUNNER_UP or above,
        // otherwise lose. With no result, the result line is left untouched.
        string resultText = string.Empty;
        if (tileData.result != null)
        {
            if (tileData.result.result >= TournamentState.Result.WINNER) resultText = StringsStore.Get("endTourWinner1");
            else if (tileData.result.result >= TournamentState.Result.RUNNER_UP) resultText = StringsStore.Get("endTourRunnerUp1");
            else resultText = StringsStore.Get("lose");
        }

        pointsObject.SetActive(true);
        points.text = pointsText;
        // Completed tours get the "POINTS WON :" label; otherwise the label's current text is used
        // as the lookup key.
        pointsLabel.text = tileData.isCompleted ? StringsStore.Get("POINTS WON :") : StringsStore.Get(pointsLabel.text);

        if (!string.IsNullOrEmpty(resultText))
        {
            resultObject.SetActive(true);
            result.text = StringsStore.Get(resultText);
        }
    }

    private void disableResultAndPoints()
    {
        pointsObject.SetActive(false);
        resultObject.SetActive(false);
    }
    #endregion

    public override void setData(TileData data)
    {
        tileData = data as TourTileData;
        prepareTile();
    }

    public override TileData getData()
    {
        return tileData;
    }

    public virtual void syncResults()
    {
        // A call made while a submit is pending does nothing, so each tile has at most one submit
        // and one set of handlers at a time.
        if (syncing) return;
        syncing = true;
        // The three handlers are added together and every outcome for this tour removes all
        // three, so each result callback runs only once for each submit.
        tourService.onResultSubmit.add(this.resultSubmit);
        tourService.onResultSubmitConflict.add(this.resultSubmitConflict);
        tourService.onResultSubmitTimeout.add(this.resultSubmitTimeout);
        tourService.submitResult(tileData.result);
    }

    /// <summary>
    /// The service signals are shared by every tile and by OfflineSyncService, so a reply for
    /// another tour is left to its own listener. A null reply names no tour and ends every sync.
    /// </summary>
    private bool isOtherTour(TournamentResult reply)
    {
        return reply != null && tileData.result != null
            && (reply.seasonId != tileData.result.seasonId || reply.tournamentId != tileData.result.tournamentId);
    }

    public virtual void resultSubmit(TournamentResult success)
    {
        if (isOtherTour(success)) return;
        tourService.onResultSubmit.remove(this.resultSubmit);
        tourService.onResultSubmitConflict.remove(this.resultSubmitConflict);
        tourService.onResultSubmitTimeout.remove(this.resultSubmitTimeout);
        syncing = false;
        // A null success ends the sync without touching the data, so the tile stays as drawn.
        if (success != null)
        {
            // The flag is cleared before updateState, so the recomputed state sees the result as
            // synced; prepareTile then redraws.
            tileData.result.syncRequired = false;
            tileData.updateState();
            prepareTile();
        }
    }

    public virtual void resultSubmitConflict(TournamentResult result)
    {
        if (isOtherTour(result)) return;
        tourService.onResultSubmit.remove(this.resultSubmit);
        tourService.onResultSubmitConflict.remove(this.resultSubmitConflict);
        tourService.onResultSubmitTimeout.remove(this.resultSubmitTimeout);
        syncing = false;
        // On conflict the returned result replaces the local one before the state is recomputed
        // and the tile redrawn.
        tileData.result = result;
        tileData.updateState();
        prepareTile();
    }

    public virtual void resultSubmitTimeout(string tourId)
    {
        // A timeout only ends the sync; the data is unchanged, so the result still counts as
        // unsynced.
        tourService.onResultSubmit.remove(this.resultSubmit);
        tourService.onResultSubmitConflict.remove(this.resultSubmitConflict);
        tourService.onResultSubmitTimeout.remove(this.resultSubmitTimeout);
        syncing = false;
    }

    private void OnTileClick()
    {
        selected.dispatch(this);
    }
    public override float length
    {
        // The length is the height of the tile's collider, read on each call.
        get { return this.gameObject.GetComponent<BoxCollider>().size.y; }
    }

    public virtual void OnDestroy()
    {
        // Unsubscribing stops the shared service from calling into a destroyed tile; tourService
        // stays null if prepareTile never ran.
        if (tourService != null)
        {
            tourService.onResultSubmit.remove(this.resultSubmit);
            tourService.onResultSubmitConflict.remove(this.resultSubmitConflict);
            tourService.onResultSubmitTimeout.remove(this.resultSubmitTimeout);
        }
        tourService = null;
    }
}
