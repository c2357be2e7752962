/*
 * Runs one tennis match from setup to the result screen, for the single-player (PVP), machine,
 * endless and realtime multiplayer modes. StartTournament picks the mode from the tournament type,
 * loads opponent data, strike speeds, pools and scenery, and sets state to G_PLAY. Each strike
 * (StrikeBall, or StrikeBallMultiMe/StrikeBallMultiUp over the network) builds a ball path, and
 * confirmOpponent adds a FourData entry to fourArry with the receiver's intercept point and time.
 * Update reads touches or the TV button and updates that list until an entry ends the match.
 * EndGameWon/EndGameLose freeze play, and delayed wait* methods then save stats, grant unlocks and
 * open the next menu.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Scene-wide singleton. StartTournament must run before strikes or Update do anything useful,
/// because gameLogic, tournament, ballBasic and the opponent data are only assigned there.
/// </summary>
public class MindBeh : MonoBehaviourSingleton<MindBeh>
{
    /// <summary>
    /// Assigned in StartTournament. Its Type is the mode switch read by almost every method below,
    /// so it must be set before they run.
    /// </summary>
    [HideInInspector]
    public GameLogic gameLogic;
    /// <summary>
    /// Cached in Awake rather than in StartTournament, so EndGameLose/EndGameWon can call
    /// EndPlaying on it in every mode, not only multiplayer.
    /// </summary>
    [HideInInspector]
    public ServerMultiLogic serverMulti;


    public Hud Hud;
    public FieldManager FieldMan;
    /// <summary>
    /// Countdown of strikes left until the next crowd shout. StrikeNotify decrements it and refills
    /// it with Random.Range(4, 8), an int range whose upper bound is excluded, giving 4 to 7.
    /// </summary>
    private int nextStrikeSnd;

    /// <summary>
    /// FieldLeftDown and FieldRightUp are opposite court corners. Their x values bound every random
    /// target, and their z values are the two baselines: shots by the lower player aim at
    /// FieldRightUp.z and shots by the upper player aim at FieldLeftDown.z.
    /// </summary>
    public Transform FieldLeftDown;
    public Transform FieldRightUp;

    /// <summary>
    /// Serve hint shown in multiplayer by SetMultiServeTxt and hidden once the local player serves
    /// in input().
    /// </summary>
    public TextMesh TxtNetInfo;

    /// <summary>
    /// PlayerDown is the side the touch timers serve: confirmOpponent only creates a Timer when the
    /// receiver is not IsUp, and EndGameWon passes true to PlayerDown.EndGame.
    /// </summary>
    public Player PlayerUp;
    public Player PlayerDown;

    /// <summary>
    /// Takes the upper side in machine mode, where PlayerUp is put to sleep and balls come from
    /// PlayerMachine.GetNextBall.
    /// </summary>
    public PlayerMachine PlayerMachine;

    [HideInInspector]
    public Tournament tournament;
    #region dataForTournaments
    /// <summary>
    /// Picked by tournament player id, or replaced by the endless or multi profile. It supplies
    /// BallSpeed, RectScale, the PVP target Score and, in multiplayer, the looks given to
    /// PlayerDown.
    /// </summary>
    private PlayerData playerDataOpponent;
    private MachineData machineDataOpponent;
    /// <summary>
    /// Scale handed to each new Timer. It starts at the opponent's RectScale and shrinks by 0.05
    /// per timer, with a floor of 0.9.
    /// </summary>
    private float timerRectScale;
    #endregion

    /// <summary>
    /// Last crossing points computed by confirmOpponent, both kept so LOB_SMASH can use the back
    /// one. They hold TRASH until the first strike.
    /// </summary>
    private Vector3 intersectFront = Declaration.TRASH;
    private Vector3 intersectBack = Declaration.TRASH;
    /// <summary>
    /// Enum default is G_WAIT (value 0), so Update does nothing until StartTournament switches this
    /// to G_PLAY.
    /// </summary>
    private GAME_STATE state;
    /// <summary>
    /// Set by EndGameWon and read 1.5 s later by waitGameWon or waitGameWonMulti to choose between
    /// the cup popup and the table or menu.
    /// </summary>
    private bool wonCup;
    [HideInInspector]
    private Vector2 STRIKE_SPEED = Vector2.zero;
    /// <summary>
    /// Play time in seconds. Update adds frame time to it only while state is G_PLAY, and
    /// StartTournament resets it.
    /// </summary>
    private float duration;

    //pool
    public BasicPool PoolBall;
    /// <summary>
    /// Timer objects shown to the lower player. Each one is prepared once per match and handed out
    /// by confirmOpponent through GetObject.
    /// </summary>
    public BasicPool PoolTimer;

    /// <summary>
    /// Pool element 0, the only ball used outside machine mode. Machine mode hides it and takes
    /// balls from PlayerMachine instead.
    /// </summary>
    private BallLogic ballBasic;

    //data
    private int ScoreEndless;
    /// <summary>
    /// PVP progress. AddScore adds points, the bar shows ScoreCurr / ScoreMax, and IsScoreAchieved
    /// compares the two.
    /// </summary>
    private float ScoreCurr;
    private float ScoreMax;
    [HideInInspector]
    public int MachineBallCnt;
    private int MachineBallAllAmount;
    /// <summary>
    /// One-based match number within the tournament, sent with the FlurryLogic match result logs.
    /// </summary>
    private int matchNumFlurry;

    //data - perfect
    private int perfectCnt;
    private int perfectRowCnt;
    private bool perfect10Row;
    private bool perfect4RowRain;
    private bool perfect6RowMulti;

    //exclamation effect particle
    private ParticleSystem rocketFx;
    
    // tutorial states
    public TUT_STATE TutState = TUT_STATE.T_INVALID;

    /// <summary>
    /// Makes CollectStrikeData treat only its first call in a multiplayer match as the serve. It is
    /// reset to false when a MULTI tournament starts.
    /// </summary>
    private bool playerServe = false;

    /// <summary>
    /// Order within a match: G_PLAY from StartTournament, G_BEFOR_SUMMARY in
    /// EndGameWon/EndGameLose, then G_SUMMARY in the delayed wait* method.
    /// </summary>
    private enum GAME_STATE : int
    {
        G_WAIT,
        G_PLAY,
        G_BEFOR_SUMMARY,
        G_SUMMARY
    }

    /// <summary>
    /// Tutorial flow: T_LINE_STOP, then NextTutorialState moves to T_USER_1_TOUCH, the first touch
    /// moves to T_WAIT_TO_BAR, showBarInfo 1 s later moves to T_BAR_INFO, and the next touch
    /// returns to T_INVALID.
    /// </summary>
    public enum TUT_STATE : int
    {
        T_INVALID,
        T_LINE_STOP,
        T_USER_1_TOUCH, //very first touch
        T_WAIT_TO_BAR, //2.game is on pause
        T_BAR_INFO, //3.user has seen bar info and waiting for touch
        G_SUMMARY //just finished game
    }
    
    private void Awake ()
    { 
        this.serverMulti = MonoBehaviourSingleton<ServerMultiLogic>.Instance;
        // Needs a child named RocketFx with a ParticleSystem. ShowPerfectFx moves and replays this
        // single effect on each perfect strike.
        this.rocketFx = transform.FindChild("RocketFx").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Resets per-match state, then sets the game type and stats from t.Type, then chooses the
    /// opponent and strike speed. Next it resets the pools and HUD, prepares players and scenery,
    /// and schedules afterStartTournament. Pool reset must come before ballBasic is taken from
    /// element 0.
    /// </summary>
    public void StartTournament(GameLogic logic, Tournament t)
    {
        // 60 fps during play, lowered to 30 on weak devices. Every end-of-match path sets 30
        // again.
        Application.targetFrameRate = 60;
        if (Helper.IsWeakDevice())
        {
            Application.targetFrameRate = 30;
        }
        this.tournament = t;
        MonoBehaviourSingleton<OffersTennis>.Instance.LevelCount++;

        //stats playtime
        Upsight.setUserAttributeInt("gameplay_total_matches", Upsight.getUserAttributeInt("gameplay_total_matches") + 1);
        MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);
        //stats playtime end

        //clear
        duration = 0;
        // perfectCnt is cleared further down, next to the score reset.
        perfect10Row = perfect4RowRain = perfect6RowMulti = false;
        perfectRowCnt = 0;

        this.gameLogic = logic;
        // Drops entries left from a previous match, so Update does not time out or recycle stale
        // balls.
        fourArry.Clear();
        
        //weather premium unlocking
        if (WeatherManager.IsWeather(t.Id))
        {
            if (t.Id == 200 && !PersistenceData.Instance.SaveData.WP_Fog)
            {
                PersistenceData.Instance.SaveData.WP_Fog = true;
                PersistenceData.Instance.Save();
            }
            else if (t.Id == 201 && !PersistenceData.Instance.SaveData.WP_Rain)
            {
                PersistenceData.Instance.SaveData.WP_Rain = true;
                PersistenceData.Instance.Save();
            }
            else if (t.Id == 202 && !PersistenceData.Instance.SaveData.WP_Storm)
            {
                PersistenceData.Instance.SaveData.WP_Storm = true;
                PersistenceData.Instance.Save();
            }
        }
        else if (WeatherManager.IsUSA(t.Id) && WeatherManager.IsRain(t.Id) && !PersistenceData.Instance.SaveData.WP_Rain)
        {
            PersistenceData.Instance.SaveData.WP_Rain = true;
            PersistenceData.Instance.Save();
        }

        // Maps the tournament type to GameLogic.GAME_TYPE and bumps the saved per-mode play
        // counters that are sent to analytics.
        if (t.Type == Tournament.T_TYPE.PVP)
        {
            PersistenceData.Instance.SaveData.TournamentsData.SaveRemCnt++;
            this.gameLogic.Type = GameLogic.GAME_TYPE.G_PVP;
            PersistenceData.Instance.SaveData.PlayMTournament++;
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogTournamentMatch(PersistenceData.Instance.SaveData.PlayMTournament);
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogPlayTournament(WeatherManager.GetSeasonNum(tournament.Id), tournament.Name, tournament.CurrPlayerNum);
            // Counts as the first play of a tournament only at Status 0 with no opponent beaten
            // yet.
            if (tournament.Status == 0 && tournament.CurrPlayerNum == 0)
            {
                MonoBehaviourSingleton<FlurryLogic>.Instance.LogPlayTournamentFirst(WeatherManager.GetSeasonNum(tournament.Id), tournament.Name);
            }
        }
        else if (t.Type == Tournament.T_TYPE.MACHINE)
        {
            this.gameLogic.Type = GameLogic.GAME_TYPE.G_MACHINE;
        }
        else if (t.Type == Tournament.T_TYPE.ENDLESS)
        {
            Upsight.setUserAttributeInt("gameplay_mp_levels", Upsight.getUserAttributeInt("gameplay_mp_levels") + 1);
            this.gameLogic.Type = GameLogic.GAME_TYPE.G_ENDLESS;
            // The pause-ad mark is cleared again when ShowAdNotRewarded returns false, that is,
            // when no ad was shown.
            MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.MarkPauseAds();
            //if not lock, show ad on start match ranked
            if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
            {
                bool isInt = MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdNotRewarded("surfacepoint_start_mp");
                if (!isInt)
                {
                    MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ResetPauseAds();
                }
            }
            //if not lock, show ad on start match ranked end
            Upsight.recordMilestoneEvent("surfacepoint_start_mp", null);
            PersistenceData.Instance.SaveData.PlayMRanked++;
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogRankedMatch(PersistenceData.Instance.SaveData.PlayMRanked);
        }
        else if (t.Type == Tournament.T_TYPE.MULTI)
        {
            this.playerServe = false;
            this.gameLogic.Type = GameLogic.GAME_TYPE.G_MULTI;
            if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
            {
                MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdNotRewarded("surfacepoint_start_realtime");
            }
            
            Upsight.recordMilestoneEvent("surfacepoint_start_realtime", null);
            // Only the normal and invite match types add to a counter; any other MatchInvite value
            // logs nothing here.
            if (ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_NORMAL)
            {
                PersistenceData.Instance.SaveData.PlayMultiTour++;
                MonoBehaviourSingleton<FlurryLogic>.Instance.LogMultiTurnament(PersistenceData.Instance.SaveData.PlayMultiTour);
            }
            else if(ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_INVITE)
            {
                PersistenceData.Instance.SaveData.PlayMultiFriendly++;
                MonoBehaviourSingleton<FlurryLogic>.Instance.LogMultiFriendly(PersistenceData.Instance.SaveData.PlayMultiFriendly);
            }
        }
        else
        {
            Debug.LogError("MindBeh Wrong tournament type");
        }

        // The tutorial runs only for tournament id 0 against its first opponent. TutorialDone is
        // saved at once, so later runs skip it even if this match is abandoned.
        if (tournament.Id == 0 && tournament.CurrPlayerNum == 0)
        {
            this.TutState = TUT_STATE.T_LINE_STOP;
            PersistenceData.Instance.SaveData.TutorialDone = true;
            PersistenceData.Instance.Save();
        }
        TutorialBeh.Instance.gameObject.SetActive(false);
        this.nextStrikeSnd = UnityEngine.Random.Range(4, 8);

        // A negative id is clamped to 0 so indexing Players works. Endless and multiplayer then
        // replace the opponent entirely.
        int playerId = tournament.GetPlayerId();
        if (playerId < 0)
        {
            playerId = 0;
        }
        this.playerDataOpponent = MonoBehaviourSingleton<TournamentLogic>.Instance.Players[playerId];
        if (t.Type == Tournament.T_TYPE.ENDLESS)
        {
            this.playerDataOpponent = MonoBehaviourSingleton<TournamentLogic>.Instance.PlayerEndless;
        }
        else if (t.Type == Tournament.T_TYPE.MULTI)
        {
            this.playerDataOpponent = MonoBehaviourSingleton<TournamentLogic>.Instance.PlayerMulti;
        }

        // G_PLAY must be set before afterStartTournament fires, or that call returns without a
        // first strike.
        this.state = GAME_STATE.G_PLAY;
        // The hardware button opens the pause screen during play. Both end methods remove this
        // listener.
        HardwareButtonService.AddListener(MonoBehaviourSingleton<MenuLogic>.Instance.Hud.Pause.Show);

        this.PlayerUp.SetServePosition();
        this.PlayerDown.SetTakeServePosition();

        // Machine mode: PlayerUp sleeps and PlayerMachine supplies the balls. The total and the
        // counter start equal, so the progress bar starts empty.
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            this.machineDataOpponent = MonoBehaviourSingleton<TournamentLogic>.Instance.Machines[this.tournament.GetPlayerId()];
            this.PlayerUp.Sleep();
            this.PlayerMachine.PrepareToMatch(this.machineDataOpponent);
            this.MachineBallCnt = this.PlayerMachine.GetAllBallAmount();
            this.MachineBallAllAmount = this.MachineBallCnt;
        }
        else
        {
            this.PlayerUp.Waiting();
            if (t.Type == Tournament.T_TYPE.MULTI)
            {
                this.PlayerUp.PrepareToMatchMulti(serverMulti.OpponentSkin, serverMulti.OpponentShirt, serverMulti.OpponentShorts);
            }
            else
            {
                this.PlayerUp.PrepareToMatch(this.playerDataOpponent);
            }
            this.PlayerMachine.Sleep();
        }
        this.PlayerDown.Waiting();
        // In multiplayer, playerDataOpponent is the PlayerMulti profile at this point, so its
        // looks are applied to the lower player.
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.PlayerDown.PrepareToMatchMulti(this.playerDataOpponent.LookSkin, this.playerDataOpponent.LookTShirt, this.playerDataOpponent.LookShorts);
        }
        else
        {
            this.PlayerDown.PrepareToMatch(this.playerDataOpponent);
        }

        // Later checks override earlier ones: base opponent speed, then the endless profile, the
        // machine data, or the multi profile.
        this.STRIKE_SPEED = playerDataOpponent.BallSpeed;
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_ENDLESS)
        {
            this.STRIKE_SPEED = MonoBehaviourSingleton<TournamentLogic>.Instance.PlayerEndless.BallSpeed;
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            this.STRIKE_SPEED = this.machineDataOpponent.BallSpeed;
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.STRIKE_SPEED = MonoBehaviourSingleton<TournamentLogic>.Instance.PlayerMulti.BallSpeed;
        }
        this.timerRectScale = this.playerDataOpponent.RectScale;

        //init pool 
        for (int i = 0; i < this.PoolBall.Pool.Count; i++)
        {
            BallLogic ball = this.PoolBall.Pool[i].GetComponent<BallLogic>();
            ball.Init();
            ball.Prepare(Declaration.TRASH, 0);
            ball.Trash();
            ball.name = "Ball_" + i.ToString();
            this.PoolBall.Pool[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
        {
            this.PoolTimer.Pool[i].name = "Timer_" + i.ToString();
            // Timers get the tournament id, the starting rect scale and whether this is machine
            // mode.
            this.PoolTimer.Pool[i].GetComponent<Timer>().Prepare(tournament.Id, timerRectScale, this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE);
        }
        this.ballBasic = this.PoolBall.Pool[0].GetComponent<BallLogic>();
        this.ballBasic.gameObject.SetActive(this.gameLogic.Type != GameLogic.GAME_TYPE.G_MACHINE);

        this.perfectCnt = 0;

        this.ScoreCurr = 0;
        ScoreEndless = 0;
        // The PVP target score comes from the opponent. The bar starts at 0 / ScoreMax.
        this.ScoreMax = this.playerDataOpponent.Score;

        //refresh points
        this.Hud.Init(this.gameLogic.Type);
        this.Hud.RefreshBar(this.ScoreCurr / this.ScoreMax, false);
        this.Hud.RefreshScore(this.ScoreEndless, false);
        //refresh points -- end

        Invoke("afterStartTournament", 0.5f);

        this.Hud.Init(this.gameLogic.Type);
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.gameLogic.PrepareFieldEviroMulti(tournament);
        }
        else
        {
            this.gameLogic.PrepareFieldEviro(tournament);
        }
        this.gameLogic.ResetPeople();

        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.SetMultiServeTxt(serverMulti.IsFirstBall);
        }

        MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.MENU);
        MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.GAMEPLAY);
        MonoBehaviourSingleton<SndManager>.Instance.PlayVoiceOpening(WeatherManager.GetSeasonNum(tournament.Id));
        MonoBehaviourSingleton<SndManager>.Instance.PlayAudioUSA(tournament.Id);

        // For example, CurrPlayerNum 0 gives match number 1 in the logs.
        matchNumFlurry = tournament.CurrPlayerNum + 1;

        BirdManager.Instance.StartMatch(tournament);
        CloudManager.Instance.StartMatch(tournament);
        WeatherManager.Instance.StartMatch(tournament);
        // Single-player modes load the field for the tournament id. A multiplayer USA field maps
        // to 300 + field id, so field 2 loads 302. Other multiplayer fields get no
        // FieldMan.StartMatch.
        if (gameLogic.Type != GameLogic.GAME_TYPE.G_MULTI)
        {
            FieldMan.StartMatch(t.Id);
        }
        else if(ServerMultiLogic.Instance.IsFieldUSA)
        {
            FieldMan.StartMatch(300 + ServerMultiLogic.Instance.GetFieldId());
        }
    }
    
    // called 0.5 sec after tournament started
    private void afterStartTournament()
    {
        if (!this.IsPlaying())
            return;

        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            return;
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            this.PlayerMachine.PrepareToStrike();
        }
        else
        {
            this.PlayerUp.PrepareToStrike(this.ballBasic.IsNormal, this.ballBasic.StrikeType);
        }
    }
    
    /// <summary>
    /// Handles a strike by a local or AI player. It picks the ball and receiver, chooses the strike
    /// type and target, plays sounds, and sets the speed. Once the goal is met it overrides these
    /// with a fast shot to a corner. Then it builds the Bezier path, launches the ball, and queues
    /// the receiver through confirmOpponent.
    /// </summary>
    public void StrikeBall(Player player, bool isServe, bool isUp, bool wasPerfect, Vector3 rocketShotPosition)
    {
        BallLogic ball = null;
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            ball = this.PlayerMachine.GetNextBall();
        }
        else
        {
            ball = this.ballBasic;
        }
        Player opponent = null;
        if (player == this.PlayerUp)
        {
            opponent = this.PlayerDown;
        }
        else
        {
            opponent = this.PlayerUp;
        }

        Vector3 dir = Vector3.zero; //strike direction 
        Vector3 from = player.transform.position; //player position
        Vector3 dest = Vector3.zero; //strike destinationn/target
        from.y = 0;
        Player.STRIKE_TYPE type = Player.STRIKE_TYPE.INVALID;

        // Serve: the ball is placed at the player position minus (0.3, -STRIKE_SERVE_BALL_POINT_Y,
        // 0.05), so it sits raised by that height. The target is at least 2.5 units to the side,
        // on the far baseline. Example: from.x -1 and right edge 4 give x between 1.5 and 4 at
        // FieldLeftDown.z.
        if (isServe)
        {
            ball.Prepare(player.transform.position - new Vector3(0.3f, -Declaration.STRIKE_SERVE_BALL_POINT_Y, 0.05f), 0);
            isServe = false;
            type = Player.STRIKE_TYPE.SERVE;
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && serverMulti.IsFirstBall)
            {
                type = Player.STRIKE_TYPE.SERVE_DOWN;
            }
            float x = UnityEngine.Random.Range(from.x + 2.5f, FieldRightUp.position.x);
            // When the lower player serves first in multiplayer, the target is mirrored: left of
            // from.x - 2.5, on the FieldRightUp baseline.
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && serverMulti.IsFirstBall)
            {
                x = UnityEngine.Random.Range(FieldLeftDown.position.x, from.x - 2.5f);
            }
            float z = FieldLeftDown.position.z;
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && serverMulti.IsFirstBall)
            {
                z = FieldRightUp.position.z;
            }
            dest = new Vector3(x, 0f, z);
            dir = dest - from;
        }
        else
        {
            // Two separate random draws. 30% of strikes are LOB. For the upper player, another 20%
            // of the remaining 70% (14% overall) become LOB_SMASH, and the rest stay FLAT.
            type = Player.STRIKE_TYPE.FLAT;
            if (UnityEngine.Random.value < 0.3f)
            {
                type = Player.STRIKE_TYPE.LOB;
            }
            else if (isUp && UnityEngine.Random.value > 0.8f)
            {
                type = Player.STRIKE_TYPE.LOB_SMASH;
            }
            // A LOB_SMASH reaching the lower player is answered with a SMASH. Multiplayer then
            // overrides every rally shot to FLAT.
            if (!isUp && ball.StrikeType == Player.STRIKE_TYPE.LOB_SMASH)
            {
                type = Player.STRIKE_TYPE.SMASH;
            }
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
            {
                type = Player.STRIKE_TYPE.FLAT;
            }

            // Rally targets take any x across the court width on the receiver's baseline.
            float x = UnityEngine.Random.Range(FieldLeftDown.transform.position.x, FieldRightUp.position.x);
            float z = 0f;

            if (!isUp)
            {
                z = FieldRightUp.position.z;
            }
            else
            {
                z = FieldLeftDown.position.z;
            }
            dest = new Vector3(x, 0f, z);
            dir = dest - from;
        }

        if (isUp)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootUp();
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootDown();
        }

        // With no perfect, there is a 25% chance of a positive voice, half of those also get an
        // immediate neutral voice, and a neutral voice is always queued 0.3 s later within that
        // branch.
        if (wasPerfect == false && UnityEngine.Random.value < 0.25f)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayVoicePositive(WeatherManager.GetSeasonNum(tournament.Id));
            if (UnityEngine.Random.value > 0.5f)
            {
                MonoBehaviourSingleton<SndManager>.Instance.PlayVoiceNeutral(WeatherManager.GetSeasonNum(tournament.Id));
            }
            Invoke("neutralVoice", 0.3f);
        }

        if (wasPerfect)
        {
            this.ShowPerfectFx(rocketShotPosition);
        }

        // Moan on half of strikes and on every perfect one.
        if (UnityEngine.Random.value < 0.5f || wasPerfect)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayMoanMan();
        }
        // Endless acceleration: SpdUp is added to both ends. The clamp triggers only when x goes
        // past the limit and then sets both ends to it. Example: (10,12), SpdUp 0.5, limit 11
        // gives (10.5,12.5), then (11,13), then (11.5,13.5), which is clamped to (11,11).
        if (gameLogic.Type == GameLogic.GAME_TYPE.G_ENDLESS)
        {
            this.STRIKE_SPEED.x += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless.SpdUp;
            this.STRIKE_SPEED.y += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless.SpdUp;
            if (this.STRIKE_SPEED.x > MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless.SpdLimit)
            {
                this.STRIKE_SPEED = new Vector2(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless.SpdLimit, MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Endless.SpdLimit);
            }
        }
        else if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.STRIKE_SPEED.x += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdUp;
            this.STRIKE_SPEED.y += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdUp;
            if (this.STRIKE_SPEED.x > MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdLimit)
            {
                this.STRIKE_SPEED = new Vector2(MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdLimit, MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdLimit);
            }
        }

        float speed = UnityEngine.Random.Range(STRIKE_SPEED.x, STRIKE_SPEED.y);
        // In multiplayer, shots by the lower player are scaled by SLOW_BALL.
        if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && !player.IsUp)
        {
            speed *= ServerMultiLogic.SLOW_BALL;
        }

        // Once the score goal is reached, the ball switches mode and flies at
        // STRIKE_WINFIRE_SPEED. It is FLAT unless already a SMASH and aims at the corner away from
        // the receiver: a receiver at x > 0 is sent to the left edge.
        if (IsScoreAchieved())
        {
            ball.SwitchMode(false);
            speed = Declaration.STRIKE_WINFIRE_SPEED;
            if (type != Player.STRIKE_TYPE.SMASH)
            {
                type = Player.STRIKE_TYPE.FLAT;
            }
            float x = 0;
            if (opponent.transform.position.x > 0)
            {
                x = this.FieldLeftDown.position.x;
            }
            else
            {
                x = this.FieldRightUp.position.x;
            }
            float z = 0f;

            if (!isUp)
            {
                z = FieldRightUp.position.z;
            }
            else
            {
                z = FieldLeftDown.position.z;
            }
            dest = new Vector3(x, 0f, z);
            dir = dest - from;
        }

        // Fast lob smashes are damped by 21%, so 20 becomes 15.8. Speeds of 15 or below are left
        // alone.
        if (type == Player.STRIKE_TYPE.LOB_SMASH && speed > 15f)
        {
            speed *= 0.79f;
        }

        this.StrikeNotify();

        // The path starts from the ball's current position, which the serve branch has already
        // placed.
        Vector3[] path = BezierBall.Instance.InitPathBasic(ball.transform.position, dest, type);
        ball.Strike(dir.normalized, speed, player, path, type);
        // Skipped once the match has left G_PLAY. In machine mode, balls going to the sleeping
        // PlayerUp queue no FourData.
        if (this.IsPlaying())
        {
            if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE && opponent == this.PlayerUp)
            {
            }
            else
            {
                this.confirmOpponent(opponent, ball, dir.normalized, speed);
            }
        }
        // After the lower player strikes, timers are told via AfterStrike. In machine mode this
        // happens only for the last ball of a row, which also hides each timer's TransLine.
        if (!isUp)
        {
            if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
            {
                if (ball.LastInRow)
                {
                    for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
                    {
                        Timer timer = this.PoolTimer.Pool[i].GetComponent<Timer>();
                        timer.AfterStrike();
                        timer.TransLine.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
                {
                    this.PoolTimer.Pool[i].GetComponent<Timer>().AfterStrike();
                }
            }
        }
    }
    
    /// <summary>
    /// Works out where and when the receiver must hit: the strike height for the ball's type gives
    /// the crossing point on the ball's path, the distance over the speed gives the time, and the
    /// result is appended to fourArry. Update later counts that time down.
    /// </summary>
    private void confirmOpponent(Player player, BallLogic ball, Vector3 ballDir, float ballSpd)
    {
        float strikePointY = 0f;
        // Each strike type has its own contact height. Any other type logs an error and keeps
        // height 0.
        if (ball.StrikeType == Player.STRIKE_TYPE.FLAT || ball.StrikeType == Player.STRIKE_TYPE.LOB)
        {
            strikePointY = Declaration.STRIKE_FLAT_POINT_Y;
        }
        else if (ball.StrikeType == Player.STRIKE_TYPE.SERVE)
        {
            strikePointY = Declaration.STRIKE_SERVE_POINT_Y;
        }
        else if (ball.StrikeType == Player.STRIKE_TYPE.SERVE_DOWN)
        {
            strikePointY = Declaration.STRIKE_SERVE_POINT_Y;
        }
        else if (ball.StrikeType == Player.STRIKE_TYPE.LOB_SMASH)
        {
            strikePointY = Declaration.STRIKE_LOB_SMASH_POINT_Y;
        }
        else if (ball.StrikeType == Player.STRIKE_TYPE.SMASH)
        {
            strikePointY = Declaration.STRIKE_SMASH_POINT_Y;
        }
        else
        {
            Debug.LogError("Not : " + ball.StrikeType);
        }
        float stepBack = 0f;
        // The upper player in multiplayer meets the ball at a raised height, offset by STEP_BACK.
        if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            if (player.IsUp)
            {
                stepBack += ServerMultiLogic.STEP_BACK;
            }
        }
        float offsetTime = Player.LEAD;
        float distance = 0f;
        float distanceBack = 0f;
        float distanceFront = 0f;
        // Both crossings of that height are computed. The front one is used, except LOB_SMASH
        // takes the back crossing and its own lead time.
        this.intersectBack = ball.GetIntersectPoint(true, strikePointY + stepBack, ref distanceBack);
        this.intersectFront = ball.GetIntersectPoint(false, strikePointY + stepBack, ref distanceFront);
        distance = distanceFront;

        player.intersectPoint = this.intersectFront;
        if (ball.StrikeType == Player.STRIKE_TYPE.LOB_SMASH)
        {
            player.intersectPoint = this.intersectBack;
            offsetTime = Player.LEAD_LOB_SMASH;
            distance = distanceBack;
        }
        player.intersectPoint.y = 0;
        // Time until the receiver must hit, minus a lead. Example: distance 12 at speed 20 with a
        // lead of 0.1 gives 0.5 s.
        float TT_intersect = distance / ballSpd - offsetTime;

        // The receiver stands 1 unit beside the crossing point, on the side away from its current
        // x, and strikeDir records which side. The lower player facing a LOB_SMASH always shifts
        // left by 0.3.
        float sideShift = 1f;
        if (!player.IsUp)
        {
            if (ball.StrikeType == Player.STRIKE_TYPE.LOB_SMASH)
            {
                player.strikeDir = -1;
                player.intersectPoint.x -= sideShift * 0.3f;
            }
            else if (player.intersectPoint.x > player.transform.position.x)
            {
                player.strikeDir = -1;
                player.intersectPoint.x -= sideShift;
            }
            else
            {
                player.strikeDir = 1;
                player.intersectPoint.x += sideShift;
            }
        }
        else
        {
            if (player.intersectPoint.x > player.transform.position.x)
            {
                player.strikeDir = -1;
                player.intersectPoint.x -= sideShift;
            }
            else
            {
                player.strikeDir = 1;
                player.intersectPoint.x += sideShift;
            }
        }

        FourData data = new FourData();
        data.TTIntersect = TT_intersect;
        data.Player = player;
        data.Timer = null;
        data.Ball = ball;
        data.DelayUse = false;
        // Only the lower receiver gets a Timer. Each one shrinks the next timer's scale: 1.0,
        // 0.95, 0.9, then 0.9 stays.
        if (!player.IsUp)
        {
            data.Timer = this.PoolTimer.GetObject().GetComponent<Timer>();
            data.Timer.Init(player.intersectPoint.z, TT_intersect, ball.StrikeType == Player.STRIKE_TYPE.LOB_SMASH, this.timerRectScale, true);
            this.timerRectScale -= 0.05f;
            if (this.timerRectScale < 0.9f)
            {
                this.timerRectScale = 0.9f;
            }
        }
        // Appended last, so fourArry[0] is the oldest pending ball, the one input() acts on.
        fourArry.Add(data);
    }
    
    /// <summary>
    /// Puts both players to sleep and resets ball effects, marks, timer labels, crowd, clouds and
    /// birds. Used by all four delayed end methods.
    /// </summary>
    public void CleanField()
    {
        this.PlayerUp.Sleep();
        this.PlayerDown.Sleep();
        this.ballBasic.FxPool.Reset();
        this.ballBasic.MarkPool.Reset();
        for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
        {
            this.PoolTimer.Pool[i].GetComponent<Timer>().TxtPerfect.SetActive(false);
        }
        this.gameLogic.CleanTribune();
        CloudManager.Instance.ResetPool();
        BirdManager.Instance.ResetPool();
    }
    
    public void StrikeNotify()
    {
        // Example: at 1 the counter drops to 0, is refilled with 4 to 7, and a shout plays 0.5 s
        // later.
        this.nextStrikeSnd--;
        if (this.nextStrikeSnd <= 0)
        {
            this.nextStrikeSnd = UnityEngine.Random.Range(4, 8);
            Invoke("shoutSfx", 0.5f);
        }
    }

    private void shoutSfx()
    {
        // The shout is skipped once the goal is met, leaving the win sequence quiet.
        if (!this.IsScoreAchieved())
            MonoBehaviourSingleton<SndManager>.Instance.PlayShout();
    }

    private void neutralVoice()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayVoiceNeutral(WeatherManager.GetSeasonNum(tournament.Id));
    }
    
    public void ShowPerfectFx(Vector3 pos)
    {
        this.rocketFx.transform.position = pos;
        this.rocketFx.gameObject.SetActive(true);
        this.rocketFx.Play();
    }

    #region Score handling
    public void AddPerfect()
    {
        this.perfectCnt++;
    }

    /// <summary>
    /// Counts the current perfect streak; clear resets it to 0 after the increment. The three flags
    /// latch for the rest of the match: 10 in a row anywhere, 4 in rain, 6 in multiplayer.
    /// </summary>
    public void AddPerfectRow(bool clear)
    {
        this.perfectRowCnt++;
        if (clear)
        {
            this.perfectRowCnt = 0;
        }
        if (this.perfectRowCnt >= 10)
        {
            this.perfect10Row = true;
        }
        if (this.perfectRowCnt >= 4 && WeatherManager.IsRain(tournament.Id))
        {
            this.perfect4RowRain = true;
        }
        if (this.perfectRowCnt >= 6 && this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.perfect6RowMulti = true;
        }
    }

    /// <summary>
    /// Endless only: +1 per return and +2 when perfect. Other modes return without changes.
    /// </summary>
    public void AddScoreEndless(bool perfect)
    {
        if (this.gameLogic.Type != GameLogic.GAME_TYPE.G_ENDLESS)
        {
            return;
        }
        this.ScoreEndless++;
        if (perfect)
        {
            this.ScoreEndless++;
        }
        this.Hud.RefreshScore(this.ScoreEndless, perfect);
    }
    
    /// <summary>
    /// Returns at once unless the mode is PVP. The bar ratio is capped at 1, so 45 of 40 shows
    /// full.
    /// </summary>
    public void AddScore(float points, bool perfect)
    {
        if (this.gameLogic.Type != GameLogic.GAME_TYPE.G_PVP)
        {
            return;
        }
        this.ScoreCurr += points;
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            this.Hud.RefreshBar(Mathf.Min(1f, (this.MachineBallAllAmount - this.MachineBallCnt) / this.MachineBallAllAmount), false);
        }
        else
        {
            this.Hud.RefreshBar(Mathf.Min(1f, this.ScoreCurr / this.ScoreMax), perfect);
        }
    }

    /// <summary>
    /// Multiplayer reuses ScoreEndless as its return counter.
    /// </summary>
    public void AddScoreMulti()
    {
        if (this.gameLogic.Type != GameLogic.GAME_TYPE.G_MULTI)
        {
            return;
        }
        this.ScoreEndless++;
        this.Hud.RefreshScore(this.ScoreEndless, false);
    }

    public void AddScoreMachine()
    {
        if (this.gameLogic.Type != GameLogic.GAME_TYPE.G_MACHINE)
        {
            return;
        }
        this.MachineBallCnt--;
        // The float cast keeps the fraction: 20 balls with 5 left gives 1 - 0.25 = 0.75.
        this.Hud.RefreshBar(Mathf.Min(1f, 1 - this.MachineBallCnt / (float)this.MachineBallAllAmount), false);
    }
    #endregion
    
    /// <summary>
    /// Decides the win-fire shot in StrikeBall. Endless and multiplayer never reach a goal, machine
    /// mode reaches it at 0 balls left, and PVP reaches it at ScoreCurr &gt;= ScoreMax.
    /// </summary>
    public bool IsScoreAchieved()
    {
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_ENDLESS)
        {
            return false;
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            return MachineBallCnt <= 0;
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            return false;
        }
        return this.ScoreCurr >= this.ScoreMax;
    }

    public bool IsPlaying()
    {
        return this.state == GAME_STATE.G_PLAY;
    }

    public bool IsBeforeSummary
    {
        get
        {
            return this.state == GAME_STATE.G_BEFOR_SUMMARY;
        }
    }

    public int GetEndlessScore()
    {
        return this.ScoreEndless;
    }

    public bool IsMachineMode()
    {
        return this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE;
    }

    public bool IsMultiplayerMode()
    {
        return this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI;
    }
    
    /// <summary>
    /// Guards against repeat calls: a second loss during the delay returns, and in multiplayer so
    /// does a loss after the summary. It freezes play and resets the tournament for a loss. The
    /// result screen runs 1.5 s later in waitGameLose or waitGameLoseMulti.
    /// </summary>
    public void EndGameLose()
    {
        if (this.state == GAME_STATE.G_BEFOR_SUMMARY)
            return;  
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && this.state == GAME_STATE.G_SUMMARY)
            return;
        HardwareButtonService.RemoveListener(MonoBehaviourSingleton<MenuLogic>.Instance.Hud.Pause.Show);
        this.state = GAME_STATE.G_BEFOR_SUMMARY;
        serverMulti.EndPlaying();
        
        this.PlayerUp.EndGame(true);
        this.PlayerDown.EndGame(false);

        MonoBehaviourSingleton<SndManager>.Instance.PlayVoiceNegative(WeatherManager.GetSeasonNum(tournament.Id));

        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            this.tournament.ResetByLoseMulti();
        }
        else
        {
            this.tournament.ResetByLose();
        }
        // Multiplayer resets both the tournament object and the saved tournament data.
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            PersistenceData.Instance.SaveData.TournamentsData.ResetByLoseMultiplayer();
        }
        this.tournament.RefreshBalance(false);

        // During the multiplayer delay the hardware button is bound to DoNothing. The delayed
        // method removes that same delegate.
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            Invoke("waitGameLoseMulti", 1.5f);
            HardwareButtonService.AddListener(DoNothing);
        }
        else
        {
            Invoke("waitGameLose", 1.5f);
        }
        // Timers get AfterStrike so any running countdown reacts to the end.
        for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
        {
            this.PoolTimer.Pool[i].GetComponent<Timer>().AfterStrike();
        }
        MonoBehaviourSingleton<SndManager>.Instance.PlayDisappointment();
    }

    /// <summary>
    /// Empty handler that gives the hardware button a harmless target between the multiplayer end
    /// and the menu.
    /// </summary>
    private void DoNothing()
    {
    }

    /// <summary>
    /// Runs 1.5 s after EndGameLose outside multiplayer. It moves to G_SUMMARY, logs, parks all
    /// balls, opens the challenge menu or loss table, then grants unlocks, saves and restores 30
    /// fps.
    /// </summary>
    private void waitGameLose()
    {
        this.state = GAME_STATE.G_SUMMARY;

        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_PVP)
        {
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogTournamentInfo(WeatherManager.GetSeasonNum(tournament.Id), tournament.Name, matchNumFlurry, 0);
        }

        for (int i = 0; i < this.PoolBall.Pool.Count; i++)
        {
            this.PoolBall.Pool[i].GetComponent<BallLogic>().Trash();
        }
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.LunchChallengeMenu();
        }
        else
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.LunchTableLose(this.tournament);
        }
        this.Hud.Show(false);
        this.CleanField();
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_PVP)
        {
            Upsight.recordMilestoneEvent("surfacepoint_lose_sp", null);
        }
        else if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_ENDLESS)
        {
            // Ending an endless run with at least one point unlocks character 24 once and reports
            // the achievement every time.
            if (ScoreEndless >= 1)
            {
                //unlock igor2
                if (!PersistenceData.Instance.SaveData.IsUnlocked(24))
                {
                    PersistenceData.Instance.SaveData.UnlockCharacter(24, true, false);
                    MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                    MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(24, Localization.Get("MENU_ACHV_COMPLETE_RANK_MATCH_MADE"));
                }
                //unlock igor2 end
                SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_WORLD_COMPETITION);
            }
            Upsight.recordMilestoneEvent("surfacepoint_finish_mp", null);
        }

        // PerfectAll is a lifetime total, so 90 saved plus 10 from this match reaches the 100
        // threshold.
        PersistenceData.Instance.SaveData.PerfectAll += this.perfectCnt;
        if (PersistenceData.Instance.SaveData.PerfectAll >= 100)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(22))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(22, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(22, Localization.Get("MENU_ACHV_MAKE_100_PERFECT_MADE"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_ADVANCE_PLY);
        }
        // The 10-streak latched during play unlocks character 23 and its achievement.
        if (perfect10Row)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(23))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(23, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(23, Localization.Get("MENU_ACHV_MAKE_ROW_10_PERFECT_MADE"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_PURE_PERFECTION);
        }
        
        checkAchivments();
        // Weather and USA field effects are torn down only for the seasons that started them.
        if (TournamentsData.IsSeasonWeather(tournament) || TournamentsData.IsSeasonWeatherUSA(tournament))
        {
            WeatherManager.Instance.EndMatch();
        }
        if (TournamentsData.IsSeasonUSA(tournament))
        {
            FieldMan.Clean();
        }
        // summaryLogic(false) picks the loss point by mode; machine mode gets none.
        this.summaryLogic(false);
        MonoBehaviourSingleton<SndManager>.Instance.StopAudioUSA();
        PersistenceData.Instance.Save();
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Shared by both single-player end paths: weather flags, the rain streak flag and the
    /// cumulative storm perfect count. Each unlock pops its character only the first time, while
    /// the achievement call repeats.
    /// </summary>
    private void checkAchivments()
    {
        if (PersistenceData.Instance.SaveData.WP_Fog && PersistenceData.Instance.SaveData.WP_Rain && PersistenceData.Instance.SaveData.WP_Storm)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(50))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(50, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(50, Localization.Get("MENU_ACHV_S2_WATERPROOF"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_S2_WATERPROOF);
        }
        if (perfect4RowRain)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(52))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(52, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(52, Localization.Get("MENU_ACHV_S2_RANINGCHAMPION"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_S2_RANINGCHAMPION);
        }
        // blind luck
        if (WeatherManager.IsStorm(tournament.Id))
        {
            // Storm perfects accumulate across matches: 9 saved plus 6 in a storm match gives 15
            // and unlocks character 51.
            PersistenceData.Instance.SaveData.PerfectAllStorm += this.perfectCnt;
        }
        if (PersistenceData.Instance.SaveData.PerfectAllStorm >= 15)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(51))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(51, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(51, Localization.Get("MENU_ACHV_S2_BLINDLUCK"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_S2_BLINDLUCK);
        }
    }

    /// <summary>
    /// Returns if already ending. Unlike the loss path, balls are parked at once and the crowd
    /// cheers. Whether this win also takes the cup is settled here, before the delayed method reads
    /// wonCup.
    /// </summary>
    public void EndGameWon()
    {
        if (this.state == GAME_STATE.G_BEFOR_SUMMARY)
            return;

        HardwareButtonService.RemoveListener(MonoBehaviourSingleton<MenuLogic>.Instance.Hud.Pause.Show);
        this.state = GAME_STATE.G_BEFOR_SUMMARY;
        serverMulti.EndPlaying();

        this.gameLogic.HappyPeople();

        for (int i = 0; i < this.PoolBall.Pool.Count; i++)
        {
            this.PoolBall.Pool[i].GetComponent<BallLogic>().Trash();
        }
        this.PlayerUp.EndGame(false);
        this.PlayerDown.EndGame(true);
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            Invoke("waitGameWonMulti", 1.5f);
            HardwareButtonService.AddListener(DoNothing);
        }
        else
        {
            Invoke("waitGameWon", 1.5f);
        }
        this.tournament.RefreshBalance(true);
        this.wonCup = false;
        // Friendly invite matches in multiplayer never call WonMatch, so they never take a cup.
        if (this.gameLogic.Type != GameLogic.GAME_TYPE.G_MULTI || ServerMultiLogic.Instance.MatchInvite != ServerMultiLogic.MATCH_TYPE.MM_INVITE)
        {
            this.wonCup = this.tournament.WonMatch();
        }
        
        if (wonCup)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayAplause(1);
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayAplause(0);
        }
        MonoBehaviourSingleton<SndManager>.Instance.PlayReferee();
    }
    
    /// <summary>
    /// Runs 1.5 s after EndGameWon outside multiplayer. A cup shows the won popup, unlocks the next
    /// tournament and sets an analytics flag for its id; otherwise the table opens. Both then tidy
    /// the scene, run summaryLogic(true), grant unlocks and save.
    /// </summary>
    private void waitGameWon()
    {
        this.state = GAME_STATE.G_SUMMARY;

        if (this.tournament.Type == Tournament.T_TYPE.PVP)
        {
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogTournamentInfo(WeatherManager.GetSeasonNum(tournament.Id), tournament.Name, matchNumFlurry, 1);
        }

        if (this.wonCup)
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.PopupWon.Show(this.tournament);
            if (tournament.Type == Tournament.T_TYPE.MACHINE)
            {
                // The challenge label is one-based: challengeId 0 gives "R1".
                MonoBehaviourSingleton<FlurryLogic>.Instance.LogChallengePass("R" + (PersistenceData.Instance.SaveData.ChallengeData.challengeId + 1).ToString(), PersistenceData.Instance.SaveData.ChallengeData.Attempts);
            }
            MonoBehaviourSingleton<TournamentLogic>.Instance.UnlockNextTournament(tournament);
            MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_TOURNAMENT);
            // Only the listed tournament ids set an attribute. Any other id sets nothing.
            switch (this.tournament.Id)
            {
                case 0: Upsight.setUserAttributeBool("progress_sp_win_s_one_war_saw", true); break;
                case 1: Upsight.setUserAttributeBool("progress_sp_win_s_one_tokyo", true); break;
                case 2: Upsight.setUserAttributeBool("progress_sp_win_s_one_berlin", true); break;
                case 3: Upsight.setUserAttributeBool("progress_sp_win_s_one_paris", true); break;
                case 4: Upsight.setUserAttributeBool("progress_sp_win_s_one_newyork", true); break;
                case 5: Upsight.setUserAttributeBool("progress_sp_win_s_one_moscow", true); break;
                case 6: Upsight.setUserAttributeBool("progress_sp_win_s_one_london", true); break;
                case 7: Upsight.setUserAttributeBool("progress_sp_win_s_one_toronto", true); break;
                case 8: Upsight.setUserAttributeBool("progress_sp_win_s_one_sydney", true); break;
                case 9: Upsight.setUserAttributeBool("progress_sp_win_s_one_la", true); break;
                case 10: Upsight.setUserAttributeBool("progress_sp_win_s_one_beijing", true); break;
                case 11: Upsight.setUserAttributeBool("progress_sp_win_s_one_dubai", true); break;

                case 200: Upsight.setUserAttributeBool("progress_sp_win_stwo_liverpool", true); break;
                case 201: Upsight.setUserAttributeBool("progress_sp_win_stwo_newcastle", true); break;
                case 202: Upsight.setUserAttributeBool("progress_sp_win_stwo_manchest", true); break;
                case 203: Upsight.setUserAttributeBool("progress_sp_win_stwo_york", true); break;
                case 204: Upsight.setUserAttributeBool("progress_sp_win_stwo_glasgow", true); break;
                case 205: Upsight.setUserAttributeBool("progress_sp_win_stwo_birming", true); break;
                case 206: Upsight.setUserAttributeBool("progress_sp_win_stwo_oxford", true); break;
                case 207: Upsight.setUserAttributeBool("progress_sp_win_stwo_cambridge", true); break;
                case 208: Upsight.setUserAttributeBool("progress_sp_win_stwo_bristol", true); break;
                case 209: Upsight.setUserAttributeBool("progress_sp_win_stwo_cardiff", true); break;
                case 210: Upsight.setUserAttributeBool("progress_sp_win_stwo_edinburgh", true); break;
                case 211: Upsight.setUserAttributeBool("progress_sp_win_stwo_london", true); break;

                case 300: Upsight.setUserAttributeBool("progress_sp_win_sthree_losang", true); break;
                case 301: Upsight.setUserAttributeBool("progress_sp_win_sthree_alaska", true); break;
                case 302: Upsight.setUserAttributeBool("progress_sp_win_sthree_canyon", true); break;
                case 303: Upsight.setUserAttributeBool("progress_sp_win_sthree_sanfran", true); break;
                case 304: Upsight.setUserAttributeBool("progress_sp_win_sthree_farm", true); break;
                case 305: Upsight.setUserAttributeBool("progress_sp_win_sthree_texas", true); break;
                case 306: Upsight.setUserAttributeBool("progress_sp_win_sthree_carrier", true); break;
                case 307: Upsight.setUserAttributeBool("progress_sp_win_sthree_bbq", true); break;
                case 308: Upsight.setUserAttributeBool("progress_sp_win_sthree_chinato", true); break;
                case 309: Upsight.setUserAttributeBool("progress_sp_win_sthree_yellows", true); break;
                case 310: Upsight.setUserAttributeBool("progress_sp_win_sthree_area", true); break;
                case 311: Upsight.setUserAttributeBool("progress_sp_win_sthree_newyor", true); break;
            }
        }
        else
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.LunchTableWon(this.tournament);
        }
        if (TournamentsData.IsSeasonWeather(tournament) || TournamentsData.IsSeasonWeatherUSA(tournament))
        {
            WeatherManager.Instance.EndMatch();
        }
        if (TournamentsData.IsSeasonUSA(tournament))
        {
            FieldMan.Clean();
        }
        this.Hud.Show(false);

        this.CleanField();
        MonoBehaviourSingleton<SndManager>.Instance.PlayVoiceEnding(WeatherManager.GetSeasonNum(tournament.Id));
        this.summaryLogic(true);
        
        // Same lifetime perfect tally and unlocks as the loss path, here after summaryLogic.
        PersistenceData.Instance.SaveData.PerfectAll += this.perfectCnt;
        if (PersistenceData.Instance.SaveData.PerfectAll >= 100)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(22))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(22, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(22, Localization.Get("MENU_ACHV_MAKE_100_PERFECT_MADE"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_ADVANCE_PLY);
        }
        if (this.perfect10Row)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(23))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(23, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(23, Localization.Get("MENU_ACHV_MAKE_ROW_10_PERFECT_MADE"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_PURE_PERFECTION);
        }
        
        checkAchivments();
        Upsight.recordMilestoneEvent("surfacepoint_win_sp", null);
        MonoBehaviourSingleton<SndManager>.Instance.StopAudioUSA();
        PersistenceData.Instance.Save();
        Application.targetFrameRate = 30;
    }
    
    /// <summary>
    /// Machine matches report nothing. Any win reports the single-player win point, since win is
    /// tested before the mode. Losses choose the point by mode, and only endless passes its score
    /// with the flag set.
    /// </summary>
    public void summaryLogic(bool win)
    {
        if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
        {
            return;
        }
        if (win)
        {
            ASingleton<GMSLogic>.Instance.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_SINGEL_WIN, false, win, 0);
        }
        else if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_PVP)
        {
            ASingleton<GMSLogic>.Instance.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_SINGEL_LOSE, false, win, 0);
        }
        else if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_ENDLESS)
        {
            ASingleton<GMSLogic>.Instance.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_RANK_END, true, win, ScoreEndless);
        }
        else if(this.gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
        {
            ASingleton<GMSLogic>.Instance.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_MULTI_END, true, win, 0);
        }
    }
    
    /// <summary>
    /// Lets PlayerMachine queue its own balls, which confirmOpponent skips in machine mode, into
    /// the same list Update processes.
    /// </summary>
    public void AddFourDataFromMachine(ref FourData data)
    {
        fourArry.Add(data);
    }
    /// <summary>
    /// Index of the entry to recycle this frame. When several entries report 1, the last one wins,
    /// so at most one is removed per frame.
    /// </summary>
    int toDestIndex = -1;
    List<FourData> fourArry = new List<FourData>();
    /// <summary>
    /// Runs only in G_PLAY. It adds frame time, reads input, and then asks every FourData entry for
    /// a result.
    /// </summary>
    private void Update()
    {
        if (state != GAME_STATE.G_PLAY)
            return;

        this.duration += Time.deltaTime;
        // TV view uses the "B" button. Touch input is ignored while the pause HUD or MenuPause is
        // open.
        if (MonoBehaviourSingleton<View>.Instance.ViewType == View.VIEW_TYPE.VIEW_3D_TV)
        {
            if (Input.GetButtonDown("B"))
            {
                input();
            }
        }
        else if (!Hud.Pause.gameObject.activeSelf && !MenuPause.IN_USE)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    // Touches in the top 10% are skipped: on a 1080-pixel screen, a touch above y
                    // 972 (Unity measures y from the bottom) never reaches input(). Each new touch
                    // in a frame calls input() once.
                    if (t.position.y > Screen.height * 0.9f)
                        continue;
                    input();
                }
            }
        }

        toDestIndex = -1;
        for (int x = 0; x < fourArry.Count; x++)
        {
            int result = fourArry[x].Update(this.gameLogic); // just check the fourdata and do not change size of list fourArry!
            // -1 ends the match as a loss. PlayerMachine stops first, the list is emptied, and in
            // multiplayer the server is told before the loop breaks.
            if (result == -1)
            {
                this.PlayerMachine.Clear();
                EndGameLose();
                fourArry.Clear();
                if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
                {
                    this.serverMulti.SendPlayerLose();                    
                }
                break;
            }
            else if (result == 1)
            {
                toDestIndex = x;
            }
        }

        // Removal happens after the loop so indices stay valid while iterating. In machine mode
        // the ball returns to PlayerMachine before the entry is recycled.
        if (toDestIndex != -1)
        {
            if (this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE)
            {
                this.PlayerMachine.AddStrikeBall(fourArry[toDestIndex].Ball);
            }
            fourArry[toDestIndex].Recycling(this.gameLogic.Type == GameLogic.GAME_TYPE.G_MACHINE);
            fourArry.RemoveAt(toDestIndex);
        }
    }
    #region logika tutorialu
    
    /// <summary>
    /// In G_WAIT or G_SUMMARY a touch only resumes play. In play, the tutorial steps take priority.
    /// Otherwise, in multiplayer, the first touch serves, and after that, like other modes, touches
    /// go to the oldest pending timer only when PlayerUp struck its ball.
    /// </summary>
    private void input()
    {
        if (this.state == GAME_STATE.G_WAIT || this.state == GAME_STATE.G_SUMMARY)
        {
            this.state = GAME_STATE.G_PLAY;
        }
        else if (this.state == GAME_STATE.G_PLAY)
        {
            if (this.TutState != TUT_STATE.T_INVALID)
            {
                // First tutorial touch: it hits the first queued timer, restores time scale 1, and
                // schedules the bar info 1 s later in scaled time.
                if(this.TutState == TUT_STATE.T_USER_1_TOUCH)
                {
                    fourArry[0].Timer.InputDevice();
                    this.TutState = TUT_STATE.T_WAIT_TO_BAR;

                    Time.timeScale = 1f;
                    Invoke("showBarInfo", 1f);
                    MonoBehaviourSingleton<TutorialBeh>.Instance.TurnOff();
                }
                else if (this.TutState == TUT_STATE.T_BAR_INFO)
                {                    
                    Time.timeScale = 1f;
                    MonoBehaviourSingleton<TutorialBeh>.Instance.ShowBarHud(false);
                    TutorialBeh.Instance.gameObject.SetActive(false);
                    TutState = TUT_STATE.T_INVALID;
                }
            }
            else if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI)
            {
                // The local serve: the server state moves to playing, CollectStrikeData fills the
                // outgoing strike, and PlayerDown starts the serve.
                if (serverMulti.State == ServerMultiLogic.M_STATE.M_WAIT_SERVE && serverMulti.IsFirstBall)
                {
                    serverMulti.State = ServerMultiLogic.M_STATE.M_PLAYING;
                    CollectStrikeData(PlayerDown);
                    PlayerDown.PrepareToServe();
                    TxtNetInfo.gameObject.SetActive(false);
                }
                else
                {
                    if (fourArry.Count == 0)
                    {
                        return;
                    }
                    if (fourArry[0].Ball.BallFromPlayer == this.PlayerUp)
                    {
                        fourArry[0].Timer.InputDevice();
                    }
                }
            }
            else
            {
                if (fourArry.Count == 0)
                {
                    return;
                }
                if (fourArry[0].Ball.BallFromPlayer == this.PlayerUp)
                {
                    fourArry[0].Timer.InputDevice();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Freezes PlayerMachine and every timer's movement.
    /// </summary>
    public void WrongTimerInput()
    {
        this.PlayerMachine.StopLogic();
        for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
        {
            this.PoolTimer.Pool[i].GetComponent<Timer>().StopMove();
        }
    }
    
    public Tournament GetTournament()
    {
        return this.tournament;
    }

    /// <summary>
    /// true shows the "you serve" text (key suffix 0) and false shows the other text (suffix 1).
    /// </summary>
    public void SetMultiServeTxt(bool isServer)
    {
        if (isServer)
        {
			TxtNetInfo.text = Localization.Get("MENU_MULTIPLAYER_SERVE_0_INFO");
        }
        else
        {
			TxtNetInfo.text = Localization.Get("MENU_MULTIPLAYER_SERVE_1_INFO");
        }
        this.TxtNetInfo.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Re-adds the pause listener, then moves T_LINE_STOP to the strike prompt. T_WAIT_TO_BAR
    /// freezes time with timeScale 0 and shows the bar explanation. Other states only re-add the
    /// listener.
    /// </summary>
    public void NextTutorialState()
    {
        HardwareButtonService.AddListener(MonoBehaviourSingleton<MenuLogic>.Instance.Hud.Pause.Show);
        if (this.TutState == TUT_STATE.T_LINE_STOP)
        {
            MonoBehaviourSingleton<TutorialBeh>.Instance.Show(true,Localization.Get("TUT_BALL_STRIKE"));
            this.TutState = TUT_STATE.T_USER_1_TOUCH;
        }
        else if (this.TutState == TUT_STATE.T_WAIT_TO_BAR)
        {
            Time.timeScale = 0f;
            Hud.ShowPvpHudTutorial();
            MonoBehaviourSingleton<TutorialBeh>.Instance.Show(false, Localization.Get("TUT_HUD_INFO"));
            MonoBehaviourSingleton<TutorialBeh>.Instance.ShowBarHud(true);
            this.TutState = TUT_STATE.T_BAR_INFO;
        }
    }
    
    /// <summary>
    /// Invoke target, called 1 s after the first tutorial touch.
    /// </summary>
    private void showBarInfo()
    {
        this.NextTutorialState();
    }

    /// <summary>
    /// Replays the local player's multiplayer strike from StrikeDataToSend, always toward PlayerUp.
    /// The ball first gets the path minus its last 5 points. After confirmOpponent sets the
    /// receiver's intercept, the path is cut to end at that intercept.
    /// </summary>
    public void StrikeBallMultiMe(Player player, bool isServe, bool isUp)
    {
        BallLogic ball = this.ballBasic;
        Player opponent = this.PlayerUp;
        if (isUp)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootUp();
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootDown();
        }
        if (UnityEngine.Random.value < 0.5f)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayMoanMan();
        }

        this.StrikeNotify();
        // Only a SERVE_DOWN repositions the ball to the sent position. Rally strikes start where
        // the ball already is.
        if (serverMulti.StrikeDataToSend.StrikeType == Player.STRIKE_TYPE.SERVE_DOWN)
        {
            ball.Prepare(serverMulti.StrikeDataToSend.BallPosition, 0);
        }

        Vector3[] path = BezierBall.Instance.InitPathBasic(ball.transform.position, serverMulti.StrikeDataToSend.EndCourt, serverMulti.StrikeDataToSend.StrikeType);
        Vector3[] pathInter = new Vector3[path.Length - 5];
        for (int i = 0; i < pathInter.Length ; i ++)
        {
            pathInter[i] = path[i];
        }
        ball.Strike(serverMulti.StrikeDataToSend.Dir.normalized, serverMulti.StrikeDataToSend.BallSpeed, player, pathInter, serverMulti.StrikeDataToSend.StrikeType);
        if (this.IsPlaying())
        {
            confirmOpponent(opponent, ball, serverMulti.StrikeDataToSend.Dir.normalized, serverMulti.StrikeDataToSend.BallSpeed);
        }
        // Finds the first segment after index 0 whose z range contains the intercept z and keeps
        // points 0 to i. Example: 20 points, crossing at i = 12, remove 7 and keep 13. With no
        // crossing, the whole path is kept.
        int toRemove = 0;
        Vector3 _intersect = opponent.intersectPoint;
        for (int i = 0; i < path.Length - 1; i++)
        {
            Vector3 p0 = path[i];
            Vector3 p1 = path[i + 1];

            if (p0.z <= _intersect.z && _intersect.z <= p1.z && i > 0)
            {
                toRemove = path.Length - i - 1;
                break;
            }
        }
        pathInter = new Vector3[path.Length - toRemove];
        for (int i = 0; i < pathInter.Length; i++)
        {
            pathInter[i] = path[i];            
        }

        ball.UpdatePath(pathInter);
        // The ball's mode follows the sent perfect flag, which is then cleared so the next strike
        // starts unset.
        ball.SwitchMode(!serverMulti.StrikeDataToSend.IsPerfect);
        serverMulti.StrikeDataToSend.IsPerfect = false;
        if (!isUp)
        {
            for (int i = 0; i < this.PoolTimer.Pool.Count; i++)
            {
                this.PoolTimer.Pool[i].GetComponent<Timer>().AfterStrike();
            }
        }
        ServerMultiLogic.Instance.CheckResponseTime(true);
    }

    /// <summary>
    /// Replays the remote player's strike from StrikeDataToSend after MakeInvert. Received
    /// SERVE_DOWN is played as SERVE and everything else as FLAT, using the sent target, direction
    /// and speed.
    /// </summary>
    public void StrikeBallMultiUp(Player player,  bool isUp)
    {
        BallLogic ball = this.ballBasic;
        Player opponent = null;
        if (player == this.PlayerUp)
        {
            opponent = this.PlayerDown;
        }
        else
        {
            opponent = this.PlayerUp;
        }

        if (isUp)
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootUp();
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayBallShootDown();
        }

        this.StrikeNotify();
        serverMulti.StrikeDataToSend.MakeInvert();
        Vector3 pos = serverMulti.StrikeDataToSend.BallPosition;
        // When the sent position is within sqrt(15), about 3.87 units, of the local ball, the ball
        // starts halfway between them. Ball (0,1,5) and sent (2,1,5): squared distance 4 gives a
        // start of (1,1,5). Farther positions are used as sent.
        if ((serverMulti.StrikeDataToSend.BallPosition - ball.transform.position).sqrMagnitude < 15f)
        {
            pos = (serverMulti.StrikeDataToSend.BallPosition + ball.transform.position) * 0.5f;
        }
        ball.Prepare(pos, 10);
        Player.STRIKE_TYPE type = Player.STRIKE_TYPE.INVALID;

        if (serverMulti.StrikeDataToSend.StrikeType == Player.STRIKE_TYPE.SERVE_DOWN)
        {
            type = Player.STRIKE_TYPE.SERVE;
        }
        else
        {
            type = Player.STRIKE_TYPE.FLAT;
        }
        
        Vector3[] path = BezierBall.Instance.InitPathBasic(ball.transform.position, serverMulti.StrikeDataToSend.EndCourt, type);
        float speed = serverMulti.StrikeDataToSend.BallSpeed;

        ball.Strike(serverMulti.StrikeDataToSend.Dir.normalized, speed, player, path, type);
        if (this.IsPlaying())
        {
            this.confirmOpponent(opponent, ball, serverMulti.StrikeDataToSend.Dir.normalized, speed);
        }
        ball.SwitchMode(!serverMulti.StrikeDataToSend.IsPerfect);
        serverMulti.StrikeDataToSend.IsPerfect = false;
        ServerMultiLogic.Instance.CheckResponseTime(false);
    }

    /// <summary>
    /// Builds the local player's outgoing strike (start, target, direction, type, perfect flag,
    /// speed) into ServerMultiLogic.StrikeDataToSend without moving the ball. StrikeBallMultiMe
    /// then replays it.
    /// </summary>
    public void CollectStrikeData(Player player)
    {
        float speed = 0;
        Vector3 pos = Vector3.zero;
        Vector3 dir = Vector3.zero; //strike direction 
        Vector3 dest = Vector3.zero; //strike destinationn/target
        Vector3 from = player.transform.position; //player position
        from.y = 0;
        Player.STRIKE_TYPE type = Player.STRIKE_TYPE.INVALID;
        bool isServe = false;

        // The serve happens only once per match: IsFirstBall with playerServe still false, after
        // which playerServe latches.
        if (ServerMultiLogic.Instance.IsFirstBall && !playerServe)
        {
            isServe = true;
            playerServe = true;
            type = Player.STRIKE_TYPE.SERVE_DOWN;
        }
        if (isServe)
        {
            pos = player.transform.position - new Vector3(0.3f, -Declaration.STRIKE_SERVE_BALL_POINT_Y, 0.05f);
            type = Player.STRIKE_TYPE.SERVE;
            // isServe already needs IsFirstBall, so in multiplayer the type ends as SERVE_DOWN
            // while IsFirstBall still reads true.
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && ServerMultiLogic.Instance.IsFirstBall)
            {
                type = Player.STRIKE_TYPE.SERVE_DOWN;
            }
            float x = UnityEngine.Random.Range(from.x + 2.5f, FieldRightUp.position.x);
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && ServerMultiLogic.Instance.IsFirstBall)
            {
                x = UnityEngine.Random.Range(FieldLeftDown.position.x, from.x - 2.5f);
            }
            float z = FieldLeftDown.position.z;
            if (gameLogic.Type == GameLogic.GAME_TYPE.G_MULTI && ServerMultiLogic.Instance.IsFirstBall)
            {
                z = FieldRightUp.position.z;
            }
            dest = new Vector3(x, 0f, z);
            dir = dest - from;
        }
        else
        {
            // A rally starts from where the ball will be after (1/12) * STRIKE_SPEED.x, so x = 12
            // looks ahead by 1.
            pos = ballBasic.GetFuturePosition((1 / 12f) * STRIKE_SPEED.x);
            type = Player.STRIKE_TYPE.FLAT;

            float x = UnityEngine.Random.Range(FieldLeftDown.transform.position.x, FieldRightUp.position.x);
            float z = 0f;
            if (!player.IsUp)
            {
                z = FieldRightUp.position.z;
            }
            else
            {
                z = FieldLeftDown.position.z;
            }
            dest = new Vector3(x, 0f, z);
            dir = dest - from;
        }
        // The range grows on every call with no cap on STRIKE_SPEED itself; only the chosen speed
        // is capped. Example: (10,12) with SpdUp 1 becomes (11,13), a perfect draws 16 to 18, and
        // a limit of 15 sends 15.
        STRIKE_SPEED.x += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdUp;
        STRIKE_SPEED.y += MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdUp;
        speed = UnityEngine.Random.Range(STRIKE_SPEED.x, STRIKE_SPEED.y);
        if (player.WasPerfect)
        {
            speed = UnityEngine.Random.Range(this.STRIKE_SPEED.x + 5, this.STRIKE_SPEED.y + 5);
        }
        if (speed > MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdLimit)
        {
            speed = MonoBehaviourSingleton<TournamentLogic>.Instance.Data.T_Multi.SpdLimit;
        }
        var sm = MonoBehaviourSingleton<ServerMultiLogic>.Instance;
        sm.StrikeDataToSend.BallPosition = pos;
        sm.StrikeDataToSend.EndCourt = dest;
        sm.StrikeDataToSend.Dir = dir;
        sm.StrikeDataToSend.StrikeType = type;
        sm.StrikeDataToSend.IsPerfect = player.WasPerfect;
        sm.StrikeDataToSend.BallSpeed = speed;
    }

    /// <summary>
    /// Runs 1.5 s after a multiplayer win. Normal matches disconnect and log, invite matches set an
    /// attribute. A cup increments the tournament wins, capped at 10, and resets the multi
    /// tournament and its opponents. Otherwise the multiplayer menu opens. Both then show an ad
    /// unless unlocked, grant unlocks, save and release the button.
    /// </summary>
    private void waitGameWonMulti()
    {
        this.state = GAME_STATE.G_SUMMARY;

        this.serverMulti.EndMatch(true);

        if (ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_NORMAL)
        {
            MonoBehaviourSingleton<ServerMultiLogic>.Instance.Disconnect();
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogTournamentInfoMulti(matchNumFlurry, 1);
        }else if(ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_INVITE)
        {
            Upsight.setUserAttributeBool("gameplay_realtime_frie_played", true);
        }

        if (this.wonCup)
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.PopupWon.Show(this.tournament);
            PersistenceData.Instance.SaveData.WinMultiTour++;
            // The cap holds the stored count at 10: a win at 10 leaves it 10.
            if (PersistenceData.Instance.SaveData.WinMultiTour > 10)
            {
                PersistenceData.Instance.SaveData.WinMultiTour = 10;
            }
            Upsight.setUserAttributeInt("gameplay_realtime_tour_highest", PersistenceData.Instance.SaveData.WinMultiTour);
            PersistenceData.Instance.SaveData.TournamentsData.T_Multi.MakeMulti(0, 0, true);
            PersistenceData.Instance.SaveData.TournamentsData.ResetMultiOpponents();
            PersistenceData.Instance.Save();
        }
        else
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.LunchMultiplayerMenu(true);
        }
        this.Hud.Show(false);

        this.CleanField();
        Upsight.recordMilestoneEvent("surfacepoint_win_realtime", null);
        if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdNotRewarded("surfacepoint_win_realtime");
        }
        checkAchivmentsMulti(true);                

        PersistenceData.Instance.Save();
        Application.targetFrameRate = 30;
        HardwareButtonService.RemoveListener(DoNothing);
    }

    /// <summary>
    /// Runs 1.5 s after a multiplayer loss. It ends the server match, parks balls, reopens the
    /// multiplayer menu, shows an ad unless unlocked, grants unlocks and frees the hardware button.
    /// </summary>
    private void waitGameLoseMulti()
    {
        this.state = GAME_STATE.G_SUMMARY;

        this.serverMulti.EndMatch(false);
        if (ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_NORMAL)
        {
            MonoBehaviourSingleton<ServerMultiLogic>.Instance.Disconnect();
            MonoBehaviourSingleton<FlurryLogic>.Instance.LogTournamentInfoMulti(matchNumFlurry, 0);
        }
        else if(ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_INVITE)
        {
            Upsight.setUserAttributeBool("gameplay_realtime_frie_played", true);
        }

        for (int i = 0; i < this.PoolBall.Pool.Count; i++)
        {
            this.PoolBall.Pool[i].GetComponent<BallLogic>().Trash();
        }
        MonoBehaviourSingleton<MenuLogic>.Instance.LunchMultiplayerMenu(false);
        this.Hud.Show(false);

        this.CleanField();
        Upsight.recordMilestoneEvent("surfacepoint_lose_realtime", null);
        if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
        {
            MonoBehaviourSingleton<MenuLogic>.Instance.UpsightInt.ShowAdNotRewarded("surfacepoint_lose_realtime");
        }
        checkAchivmentsMulti(false);
        PersistenceData.Instance.Save();
        Application.targetFrameRate = 30;
        HardwareButtonService.RemoveListener(DoNothing);
    }

    /// <summary>
    /// Multiplayer unlocks. The 6-perfect streak and a finished normal match count whether won or
    /// lost; the friendly unlock needs a win in an invite match. Each character pops once, while
    /// the achievement call repeats.
    /// </summary>
    private void checkAchivmentsMulti(bool win)
    {
        //6row
        if (perfect6RowMulti)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(71))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(71, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(71, Localization.Get("MENU_ACHV_MULTI_6_PERFEC"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS3_6_PERFECT);
        }

        if (ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_NORMAL)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(70))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(70, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(70, Localization.Get("MENU_ACHV_MULTI_WINTOURNAMENT"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS3_MULTITOURNAMENT);
        }
        
        //friendly
        if (win && ServerMultiLogic.Instance.MatchInvite == ServerMultiLogic.MATCH_TYPE.MM_INVITE)
        {
            if (!PersistenceData.Instance.SaveData.IsUnlocked(72))
            {
                PersistenceData.Instance.SaveData.UnlockCharacter(72, true, false);
                MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(72, Localization.Get("MENU_ACHV_MULTI_FRIENDLY"));
            }
            SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS3_MULTI_FRIENDLY);
        }
    }
}
