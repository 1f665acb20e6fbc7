/*
 * Start runs in a fixed order: core services, then the build target's configuration assets, then
 * the configured services, then persistent loaders, one load and the save-data transforms. It ends
 * in a callback chain from cohort assignment to the server balance to OnServerDataInitialized.
 * Services are shared through ServiceLocator and the StateManager and UserSystem singletons, which
 * SaveAll reads back on pause and quit; persistentDataManager doubles as the sign that loading
 * took place.
 */
using System;
using UnityEngine;
using Draradex;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Data.PersistentData;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;
using Draradex.UnityGame;
using Draradex.UnityGame.Configuration;

/// <summary>
/// The scene's start object. Registers the services and the build target's configuration assets,
/// loads the saved data, gets the cohort and the server balance, then opens the in-game state.
/// Saves everything when the app quits or pauses.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Selects both the profile set read from BuildProfilesConfigurations and the name
    /// StoreMarketFunctionalityManager reports.
    /// </summary>
    public MarketBuildTarget buildTarget = MarketBuildTarget.GooglePlay;

    /// <summary>
    /// Set once the in-game state is open, for hosts and tests.
    /// </summary>
    public bool IsStarted;

    /// <summary>
    /// Each entry names a base type and an implementation type, both looked up in this assembly by
    /// FindGameType.
    /// </summary>
    ApplicationServicesManagerConfigurer.ServiceInfo[] services;
    /// <summary>
    /// Stays null until Start reaches the persistence step; SaveAll tests it to skip saving.
    /// </summary>
    PersistentDataManager persistentDataManager;

    /// <summary>
    /// Called by ApplicationServicesManagerConfigurer with the base and implementation type names.
    /// </summary>
    public void SetServices(ApplicationServicesManagerConfigurer.ServiceInfo[] services)
    {
        this.services = services;
    }

    void Start()
    {
        // A restart must not keep the subscribers and services of an earlier start.
        FinishManager.SaveData = delegate { };
        ServiceLocator.Clear();

        // Registered first because the configuration assets and every Configure call below need
        // it.
        var configurationManager = new ConfigurationManager();
        ServiceLocator.Register(configurationManager);
        ServiceLocator.Register(new EventManager());
        ServiceLocator.Register(gameObject.AddComponent<Clock>());
        ServiceLocator.Register(new UnityResourceDatabase());

        var profiles = Resources.Load<BuildProfilesConfigurations>("BuildProfilesConfigurations");
        var configurations = profiles.ConfigsFor(buildTarget);
        // Without a profile Start stops here: persistentDataManager stays null, so pause and quit
        // save nothing, and IsStarted stays false.
        if (configurations == null)
        {
            Debug.LogErrorFormat("Main: no build profile for {0}", buildTarget);
            return;
        }
        // Every asset registers its configurers before Configure(this), so they are in place when
        // Main and the services are configured.
        foreach (var configuration in configurations)
        {
            configuration.RegisterSelf(configurationManager);
        }

        configurationManager.Configure(this);
        // services is read only after Configure(this); if nothing set it, this foreach throws on
        // null.
        foreach (var service in services)
        {
            // FindGameType gives null for an unknown name, and Activator.CreateInstance needs a
            // public parameterless constructor.
            ServiceLocator.Register(FindGameType(service.serviceBaseType), Activator.CreateInstance(FindGameType(service.serviceImplementationType)));
        }

        // Registered under the base type so lookups by MarketFunctionalityManager find it.
        ServiceLocator.Register<MarketFunctionalityManager>(new StoreMarketFunctionalityManager(buildTarget));

        persistentDataManager = new BasicPersistentDataManager();
        ServiceLocator.Register(persistentDataManager);
        var saveDataTransformManager = new SaveDataTransformManager();
        ServiceLocator.Register(saveDataTransformManager);
        ServiceLocator.Register(new InvitationCodeGeneratorAndValidator());
        ServiceLocator.Register(new InvitationRewardManager());
        ServiceLocator.Register(new SpecialOfferPolicyManager());
        // The cast requires the profile's master asset to be a CohortConfigurationMaster; any
        // other type throws InvalidCastException.
        var cohortManager = new UserCohortAssignmentManager(((CohortConfigurationMaster)profiles.masterConfiguration).id);
        ServiceLocator.Register(cohortManager);
        var balanceInitializer = new ServerBalanceInitializer();
        ServiceLocator.Register(balanceInitializer);
        ServiceLocator.Register(new AndroidDeviceInformation());

        // AdMob, Unity Ads and TablighManager are added in this order to one composite, which the
        // wrapper then stands in front of as the registered AdvertismentPlayer.
        var advertismentPlayers = new CompositeAdvertisementPlayer();
        advertismentPlayers.AddPlayer(new AdMobAdvertismentPlayer());
        advertismentPlayers.AddPlayer(new UnityAdvertismentPlayer());
        advertismentPlayers.AddPlayer(new TablighManager());
        AdvertismentPlayer advertismentPlayer = new AdvertismentPlayerWrapper(advertismentPlayers);
        ServiceLocator.Register(advertismentPlayer);
        advertismentPlayer.Init();

        // The new objects are not kept here; later lines reach them through StateManager.Instance
        // and UserSystem.Instance.
        new StateManager();
        new UserSystem();
        StateManager.Instance.IncreaseGameSession();
        SFXManager.Instance.model = new SettingModel();

        // All loaders are registered before the single Load call below.
        persistentDataManager.Register(new CohortAssignmentManagerPersistentLoader(cohortManager));
        persistentDataManager.Register(new ServerBalanceConfigInitializerImpPersistentLoader(balanceInitializer));
        persistentDataManager.Register(new InvitationCodeGeneratorAndValidatorPersistentLoader());
        persistentDataManager.Register(new InvitationRewardManagerPersistentLoader());
        persistentDataManager.Register(new SpecialOfferPolicyPersistentLoader());
        persistentDataManager.Load();

        saveDataTransformManager.AddSaveDataTransformer(new MapSaveDataTransformer());
        saveDataTransformManager.Transform();

        // The balance is requested only when cohort assignment calls back, and
        // OnServerDataInitialized runs only when the balance step calls back.
        cohortManager.Initialize(() => balanceInitializer.InitializeServerData(OnServerDataInitialized));
    }

    /// <summary>
    /// Runs once the balance is applied (or restored), so the objects created here pick it up.
    /// </summary>
    void OnServerDataInitialized()
    {
        CommonServices.ConfigurationManager().Configure(StateManager.Instance);
        gameObject.AddComponent<AdManager>();
        ServiceLocator.Register(new IntrestitialAdvertismentPolicyManager());
        gameObject.AddComponent<SeganX.Game>();

        var socialSharingManager = gameObject.AddComponent<SocialSharingManager>();
        socialSharingManager.sharingMessageKey = "SHARE_MESSAGE";
        ServiceLocator.Register(socialSharingManager);
        socialSharingManager.Init();

        var analyticsManager = gameObject.AddComponent<AdjustAnalyticsManager>();
        analyticsManager.debug = true;
        analyticsManager.Init();

        CommonServices.EventManager().Propagate(new AppOpenedEvent(), this);

        // Setup comes before the first CheckSpecialOffer, which may then keep scheduling itself on
        // the Clock.
        ServiceLocator.Find<SpecialOfferPolicyManager>().Setup();
        CheckSpecialOffer();

        Base.gameManager.OpenState<State_InGame>();
        Debug.Log("Main: in-game state open (session " + StateManager.Instance.GetGameSession() + ")");
        IsStarted = true;
    }

    /// <summary>
    /// The shop may unlock during a session, so the first activation is checked again every minute until it happens.
    /// </summary>
    void CheckSpecialOffer()
    {
        var specialOffer = ServiceLocator.Find<SpecialOfferPolicyManager>();
        specialOffer.Check();
        // Each check that still finds the flag false schedules exactly one more, so the chain ends
        // the first time it is true.
        if (!specialOffer.Data.isInitializedPackDiscount)
        {
            ServiceLocator.Find<Clock>().Register(60, CheckSpecialOffer);
        }
    }

    void OnApplicationQuit()
    {
        SaveAll(new AppClosedEvent());
    }

    void OnApplicationPause(bool paused)
    {
        // Only pausing saves; resuming, with paused false, does nothing.
        if (paused)
        {
            SaveAll(new AppPausedEvent());
        }
    }

    void SaveAll(AppEvent appEvent)
    {
        // Nothing was loaded yet, so there is nothing to save.
        if (persistentDataManager == null)
        {
            return;
        }

        // Set before any saver runs, so StateManager.Save at the end writes this time.
        StateManager.Instance.SetLastExitTime(DateTime.Now);
        CommonServices.EventManager().Propagate(appEvent, this);
        // Subscribers run after the event goes out and before the managers save.
        FinishManager.SaveData();
        persistentDataManager.Save();
        StateManager.Instance.Save();
        UserSystem.Instance.Save();
    }

    static Type FindGameType(string name)
    {
        // Only this assembly is searched, and name must be the full type name including its
        // namespace.
        return typeof(Main).Assembly.GetType(name);
    }
}
