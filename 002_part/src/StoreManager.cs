/*
 * Holds the app's stores and services as public fields, builds them in init, releases them in
 * dispose, and refreshes some on return from background. init creates SettingsStore first because
 * most later constructors take it, then builds the account, purchase and event stores that the
 * services are handed. Several constructors receive this manager itself, so call init before
 * returnFromBackground or dispose, which use fields init sets.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreManager
{
    public StringsStoreSqlite stringsStore;

    public PlayersStore playersStore;

    public AccountStore accountStore;

    public PlayerLocalizedRankStore playerLocalizedRankStore;

    public PlayerTourRankStore playerTourRankStore;

    public EventsStore eventsStore;

    public TourStore tourStore;

    public LiveStore liveStore;

    public SettingsStore settingsStore;

    public ProgressStore progressStore;

    public PurchaseManager purchaseStore;

    public ConfigStore configStore;

    public CurrentMatchStore currentMatchStore;

    public AchievementService achievementService;

    public TrainingService trainingService;

    public AvatarService avatarService;

    public RankingService rankingService;

    public TrophyService trophyService;

    public TourService tourService;

    public WildCardService wildCardService;

    public TokenService tokenService;

    public LiveService liveService;

    public GameCenterService gameCenterService;

    public GooglePlayService googlePlayService;

    public FacebookService facebookService;

    public TwitterService twitterService;

    public OfflineSyncService offlineSyncService;

    public GarteNoService garteNoService;

    public IAPVerificationService iapVerificationService;

    public MatchConfigurator matchConfigurator;

    /// <summary>
    /// Holds milliseconds. Starting at int.MinValue makes the first difference in
    /// returnFromBackground far above 300000, so the first call always refreshes.
    /// </summary>
    private long updateTime = int.MinValue;

    public PromoStore promoStore;

    public RatingStore ratingStore;

    public MinVersionStore minVersionStore;

    /// <summary>
    /// promoStore, ratingStore and minVersionStore have dispose called on them before being
    /// cleared, so calling this before init throws NullReferenceException.
    /// </summary>
    public virtual void dispose()
    {
        stringsStore = null;
        playersStore = null;
        accountStore = null;
        playerLocalizedRankStore = null;
        playerTourRankStore = null;
        eventsStore = null;
        settingsStore = null;
        progressStore = null;
        purchaseStore = null;
        // Clears the static reference that init set, so GAManager no longer points at this
        // manager's purchase manager.
        GAManager.purchaseManager = null;
        configStore = null;
        currentMatchStore = null;
        promoStore.dispose();
        promoStore = null;
        ratingStore.dispose();
        ratingStore = null;
        minVersionStore.dispose();
        minVersionStore = null;
        achievementService = null;
        matchConfigurator = null;
        avatarService = null;
        rankingService = null;
        trophyService = null;
        tourService = null;
        wildCardService = null;
        tokenService = null;
        offlineSyncService = null;
        garteNoService = null;
        iapVerificationService = null;
    }

    public virtual void init(App app)
    {
        // DBScript's init runs before any store is constructed. The lines below follow constructor
        // dependencies, so a store must be created after everything passed into it.
        new DBScript().init();
        settingsStore = new SettingsStore();
        stringsStore = new StringsStoreSqlite(settingsStore);
        GAManager.app = app;
        playersStore = new PlayersStore(settingsStore);
        // ConfigStore, AccountStore, PurchaseManager and the rank stores get this manager while it
        // is only partly built. Fields assigned later in init are still null during their
        // constructors.
        configStore = new ConfigStore(this);
        accountStore = new AccountStore(this);
        this.purchaseStore = new PurchaseManager(this);
        GAManager.purchaseManager = this.purchaseStore;
        playerLocalizedRankStore = new PlayerLocalizedRankStore(this);
        playerTourRankStore = new PlayerTourRankStore(this);
        eventsStore = new EventsStore(accountStore);
        liveStore = new LiveStore(accountStore, eventsStore);
        tourStore = new TourStore(accountStore, eventsStore, this);
        progressStore = new ProgressStore(accountStore);
        currentMatchStore = new CurrentMatchStore();
        trainingService = new TrainingService(progressStore);
        achievementService = new AchievementService();
        avatarService = new AvatarService();
        // This local shadows the purchaseStore field and holds the store returned by the
        // PurchaseManager. The cast throws InvalidCastException if that store is some other type,
        // while null passes through.
        PurchaseStoreEncryptedDb purchaseStore = null;
        purchaseStore = (PurchaseStoreEncryptedDb)this.purchaseStore.getPurchaseStore();
        tourService = new TourService(accountStore, settingsStore, tourStore, progressStore, achievementService);
        // The wildcard and token services share the encrypted purchase store, not the
        // PurchaseManager.
        wildCardService = new WildCardService(settingsStore, purchaseStore);
        tokenService = new TokenService(settingsStore, purchaseStore);
        rankingService = new RankingService(settingsStore, tourService);
        liveService = new LiveService(settingsStore, liveStore, progressStore);
        trophyService = new TrophyService(settingsStore, accountStore);
        gameCenterService = new GameCenterService();
        googlePlayService = new GooglePlayService();
        facebookService = new FacebookService(settingsStore);
        twitterService = new TwitterService();
        offlineSyncService = new OfflineSyncService(app);
        garteNoService = new GarteNoService(this);
        iapVerificationService = new IAPVerificationService();
        matchConfigurator = new MatchConfigurator(app, this);
        promoStore = new PromoStore(settingsStore);
        ratingStore = new RatingStore(settingsStore);
        minVersionStore = new MinVersionStore(settingsStore);
    }

    public virtual void returnFromBackground()
    {
        // Training resumes only when isLoggedIn returns a non-null value and trainingService
        // exists.
        if (accountStore.isLoggedIn() != null && trainingService != null)
        {
            trainingService.returnFromBackground();
        }
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds, and 300000 ms is five
        // minutes. For example, a return 120000 ms after the last refresh skips the block, and one
        // at 300000 ms or later runs it and resets updateTime.
        long num = DateTime.Now.Ticks / 10000;
        if (num - updateTime >= 300000)
        {
            updateTime = num;
            if (stringsStore != null)
            {
                stringsStore.checkLanguage();
                stringsStore.downloadLanguageIfDue();
            }
            if (promoStore != null)
            {
                promoStore.downloadPromosIfDue();
            }
        }
    }
}
