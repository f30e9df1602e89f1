/*
 * Runs the splash screen as two gates fed by independent events: the showSplash coroutine,
 * appStarted, appReady and the first network-availability report. checkPrepare calls
 * app.preparePostSplash once part one of the coroutine is done and the app has started. checkClose
 * calls app.closeSplash once part two is done, the app is ready and availability has been
 * reported. Each event sets its flag and re-checks its gate, so the events may arrive in any
 * order.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Splash : ViewContainer
{
    public tk2dUIProgressBar _progressBar;

    private bool appIsReady;
    private bool appIsStarted;

    private bool part1Complete = false;
    private bool part2Complete = false;

    private bool offlineDataSyncingChecked = false;

    public tk2dTextMesh disclaimer;

    private bool isNetAvailabilityChecked = false;

    public virtual tk2dUIProgressBar progressBar
    {
        get
        {
            // Unity's bool conversion also treats a destroyed bar as missing, so the bar is
            // recreated from the LoadingBar prefab.
            if (!_progressBar)
            {
                GameObject loadingBar = (GameObject)Instantiate(Resources.Load("Components/LoadingBar", typeof(GameObject)));
                _progressBar = loadingBar.GetComponentsInChildren<tk2dUIProgressBar>()[0];

                STUtils.AddChild(gameObject, loadingBar);
                loadingBar.transform.localPosition = new Vector3(loadingBar.transform.localPosition.x,
                    loadingBar.transform.localPosition.y,0);
                _progressBar.Value = 0;
            }
            return _progressBar;
        }
    }

    public virtual object loadProgress
    {
        // The value must be a boxed float; a boxed double would fail this cast.
        set { progressBar.Value = (float)value; }
    }

    public override void start()
    {
        base.start();
        NetAvailabiltyService.netAvailable.add(isNetAvailable);
        app.log("Splash.start()");

        if (StickTennis.isMobile())
            PushNotificationRegisteration.registerForPushNotification();

        StartCoroutine(showSplash());
    }

    private void isNetAvailable(bool isAvailable) {
        // Only the first report is used, and its value is ignored, because the close gate only
        // needs the check to have happened.
        NetAvailabiltyService.netAvailable.remove(isNetAvailable);
        isNetAvailabilityChecked = true;
        checkClose();
    }

    public virtual IEnumerator showSplash()
    {
        app.log("Splash.showSplash()");
        loadProgress = 0.1f;
        // Each yield waits one frame, so the steps run in separate frames.
        yield return 0;
        disclaimer.text = StringsStore.Get("disclaimerMessage");
        part1Complete = true;
        app.log("Splash.part1Complete = true");
        checkPrepare();
        yield return 0;

        part2Complete = true;
        app.log("Splash.part2Complete = true");
        checkClose();
    }

    public virtual void checkPrepare()
    {
        if (part1Complete && appIsStarted)
        {
            progressBar.Value = 0.2f;
            app.preparePostSplash();
        }
    }

    public virtual void appStarted()
    {
        appIsStarted = true;
        checkPrepare();
    }

    public virtual void appReady()
    {
        appIsReady = true;
        checkClose();
    }

    public virtual void checkClose()
    {
        if (part2Complete && appIsReady && isNetAvailabilityChecked)
        {
            progressBar.Value = 0.4f;
            app.closeSplash();
        }
    }

    public override void stop()
    {
    }

    public override void dispose()
    {
        app = null;
    }
}
