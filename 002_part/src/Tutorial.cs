/*
 * Builds and tears down a tutorial match. It sets up configuration and message channels, loads the
 * court background, creates the ball, net, players, match and court entities, and attaches the
 * game systems to one GameObject. initialise must run before loadCourt or loadEngine, since both
 * use the background creator it makes, and inside loadEngine the entities come before the systems.
 * The court result goes out through messenger.courtLoaded, and exitMatch on the message bus is
 * forwarded to messenger.exitMatch. dispose releases the channels, systems, entities and creators,
 * with each step guarded for parts that were never made.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tutorial {
        public Engine gameEngine;
        public MessageBus messageBus;
        App app;

        public GameObject net;
        public GameObject ball;
        public GameObject bounce;
        public GameObject flame;
        public GameObject player, opponent;
        public GameObject match;
        GameObject systems;
        public GameObject court;

        UserControl hitControl;
        tk2dCamera root;

        public GameObject entityGroup;

        public Messenger messenger;

        MatchConfig matchConfig;

        TutorialEntityCreator entityCreator;
        CourtBackgroundCreator bgCreator;

        /// <summary>
        /// The messenger and engine exist from construction, before initialise is called.
        /// </summary>
        public Tutorial()
        {
                messenger = new Messenger();
                gameEngine = new Engine();
                app = App.Instance();
        }

        public virtual void initialise(MatchConfig match)
        {
                matchConfig = match;
                GameConfig.init(matchConfig);
                createObjects();
        }

        private void createObjects()
        {
                messageBus = new MessageBus();
                messageBus.exitMatch.addOnce(exit);

                bgCreator = new CourtBackgroundCreator(matchConfig.venue);
        }

        public virtual void loadCourt() {
                // Subscribed before createDisplays, so a result dispatched during that call is not
                // missed; success passes the creator on, and failure passes null.
                bgCreator.onDisplayCreated.addOnce((bool courtCreated) => {
                        if(courtCreated) messenger.courtLoaded.dispatch(bgCreator);
                        else messenger.courtLoaded.dispatch(null);
                });
                bgCreator.createDisplays();
        }

        public virtual void loadEngine() {
                // Entities must come before systems: createEntities sets hitControl, and
                // TutorialSystem.init receives it.
                createEntities(matchConfig);
                createSystems();
        }

        public virtual void start() {
                messageBus.startMatch.dispatch();
        }

        private UserControl setUserControl(int type, GameObject go) {
                // Mouse and trackpad both get mouse control, keyboard gets keyboard control, and
                // any other value gets touch control; the choice is also kept in hitControl for
                // dispose.
                if(type == UserControlOptions.mouse)
                        hitControl = go.AddComponent<UserMouseControl>();
                else if(type == UserControlOptions.trackpad)
                        hitControl = go.AddComponent<UserMouseControl>();
                else if(type == UserControlOptions.keyboard)
                        hitControl = go.AddComponent<UserKeyboardControl>();
                else
                        hitControl = go.AddComponent<UserTouchControl>();

                return hitControl;
        }

        private void createSystems()
        {
                systems = new GameObject("systems");
                // All systems go on one GameObject, so destroying it removes them all; hitControl
                // passed here is null when the player is not user controlled.
                systems.AddComponent<TutorialSystem>().init(messageBus, hitControl, gameEngine);
                systems.AddComponent<TutorialHitSystem>().init("setRunTargetWaiting", "", messageBus, gameEngine);
                systems.AddComponent<RunningSystem>().init(gameEngine);
                systems.AddComponent<StateTransitionSystem>().init(gameEngine);
                systems.AddComponent<UpdatePlaySystem>().init(messageBus, gameEngine);
                systems.AddComponent<BallPhysicsSystem>().init(messageBus, gameEngine);
                systems.AddComponent<MatchSystem>().init(messageBus, gameEngine);

                var audio = systems.AddComponent<AudioSystem>();
                audio.SetInitialVolume(matchConfig.initialVolume);
                audio.init(gameEngine);

                systems.AddComponent<RenderSystem>().init(gameEngine);
                systems.AddComponent<FlameTrailSystem>().init(gameEngine);
        }

        private void createEntities(MatchConfig matchConfig)
        {
                entityGroup = new GameObject("entities");

                entityCreator = new TutorialEntityCreator(messageBus);
                ball = entityCreator.createBall(matchConfig.venue.surface);
                bounce = entityCreator.createBounceIndicator();
                flame = entityCreator.createBallFlame(ball);
                // The net, match and court all use bgCreator, so initialise must have run first.
                net = entityCreator.createNet(bgCreator);
                //players
                opponent = entityCreator.createPlayer(ball, 1, matchConfig.opponent, matchConfig.opponentRacquet, matchConfig);
                player = entityCreator.createPlayer(ball, -1, matchConfig.player, matchConfig.playerRacquet, matchConfig);

                // Each player's opponent wrapper sits on its own GameObject, so it is pointed at
                // the other player here; both players must exist before either line runs.
                opponent.GetComponent<Player>().opponent.entity = player;
                player.GetComponent<Player>().opponent.entity = opponent;

                // Only a user-controlled player gets a hit input; otherwise hitControl stays unset
                // and the player, like the opponent, gets HitAiSystem.
                if(matchConfig.player.userControlled) {
                        var hitUserSystem = player.AddComponent<HitUserSystem>();
                        var userControl = setUserControl(matchConfig.userControlMethod, player);
                        hitUserSystem.setControl(userControl);
                }
                else player.AddComponent<HitAiSystem>();
                opponent.AddComponent<HitAiSystem>();

                match = entityCreator.createMatch(matchConfig, player, opponent, true, ball, bgCreator);
                court = entityCreator.createCourt(bgCreator);

                // Parenting everything under entityGroup lets dispose remove all the entities with
                // one Destroy.
                ball.transform.parent = entityGroup.transform;
                flame.transform.parent = entityGroup.transform;
                bounce.transform.parent = entityGroup.transform;
                net.transform.parent = entityGroup.transform;
                opponent.transform.parent = entityGroup.transform;
                player.transform.parent = entityGroup.transform;
                court.transform.parent = entityGroup.transform;
                match.transform.parent = entityGroup.transform;

                gameEngine.entityParent = entityGroup.transform;
        }

        public virtual void pause()
        {
                // Pause can come before loadEngine has created the systems, so it is guarded;
                // resume is guarded the same way.
                if(!systems) return;
                var audio = systems.GetComponent<AudioSystem>();
                if(audio) audio.muteInstantly();
        }

        public virtual void resume()
        {
                if(!systems) return;
                var audio = systems.GetComponent<AudioSystem>();
                if(audio) audio.fadeInDefault();
        }

        public virtual void exit() {
                messenger.exitMatch.dispatch(true, false);
        }

        /// <summary>
        /// The pause message is sent even when systems were never created; only the audio fade is
        /// guarded.
        /// </summary>
        public virtual void prepareToHide()
        {
                if(systems) {
                        var audio = systems.GetComponent<AudioSystem>();
                        if(audio) audio.fadeOut(0.2f);
                }
                messageBus.pause.dispatch();
        }

        /// <summary>
        /// Every step has its own null check, so dispose also works after a partial setup; both
        /// buses are emptied before the systems and entities are destroyed.
        /// </summary>
        public virtual void dispose()
        {
                if(messageBus != null) {
                        messageBus.removeAll();
                        messageBus = null;
                }

                if(messenger != null) {
                        messenger.removeAll();
                        messenger = null;
                }

                removeAllSystems();

                if(entityGroup) {
                        GameObject.Destroy(entityGroup);
                        entityGroup = null;
                }

                if(bgCreator != null) {
                        bgCreator.onDisplayCreated.removeAll();
                        bgCreator.dispose();
                        bgCreator = null;
                }

                if(entityCreator != null) {
                        entityCreator.disposeAll();
                        entityCreator = null;
                }

                // The sound object is found by name; when it is present, the Sound singleton is
                // disposed before its GameObject is destroyed.
                var db = GameObject.Find("StickTennisSound");

                if(db) {
                        Sound.Instance().dispose();
                        GameObject.Destroy(db);
                }

                // hitControl is set only for a user-controlled player, hence the null check.
                if(hitControl != null) hitControl.detach();
        }

        /// <summary>
        /// Destroying the one systems GameObject removes every system that createSystems added.
        /// </summary>
        public virtual void removeAllSystems()
        {
                GameObject.Destroy(systems);
        }
}
