/*
 * Builds every entity of a tennis match, each as a Unity GameObject: players, ball, flame trail,
 * bounce marker, court, net, blur overlay, umpire, scoreboard, pracometer, pause buttons,
 * scorecard and the match itself. The constructor loads the entity prefabs from Resources once.
 * Each create method then instantiates a prefab, or builds a bare GameObject, and fills in its
 * components. It parents any runtime sprites or background objects under the entity and subscribes
 * the components' handlers to the shared MessageBus. Objects that the prefabs do not own are
 * wrapped and kept in a list, so that disposeAll can release them after the match. Callers pass in
 * entities made earlier: the ball goes to createPlayer, createBallFlame and createMatch, and the
 * match goes to createScoreboard.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Serializable lets Unity serialize the public prefab fields, so they can show in the inspector
/// when an instance sits inside a serialized object.
/// </summary>
[System.Serializable]
public class EntityCreator
{
    /// <summary>
    /// Prefab templates filled by the constructor from fixed Resources paths. If an asset is
    /// missing from Resources, its field stays null and the matching create method fails at
    /// Object.Instantiate.
    /// </summary>
    public GameObject ballPrefab;
    public GameObject bounceIndicatorPrefab;
    public GameObject playerPrefab;
    public GameObject matchPrefab;
    public GameObject netPrefab;
    public GameObject courtPrefab;
    public GameObject umpirePrefab;
    public GameObject flameTrailPrefab;
    public GameObject scoreboardPrefab;
    /// <summary>
    /// Loaded from "Entity/Pracometer" and used only by createPracometer.
    /// </summary>
    public GameObject pracoPrefab;
    
    /// <summary>
    /// Builds the player animations in createPlayer and supplies the movieClip for the player's
    /// sprite. It is set to null by disposeAll.
    /// </summary>
    private AnimationCreator animationCreator;
    
    /// <summary>
    /// Every create method registers handlers here, so all entities share this one bus for pause,
    /// point, score and display messages.
    /// </summary>
    protected MessageBus messageBus;
    /// <summary>
    /// Only the two-argument constructor sets this; after the one-argument constructor it stays
    /// null.
    /// </summary>
    protected Messenger messenger;
    /// <summary>
    /// Wrappers for objects made or adopted outside the prefab instances: sprites, the net and blur
    /// objects, and the players' swf sprites. disposeAll disposes each and then drops the list.
    /// </summary>
    protected List<Disposable> disposable;

    /// <summary>
    /// Used when no Messenger is needed. It loads the same prefabs as the other constructor and
    /// leaves messenger unset.
    /// </summary>
    public EntityCreator(MessageBus messageBus)
    {
        // Resources.Load with typeof(GameObject) returns null for a missing path, and the cast
        // then gives a null field rather than throwing.
        this.ballPrefab = (GameObject)Resources.Load("Entity/Ball", typeof(GameObject));
        this.bounceIndicatorPrefab = (GameObject)Resources.Load("Entity/BounceIndicator", typeof(GameObject));
        this.playerPrefab = (GameObject)Resources.Load("Entity/Player", typeof(GameObject));
        this.matchPrefab = (GameObject)Resources.Load("Entity/Match", typeof(GameObject));
        this.netPrefab = (GameObject)Resources.Load("Entity/Net", typeof(GameObject));
        this.courtPrefab = (GameObject)Resources.Load("Entity/Court", typeof(GameObject));
        this.umpirePrefab = (GameObject)Resources.Load("Entity/Umpire", typeof(GameObject));
        this.flameTrailPrefab = (GameObject)Resources.Load("Entity/FlameTrail", typeof(GameObject));
        this.scoreboardPrefab = (GameObject)Resources.Load("Entity/Scoreboard", typeof(GameObject));
        this.pracoPrefab = (GameObject)Resources.Load("Entity/Pracometer", typeof(GameObject));
               
        // One AnimationCreator serves every player that this creator builds.
        this.animationCreator = new AnimationCreator();
        
        this.messageBus = messageBus;
        // A fresh list per creator, so disposeAll only touches objects registered by this
        // instance.
        this.disposable = new List<Disposable>();
    }
    
    /// <summary>
    /// Same setup as the one-argument constructor, with the Messenger also stored.
    /// </summary>
    public EntityCreator(MessageBus messageBus, Messenger messenger)
    {
        this.ballPrefab = (GameObject)Resources.Load("Entity/Ball", typeof(GameObject));
        this.bounceIndicatorPrefab = (GameObject)Resources.Load("Entity/BounceIndicator", typeof(GameObject));
        this.playerPrefab = (GameObject)Resources.Load("Entity/Player", typeof(GameObject));
        this.matchPrefab = (GameObject)Resources.Load("Entity/Match", typeof(GameObject));
        this.netPrefab = (GameObject)Resources.Load("Entity/Net", typeof(GameObject));
        this.courtPrefab = (GameObject)Resources.Load("Entity/Court", typeof(GameObject));
        this.umpirePrefab = (GameObject)Resources.Load("Entity/Umpire", typeof(GameObject));
        this.flameTrailPrefab = (GameObject)Resources.Load("Entity/FlameTrail", typeof(GameObject));
        this.scoreboardPrefab = (GameObject)Resources.Load("Entity/Scoreboard", typeof(GameObject));
        this.pracoPrefab = (GameObject)Resources.Load("Entity/Pracometer", typeof(GameObject));
        
        this.animationCreator = new AnimationCreator();
        
        this.messageBus = messageBus;
        this.messenger = messenger;
        this.disposable = new List<Disposable>();
    }

    /// <summary>
    /// Releases everything registered in the disposable list, drops the animation creator and asks
    /// Unity to unload unused assets. After this call the list is null, so any later create method
    /// that adds to it throws a NullReferenceException; call it only once the match entities are no
    /// longer being built.
    /// </summary>
    public virtual void disposeAll()
    {
        // The null check makes a second call skip the list, because the first call sets it to
        // null.
        if (this.disposable != null)
        {
            for (var i = 0; i < this.disposable.Count; ++i)
            {
                // Each dispose runs in its own try block, so one failing wrapper does not stop the
                // remaining ones from being disposed.
                try
                {
                    this.disposable[i].dispose();
                }
                catch (System.Exception ex)
                {
                    // Logs the wrapper's type before the exception, so the log shows which kind of
                    // object failed to dispose.
                    Debug.Log(this.disposable[i].GetType());
                    Debug.LogException(ex);
                }
            }
                
            // Clears the list and then drops it, so no wrapper can be disposed twice through this
            // creator.
            this.disposable.Clear();
            this.disposable = null;
        }
        
        // Dropping the reference lets the animation data it built become unreferenced before the
        // asset unload below.
        if (this.animationCreator != null)
            this.animationCreator = null;
        
        // Unity starts unloading assets that nothing references any more; the call returns an
        // asynchronous operation and the unload is not complete when the method returns.
        Resources.UnloadUnusedAssets();
    }

            /// <summary>
            /// Builds one player from the player prefab for the given court side, with side 1 for
            /// the far court and any other value for the near court. It adds the config, racquet,
            /// animation, score and hitting components, and picks user or AI hitting from
            /// config.userControlled. It sets the start position and subscribes pause, resume and
            /// out-of-bounds handling.
            /// </summary>
            public virtual GameObject createPlayer(GameObject ball, int courtSide, PlayerConfig config, Racquet racquet, MatchConfig matchConfig)
        {
            GameObject player = (GameObject) Object.Instantiate(this.playerPrefab);
                // Side 1 is named "opponent" and every other side is named "player"; that name is
                // also reused below as the prefix of the sprite's name.
                player.name = ((courtSide == 1) ? "opponent" : "player");
                
                // The config and racquet are stored on components on the player, so its other
                // components can read them from the same GameObject.
                var playerConfigComponent = player.AddComponent<PlayerConfigComponent>();
                playerConfigComponent.playerConfig = config;
                
                RacquetComponent racquetComponent = player.AddComponent<RacquetComponent>();
                racquetComponent.racquet = racquet;
                
                var playerAnimation = player.AddComponent<PlayerAnimation>();
                // The animation component is reset before its animation set is assigned, so it
                // starts from a clean state.
                playerAnimation.reset();
                
                // The animations depend on the player config, the racquet, the court side and the
                // match celebration level, so two players in one match get separate sets.
                playerAnimation.animations = this.animationCreator.createAnimations(config, racquet, courtSide, matchConfig.celebrationLevel);
                
                // STDisplay, Audio, Position, Reaction, Running and Pause are read with
                // GetComponent, so the player prefab must already carry them; a missing one gives
                // null and the next line throws.
                var stDisplay = player.GetComponent<STDisplay>();
                var playerShadowGO = new GameObject("PlayerShadowSprite");            
                BitmapSprite.AddSprite("SpriteCollections/Engine", "PlayerShadow", playerShadowGO);
                stDisplay.shadow = playerShadowGO;
                playerShadowGO.transform.position = Vector3.zero;
                // The shadow sprite is placed at the world origin and then parented, so its offset
                // from the player is whatever the world origin is relative to the player at this
                // moment.
                playerShadowGO.transform.parent = player.transform;
                
                // The sprite is built from the movieClip held by animationCreator, read after
                // createAnimations has run for this player. It is named from the player's name,
                // for example "opponentSprite" for side 1.
                var swfSprite = new UniSwfSprite(this.animationCreator.movieClip, player.name + "Sprite");
                swfSprite.entity.transform.parent = player.transform;

                stDisplay.displayObject = player;
                playerAnimation.container = swfSprite;
                
                // The swf sprite is registered so that disposeAll disposes it with the other
                // runtime objects.
                this.disposable.Add(swfSprite);

                var audio = player.GetComponent<Audio>();
                // Side 1 plays at 0.6 volume and the near player at full volume, so the far
                // player's sounds are quieter.
                audio.volume = (courtSide == 1) ? 0.6f : 1.0f;
                
                // Side 1 gets the far bounds and far bounce area and every other side gets the
                // near ones. The service side starts at 1 for both players.
                Player playerComponent = player.AddComponent<Player>();
                playerComponent.leftHanded = config.leftHanded;
                playerComponent.courtSide = courtSide;
                playerComponent.serviceSide = 1;
                playerComponent.bounds = (courtSide == 1) ? GameSize.farBounds : GameSize.nearBounds;
                playerComponent.bounceHitArea = (courtSide == 1) ? GameSize.farBounceBounds : GameSize.nearBounceBounds;
                // Links the player to the shared ball entity passed in, which must be created
                // before the players.
                playerComponent.ball.entity = ball;
                
                PlayerEvents playerEvents = player.AddComponent<PlayerEvents>();

                
                Hitting hitting = player.AddComponent<Hitting>();
                
                
                Score score = player.AddComponent<Score>();
                score.reset();
                
                ScoreConfig scoreConfig = player.AddComponent<ScoreConfig>();
                scoreConfig.playerId = config.id;

                // A user-controlled config adds HitUser and every other config adds HitAi, so each
                // player has exactly one of the two from this method.
                if (config.userControlled)
                    player.AddComponent<HitUser>();
                else
                    player.AddComponent<HitAi>();
                
                Position position = player.GetComponent<Position>();

// Side 1 starts at the receiving stand with x negated, and the near player starts at the serving
// stand with y negated. For example, a stand of (2, 10) puts the opponent at (-2, 10, 0) and the
// near player at (2, -10, 0).
if (courtSide == 1)
{
    position.point = new Point3d(-GameConfig.receiveStand.x, GameConfig.receiveStand.y, 0);
}
else
{
    position.point = new Point3d(GameConfig.serveStand.x, -GameConfig.serveStand.y, 0);
}
                
                // Both movement flags start false, so a new player is neither reacting nor
                // running.
                Reaction reaction = player.GetComponent<Reaction>();
                reaction.isReacting = false;

                Running running = player.GetComponent<Running>();
                running.isRunning = false;
                
                player.AddComponent<PlayerAnimationSystem>();

                player.AddComponent<SetRunTargetHittingSystem>();
                player.AddComponent<SetRunTargetWaitingSystem>();
                
                // The player's Pause component follows the bus pause and resume messages, like the
                // other moving entities.
                Pause pause = player.GetComponent<Pause>();
                
                messageBus.pause.add(pause.pause);
                messageBus.resume.add(pause.resume);
                
                // Registers the player's own out-of-bounds handler. createMatch registers the
                // match's handler on the same message.
                messageBus.outOfBounds.add(playerEvents.ballOutOfBounds);
                return player;
        }

        /// <summary>
        /// Wraps the net display object already built by the background creator in a net entity
        /// from the prefab. It does not create new net graphics.
        /// </summary>
        public virtual GameObject createNet(CourtBackgroundCreator bgCreator)
        {
                GameObject net = (GameObject) Object.Instantiate(this.netPrefab);
                net.name = "net";
                
                var stDisplay = net.GetComponent<STDisplay>();
                // The net graphic belongs to bgCreator and is only adopted here: it is reparented
                // under the net entity and wrapped for disposal.
                stDisplay.displayObject = bgCreator.net;
                bgCreator.net.transform.parent = net.transform;
                // noUpdate is set on the static entities here and below: net, court, pracometer,
                // scoreboard, umpire, blur, pause buttons and scorecard.
                stDisplay.noUpdate = true;
                
                this.disposable.Add(new STGameObject(bgCreator.net));
                
                return net;
        }

        /// <summary>
        /// Builds the ball from the prefab and sets its bounciness and friction from the surface.
        /// It adds the ball and shadow sprites and resets the ball on each preparePoint.
        /// </summary>
        public virtual GameObject createBall(string surface)
        {
	        GameObject ball = (GameObject) Object.Instantiate(this.ballPrefab);
	        ball.name = "ball";

            var ballEngine = ball.GetComponent<Ball>() as Ball;

            // The surface is compared against the Surfaces values for hard, clay and grass. Any
            // other string matches none, so the ball keeps the bounciness and friction set on the
            // prefab.
            if (surface == Surfaces.hard)
            {
                    ballEngine.bounciness = GameConfig.hardBallBounciness;
                    ballEngine.friction = GameConfig.hardBallFriction;
            }
            else if (surface == Surfaces.clay)
            {
                    ballEngine.bounciness = GameConfig.clayBallBounciness;
                    ballEngine.friction = GameConfig.clayBallFriction;
            }
            else if (surface == Surfaces.grass)
            {
                    ballEngine.bounciness = GameConfig.grassBallBounciness;
                    ballEngine.friction = GameConfig.grassBallFriction;
            }

            // The ball starts hidden.
            var stDisplay = ball.GetComponent<STDisplay>();
            stDisplay.visible = false;
            
            // The ball sprite and its shadow are created at runtime from the
            // "SpriteCollections/Engine" collection and parented under the ball, so they follow
            // its transform.
            var ballBitrmapGO = new GameObject("BallSprite");            
            BitmapSprite.AddSprite("SpriteCollections/Engine", "Ball", ballBitrmapGO);
            stDisplay.displayObject = ballBitrmapGO;
            ballBitrmapGO.transform.parent = ball.transform;
            
            var ballShadowGO = new GameObject("BallShadowSprite");            
            BitmapSprite.AddSprite("SpriteCollections/Engine", "Ballshadow", ballShadowGO);
            stDisplay.shadow = ballShadowGO;
            ballShadowGO.transform.parent = ball.transform;
      
            Pause pause = ball.GetComponent<Pause>();
            // The ball's Pause component follows the bus pause and resume messages.
            messageBus.pause.add(pause.pause);
            messageBus.resume.add(pause.resume);
            
            // Every preparePoint message resets the ball.
            messageBus.preparePoint.add(ballEngine.reset);
            
            // The shadow GameObject is wrapped and registered for disposeAll.
            disposable.Add(new STGameObject(ballShadowGO));
            
            return ball;
        }

        /// <summary>
        /// Builds the flame trail that follows the given ball. It hooks the trail to the hit,
        /// net-cord, stop-point and prepare-point messages, so it switches on and off over the
        /// course of each point.
        /// </summary>
        public virtual GameObject createBallFlame(GameObject ball)
        {
	        GameObject trail = (GameObject) Object.Instantiate(this.flameTrailPrefab);
	        trail.name = "flame";

            // FlameTrail, STDisplay, BallEntityWrapper and Pause are all read from the flame
            // prefab, which must include them.
            var trailEngine = trail.GetComponent<FlameTrail>();
            var stDisplay = trail.GetComponent<STDisplay>();
            stDisplay.visible = false;
            // The prefab's own display object is reparented under the instance, and the trail
            // starts hidden.
            stDisplay.displayObject.transform.parent = trail.transform;
            
            // The trail reaches the ball through the wrapper's entity field, which is set to the
            // ball passed in.
            var ballWrapper = trail.GetComponent<BallEntityWrapper>();
            ballWrapper.entity = ball;
            
            Pause pause = trail.GetComponent<Pause>();
            messageBus.pause.add(pause.pause);
            messageBus.resume.add(pause.resume);

            // A ball hit is passed to the trail's hitBallMessage, and a ball that clips the net
            // and goes over calls flameOff.
            messageBus.hitBall.add(trailEngine.hitBallMessage);
            messageBus.hitNetAndOver.add(trailEngine.flameOff);
            // stopPoint runs two handlers: trailOff and then reset.
            messageBus.stopPoint.add(trailEngine.trailOff);
            messageBus.stopPoint.add(trailEngine.reset);
            // The trail is also switched off when the next point is prepared.
            messageBus.preparePoint.add(trailEngine.trailOff);

            return trail;
        }

        /// <summary>
        /// Builds the marker shown where the ball bounces, reusing the "Ballshadow" sprite. It
        /// starts hidden, and each bounce message is forwarded to its BounceDisplay.
        /// </summary>
        public virtual GameObject createBounceIndicator()
        {
	        GameObject indicator = (GameObject) Object.Instantiate(this.bounceIndicatorPrefab);
	        indicator.name = "bounce" ;

            var stDisplay = indicator.GetComponent<STDisplay>();
            stDisplay.visible = false;
            
            var spriteGO = new GameObject("BounceSprite");            
            // Uses the same sprite name as the ball's shadow, but passes an extra 0.64f argument
            // to AddSprite.
            BitmapSprite.AddSprite("SpriteCollections/Engine", "Ballshadow", spriteGO, 0.64f);
            stDisplay.displayObject = spriteGO;
            spriteGO.transform.parent = indicator.transform;
            
            Pause pause = indicator.GetComponent<Pause>();
            var bounceDisplay = indicator.GetComponent<BounceDisplay>();

            messageBus.pause.add(pause.pause);
            messageBus.resume.add(pause.resume);
            
            // BounceDisplay receives every bounce message on the bus.
            messageBus.bounce.add(bounceDisplay.bounceMessage);
            
            // Only the runtime sprite object is registered for disposal; the indicator itself is a
            // prefab instance.
            disposable.Add(new STGameObject(spriteGO));
            
            return indicator;
        }

        /// <summary>
        /// Wraps the background creator's court bitmap in a court entity and gives its
        /// CourtBackground the two end textures. It subscribes the court to changeEndsNow, so the
        /// background can switch between the ends when the players change ends.
        /// </summary>
        public virtual GameObject createCourt(CourtBackgroundCreator bgCreator)
        {
	        GameObject court = (GameObject) Object.Instantiate(this.courtPrefab);
	        court.name = "court";

	        STDisplay stDisplay = court.GetComponent<STDisplay>();
            // The display object is the background creator's bitmap, which is adopted and
            // reparented rather than created here.
            stDisplay.displayObject = bgCreator.backgroundBitmap.gameObject;
            stDisplay.displayObject.transform.parent = court.transform;
            stDisplay.noUpdate = true;
            
	        CourtBackground courtBackground = court.GetComponent<CourtBackground>();
	        courtBackground.image = bgCreator.backgroundBitmap;
	        // data1 and data2 take the two end textures from bgCreator; the switch between them is
	        // left to CourtBackground.changeEnds.
	        courtBackground.data1 = bgCreator.end1Texture;
	        courtBackground.data2 = bgCreator.end2Texture;
	        
	        bgCreator.backgroundBitmap.transform.parent = court.transform;
	        
	        Position position = court.GetComponent<Position>();
            // The layer depth from GameDisplayDepths goes in the second coordinate of the point,
            // here and for the other display entities.
            position.point = new Point3d(0, GameDisplayDepths.court, 0);
	        
	        // The court listens to changeEndsNow, while createCourtBlur listens to changeEnds;
	        // these are two separate bus messages.
	        messageBus.changeEndsNow.add(courtBackground.changeEnds);
	        	        
	        return court;
        }
	
        /// <summary>
        /// Builds the pracometer gauge, fills its early and late labels from StringsStore and
        /// zeroes its needle. It then feeds it every hit and every miss.
        /// </summary>
        public virtual GameObject createPracometer(GameObject player)
        {
	        GameObject praco = (GameObject) Object.Instantiate(this.pracoPrefab);
	        praco.name = "pracometer";

            var pracometer = praco.GetComponent<Pracometer>();
            // The label texts are looked up by key at creation time, so a later change in the
            // string store does not reach an existing gauge.
            pracometer.early.text = StringsStore.Get("pracometerEarly");
            pracometer.late.text = StringsStore.Get("pracometerLate");

            // The needle is the PositionSlider on the same GameObject and starts at value 0.
            pracometer.needle = praco.GetComponent<PositionSlider>();
            pracometer.needle.currentValue = 0;
            
            STDisplay stDisplay = praco.GetComponent<STDisplay>();
            stDisplay.noUpdate = true;
            
	        // Each Set call returns a changed copy that must be assigned back, because Vector3 is
	        // a value type. The x and y are placed in two steps, with x at the screen's extent and
	        // y at 0 in world space.
	        stDisplay.displayObject.transform.position = stDisplay.displayObject.transform.position.Set(x: ScreenSize.screenExtents.x);
            stDisplay.displayObject.transform.position = stDisplay.displayObject.transform.position.Set(y: 0);
	        
	        Position position = praco.GetComponent<Position>();
            position.point = new Point3d(0, GameDisplayDepths.pracometer, 0);

            // Both hits and misses go to the same hitOrMiss handler.
            messageBus.hitBall.add(pracometer.hitOrMiss);
            messageBus.missBall.add(pracometer.hitOrMiss);

            // PracometerSystem is added after the gauge is set up.
            praco.AddComponent<PracometerSystem>();

	        return praco;
        }
        
        /// <summary>
        /// Builds the scoreboard. It shares the match entity's config and participants and updates
        /// on point, start, deuce and game messages. Call it after createMatch, because it reads
        /// both components from the match.
        /// </summary>
        public virtual GameObject createScoreboard(GameObject match, MatchConfig config)
        {
	       GameObject scoreboard= (GameObject) Object.Instantiate(this.scoreboardPrefab);
	       scoreboard.name = "scoreboard";
           
	        Scoreboard scoreboardEngine = scoreboard.GetComponent<Scoreboard>();
	        // GameObject.Find returns null when no object is named "Main Camera", and the
	        // GetComponent call would then throw, so the scene must contain one.
	        var camera = GameObject.Find("Main Camera").GetComponent<tk2dCamera>();
	        
	        STDisplay stDisplay = scoreboard.GetComponent<STDisplay>();
            stDisplay.displayObject.transform.parent = scoreboard.transform;
	        // Placed in local space at x equal to the screen extent and y at minus the screen
	        // extent.
	        stDisplay.displayObject.transform.localPosition = stDisplay.displayObject.transform.localPosition.Set(x: ScreenSize.screenExtents.x);
	        stDisplay.displayObject.transform.localPosition = stDisplay.displayObject.transform.localPosition.Set(y: -ScreenSize.screenExtents.y);
	        stDisplay.noUpdate = true;
                        
            Position position = scoreboard.GetComponent<Position>();
            position.point = new Point3d(0, GameDisplayDepths.scoreBoard, 0);
            
            var matchConfigComponent = scoreboard.GetComponent<MatchConfigComponent>();
            // The scoreboard reads the match config from the match entity, not from its own config
            // parameter.
            matchConfigComponent.matchConfig = match.GetComponent<MatchConfigComponent>().matchConfig;
            
            var participants = scoreboard.GetComponent<ParticipantsComponent>();
            // The scoreboard gets a reference to the match's Participants component, so it sees
            // later changes to that component, such as a new server.
            participants.participants = match.GetComponent<Participants>();
            
            // pointComplete and startPoint are also heard by the scorecard and the match, so one
            // message reaches several entities.
            messageBus.pointComplete.add(scoreboardEngine.pointComplete);
            messageBus.startPoint.add(scoreboardEngine.startPoint);
            
            messageBus.notifyDeuces.add(scoreboardEngine.notifyDeuces);
            messageBus.gameComplete.add(scoreboardEngine.gameComplete);
            
            return scoreboard;
        }

        /// <summary>
        /// Builds the umpire text overlay, empty and hidden at first, and routes score and message
        /// notifications to it. It adds Audio only when the venue has an umpire.
        /// </summary>
        public virtual GameObject createUmpire(MatchConfig config)
        {
	        GameObject umpire = (GameObject) Object.Instantiate(this.umpirePrefab);
	        umpire.name = "umpire";
			
			OverlayText display = umpire.GetComponent<OverlayText>();
            // initialize() is chained onto the constructor and its result is stored as the bitmap;
            // the bitmap's overlayGO becomes the display object below.
            display.bitmap = new OverlayBitmap().initialize();
            display.message = string.Empty;

            STDisplay stDisplay = umpire.GetComponent<STDisplay>();
            stDisplay.noUpdate = true;
            stDisplay.visible = false;
            // The overlay's GameObject is used as the display object and reparented under the
            // umpire.
            stDisplay.displayObject = display.bitmap.overlayGO;
            stDisplay.displayObject.transform.parent = umpire.transform;

            // Position is added here rather than read from the prefab, and it is set to the
            // text-overlay depth.
            Position position = (Position)umpire.AddComponent(typeof(Position));
            position.point = new Point3d(0, GameDisplayDepths.textOverlay, 0);
            
            // The Audio component is present only when config.venue.umpire is true.
            if (config.venue.umpire)
            	umpire.AddComponent(typeof(Audio));
            
            Pause pause = umpire.GetComponent<Pause>();
            messageBus.pause.add(pause.pause);
            messageBus.resume.add(pause.resume);
            
            // Score calls and free-form messages go to two separate handlers on the same
            // OverlayText.
            messageBus.notifyScore.add(display.notifyScore);
            messageBus.notifyMessage.add(display.notifyMessage);

            return umpire;
        }

 
	/// <summary>
	/// Builds the court blur overlay from a bare GameObject, with no prefab. It takes both blur
	/// renderers from the background creator and starts with the first one shown and the second one
	/// hidden.
	/// </summary>
	public virtual GameObject createCourtBlur(CourtBackgroundCreator bgCreator)
	{	
	    // Every component on this entity is added by hand below, because no prefab supplies them.
	    var go = new GameObject();
	    go.name = "courtBlur";
	    
	    CourtBlur blur = go.AddComponent<CourtBlur>();
	    
        blur.overlay = bgCreator.blur1.renderer;
        blur.overlay2 = bgCreator.blur2.renderer;
        
        // Only the first overlay is active at the start; the changeEnds handler registered below
        // is subscribed alongside blur and unBlur.
        blur.overlay.gameObject.SetActive(true);
        blur.overlay2.gameObject.SetActive(false);            

        var stDisplay = go.AddComponent<STDisplay>();
        // The container of the blur objects comes from bgCreator and is adopted under this entity.
        stDisplay.displayObject = bgCreator.blurDisplayObjects;
	    stDisplay.displayObject.transform.parent = go.transform;
	    
        stDisplay.noUpdate = true;
        stDisplay.visible = false;
        
        
        Position position = go.AddComponent<Position>();
        position.point = new Point3d(0, GameDisplayDepths.courtBlur, 0);
        
        messageBus.blurCourt.add(blur.blur);
        messageBus.unBlurCourt.add(blur.unBlur);
        // This is changeEnds, not the changeEndsNow message that createCourt uses.
        messageBus.changeEnds.add(blur.changeEnds);
        
        // Only the second overlay's GameObject is wrapped for disposeAll.
        this.disposable.Add(new STGameObject(blur.overlay2.gameObject));
        
        return go;
	}
	
	/// <summary>
	/// Builds the pause button. A tap dispatches togglePause, and the button's collider is turned
	/// off while the scorecard is showing. The two parameters are not used in the body.
	/// </summary>
	public virtual GameObject createPauseButton(GameObject scoreCardEntity, UserControl hitControl)
	{
	    // The prefab is loaded from Resources on each call, not taken from a field set in the
	    // constructor.
	    GameObject pauseButton = (GameObject) Object.Instantiate(
	                                                             (GameObject)Resources.Load("Entity/PauseButton", typeof(GameObject)));
        pauseButton.name = "pausebutton";
        
		var pauseButtonDisplay = pauseButton.GetComponent<STDisplay>();
        pauseButtonDisplay.noUpdate = true;
	    // Mathf.Abs makes both coordinates non-negative whatever the sign of the screen extents,
	    // so the button sits in the positive-x, positive-y corner.
	    pauseButtonDisplay.displayObject.transform.localPosition = pauseButtonDisplay.displayObject.transform.localPosition.Set(x: Mathf.Abs(ScreenSize.screenExtents.x));
	    pauseButtonDisplay.displayObject.transform.localPosition = pauseButtonDisplay.displayObject.transform.localPosition.Set(y: Mathf.Abs(ScreenSize.screenExtents.y));
	    
	    // add click event
        tk2dUIItem pauseButtonClick = pauseButtonDisplay.displayObject.GetComponent<tk2dUIItem>();
        // Clicking dispatches togglePause directly on the bus, so any subscriber to togglePause,
        // including the scorecard, reacts to the button.
        pauseButtonClick.OnClick += messageBus.togglePause.dispatch;

        Position position = pauseButton.GetComponent<Position>();
        position.point = new Point3d(0, GameDisplayDepths.pauseButton, 0);
        
        var boxCollider = pauseButtonDisplay.displayObject.GetComponent<BoxCollider>();
        
        // The collider is disabled when showScorecard fires and re-enabled only on
        // hideScorecardComplete, so the button takes no clicks while the scorecard is shown or
        // hiding.
        messageBus.showScorecard.add(() => boxCollider.enabled = false);
        messageBus.hideScorecardComplete.add(() => boxCollider.enabled = true);
        
        return pauseButton;
	}
	
	/// <summary>
	/// Builds the pause button heartbeat, hidden and placed in the corner opposite the pause
	/// button. Its own pause and resume handlers and a PauseButtonHeartbeatSystem drive it.
	/// </summary>
	public virtual GameObject createPauseButtonHeartbeat()
	{
	    GameObject pauseButton = (GameObject) Object.Instantiate(
	                                                             (GameObject)Resources.Load("Entity/PauseButtonHeartbeat", typeof(GameObject)));
        pauseButton.name = "pausebuttonheartbeat";
        
		var pauseButtonDisplay = pauseButton.GetComponent<STDisplay>();
        pauseButtonDisplay.noUpdate = true;
	    pauseButtonDisplay.visible = false;
        
	    // Placed in world space at minus the screen extents on both axes, while createPauseButton
	    // uses positive values.
	    pauseButtonDisplay.displayObject.transform.position = pauseButtonDisplay.displayObject.transform.position.Set(x: -ScreenSize.screenExtents.x);
	    pauseButtonDisplay.displayObject.transform.position = pauseButtonDisplay.displayObject.transform.position.Set(y: -ScreenSize.screenExtents.y);
	    

        Position position = pauseButton.GetComponent<Position>();
        position.point = new Point3d(0, GameDisplayDepths.pauseButtonHeartbeat, 0);

        PauseButtonHeartbeat pauseButtonHeartbeat = pauseButton.GetComponent<PauseButtonHeartbeat>();
        
        // Pause and resume go to the heartbeat's own handlers rather than to a Pause component.
        messageBus.pause.add(pauseButtonHeartbeat.pause);
        messageBus.resume.add(pauseButtonHeartbeat.resume);
        
        // The system component is added last, after the display and handlers are set up.
        pauseButton.AddComponent<PauseButtonHeartbeatSystem>();
        
        return pauseButton;
	}
	
	/// <summary>
	/// Builds the pause scorecard. A popup container holds the score display, the forfeit dialogue,
	/// and sound-on, sound-off and forfeit buttons, all faded together through one AlphaChannel. It
	/// starts hidden and transparent, shows and toggles on bus messages, and refreshes the score at
	/// match start and after each point.
	/// </summary>
	public virtual GameObject createScorecard(MatchConfig config, STDisplay pauseButtonDisplay, PauseButtonHeartbeat pauseButtonHeartbeat, Participants participants)
	{
        GameObject scorecard = new GameObject();
        scorecard.name = "scorecard";
        
        Scorecard scorecardComponent = scorecard.AddComponent<Scorecard>();

        // The display is sized by the match's number of sets.
        var display = ScorecardDisplay.create(config.numberOfSets, false);

        display.logo.gameMode(config.gameMode, true);
        
        // The container comes from the "Components/Popup" prefab at unit scale and holds every
        // scorecard element, so moving or fading it moves or fades them all.
        GameObject container = (GameObject)Object.Instantiate((GameObject)Resources.Load("Components/Popup", typeof(GameObject)));
        container.name = "ScorecardContainer";
        container.transform.localScale = Vector3.one;
        container.transform.parent = scorecard.transform;

        // ScorecardContainer is added onto the popup, and the score display is parented inside it.
        scorecardComponent.container = container.AddComponent<ScorecardContainer>();
        display.gameObject.transform.parent = container.transform;
        
        // The forfeit dialogue comes from the match config, and its yes and no buttons are stored
        // on the scorecard.
        scorecardComponent.forfeitDialogue = config.forfeitDialogue;
        scorecardComponent.forfeitYes = scorecardComponent.forfeitDialogue.yesButton;
        scorecardComponent.forfeitNo = scorecardComponent.forfeitDialogue.noButton;
		
		scorecardComponent.continueBtn = display.continueButton;
		
		scorecardComponent.pauseButtonDisplay = pauseButtonDisplay;
		scorecardComponent.pauseButtonHeartbeat = pauseButtonHeartbeat;
               
        // The dialogue is moved into the container at local z of -1.
        scorecardComponent.forfeitDialogue.gameObject.transform.parent = container.transform;
        scorecardComponent.forfeitDialogue.transform.localPosition = new Vector3(0, 0, -1);
        
        // sound on
        var _soundOnBtn = (GameObject)Object.Instantiate((GameObject)Resources.Load("Components/SoundOnButton", typeof(GameObject)));
        // Each button instance is reached through its tk2dUIItem. The button is parented into the
        // container and then placed at minus the screen extents.
        scorecardComponent.soundOnBtn = _soundOnBtn.GetComponent<tk2dUIItem>();
        scorecardComponent.soundOnBtn.transform.parent = container.transform;
        scorecardComponent.soundOnBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(x: (-ScreenSize.screenExtents.x));
        scorecardComponent.soundOnBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(y: (-ScreenSize.screenExtents.y));
        // The z puts the sound-on button 1 below the pause-button depth and the sound-off button
        // 0.5 below it. For example, a depth of 10 gives 9 and 9.5.
        scorecardComponent.soundOnBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(z: (float)GameDisplayDepths.pauseButton - 1);
        
        // sound off
        var _soundOffBtn = (GameObject)Object.Instantiate((GameObject)Resources.Load("Components/SoundOffButton", typeof(GameObject)));
        scorecardComponent.soundOffBtn = _soundOffBtn.GetComponent<tk2dUIItem>();
        scorecardComponent.soundOffBtn.transform.parent = container.transform;
        scorecardComponent.soundOffBtn.transform.localPosition = scorecardComponent.soundOffBtn.transform.localPosition.Set(x: (-ScreenSize.screenExtents.x));
        scorecardComponent.soundOffBtn.transform.localPosition = scorecardComponent.soundOffBtn.transform.localPosition.Set(y: (-ScreenSize.screenExtents.y));
        // The sound-off button keeps a z separate from the sound-on button, 0.5 above it.
        scorecardComponent.soundOffBtn.transform.localPosition = scorecardComponent.soundOffBtn.transform.localPosition.Set(z: (float)GameDisplayDepths.pauseButton - 0.5f);
                
        var _forfeitBtn = (GameObject)Object.Instantiate((GameObject)Resources.Load("Components/ForfeitButton", typeof(GameObject)));
        scorecardComponent.forfeitBtn = _forfeitBtn.GetComponent<tk2dUIItem>();
        scorecardComponent.forfeitBtn.transform.parent = container.transform;
        scorecardComponent.forfeitBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(x: (-ScreenSize.screenExtents.x));
        scorecardComponent.forfeitBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(y: (-ScreenSize.screenExtents.y));
        scorecardComponent.forfeitBtn.transform.localPosition = scorecardComponent.soundOnBtn.transform.localPosition.Set(z: (float)GameDisplayDepths.pauseButton - 1);
        
        // AddComponentIfNotAdded reuses an AlphaChannel already on the display and adds one only
        // if none is there. The card's add calls chain, registering the three buttons.
        scorecardComponent.container.card = (AlphaChannel)STUtils.AddComponentIfNotAdded(display.gameObject, typeof(AlphaChannel)); 
        scorecardComponent.container.card.add(scorecardComponent.soundOnBtn.gameObject)
            .add(scorecardComponent.soundOffBtn.gameObject)
            .add(scorecardComponent.forfeitBtn.gameObject);
        // The container starts fully transparent.
        scorecardComponent.container.alpha = 0;
        
        // Only one sound button is active at a time. A volume above 0 shows the sound-on button,
        // and a volume of 0 or below shows the sound-off button.
        scorecardComponent.soundOnBtn.gameObject.SetActive(config.initialVolume > 0);
        scorecardComponent.soundOffBtn.gameObject.SetActive(!(config.initialVolume > 0));

        // The STDisplay wraps the container and starts hidden, with noUpdate set.
        STDisplay stDisplay = scorecard.AddComponent<STDisplay>();
        stDisplay.displayObject = container;
        stDisplay.noUpdate = true;
        stDisplay.visible = false;
        
        Position position = scorecard.AddComponent<Position>();
        position.point = new Point3d(0, GameDisplayDepths.scoreCard, 0);
        
        var matchConfigComponent = scorecard.AddComponent<MatchConfigComponent>();
        matchConfigComponent.matchConfig = config;
        
        messageBus.showScorecard.add(scorecardComponent.showScorecard);
        messageBus.togglePause.add(scorecardComponent.togglePause);
        
        // Both lambdas capture the participants and config passed in, so the score is redrawn from
        // those same objects on every point and at match start.
        messageBus.pointComplete.add(() => display.setScore(participants, config.gameModeLogoName, config.gameType.scoreType));
        messageBus.startMatch.add(() => display.setScore(participants, config.gameModeLogoName, config.gameType.scoreType));
	
	    return scorecard;
	}
	
	/// <summary>
	/// Builds the match entity. It stores the config and set count, wraps both players and the
	/// ball, and picks server and receiver. It then subscribes the point state and match logic to
	/// the ball, point, game and match messages on the bus.
	/// </summary>
	public virtual GameObject createMatch (MatchConfig config, GameObject player1, GameObject player2, bool isPlayer1Server, GameObject ball, CourtBackgroundCreator bgCreator)
	{
	    GameObject match = (GameObject)Object.Instantiate(this.matchPrefab);
        match.name = "match";
		
	    MatchConfigComponent configComponent = match.GetComponent<MatchConfigComponent>();
        configComponent.matchConfig = config;
        
        Match matchComponent = match.GetComponent<Match>();
        matchComponent.numberOfSets = config.numberOfSets;
        
        PointState pointState = match.GetComponent<PointState>();
        
	    Participants participants = match.GetComponent<Participants>();
	    // Two PlayerEntityWrapper components are added on the same match GameObject, one for each
	    // player entity.
	    participants.player1 = match.AddComponent<PlayerEntityWrapper>();
	    participants.player1.entity = player1;
	    participants.player2 = match.AddComponent<PlayerEntityWrapper>();
	    participants.player2.entity = player2;
	    
	    // When isPlayer1Server is true, player 1 serves and player 2 receives; otherwise the two
	    // roles are swapped. The server and receiver refer to the same wrappers as player1 and
	    // player2.
	    if (isPlayer1Server)
	    {
	        participants.server = participants.player1;
	        participants.receiver = participants.player2;
	    }
	    else
        {
	        participants.server = participants.player2;
	        participants.receiver = participants.player1;
	    }
	    
	    // The ball wrapper is also added on the match.
	    participants.ball = match.AddComponent<BallEntityWrapper>();
	    participants.ball.entity = ball;
	
	    MatchEvents matchEvents = match.GetComponent<MatchEvents>();
        // The match events are reset before any bus handlers are registered.
        matchEvents.reset();

        Pause pause = match.GetComponent<Pause>();
        messageBus.pause.add(pause.pause);
        messageBus.resume.add(pause.resume);
        
        messageBus.bounce.add(pointState.bounceMessage);
        messageBus.hitNet.add(pointState.hitNetMessage);
        messageBus.hitNetAndOver.add(pointState.hitNetAndOverMessage);
        
        messageBus.outOfBounds.add(pointState.outOfBoundsMessage);
        
        messageBus.preparePoint.add(matchComponent.setPreparePoint);
        messageBus.startPoint.add(matchComponent.setStartPoint);
        
        messageBus.gameComplete.add(matchComponent.gameComplete);
        
        // The cast fixes the delegate type of swingAtBall as Action<bool> for the hitBall
        // registration. missBall registers the same method without a cast.
        messageBus.hitBall.add((System.Action<bool>)pointState.swingAtBall);
        messageBus.missBall.add(pointState.swingAtBall);
                
        // startMatch and restartMatch go to two separate handlers on the Match component.
        messageBus.startMatch.add(matchComponent.startTheMatch);
        messageBus.restartMatch.add(matchComponent.restartTheMatch);
        
	    return match;
	}

}
