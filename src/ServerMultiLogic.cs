/*
 * Runs the online match flow for a two-player game over Google Play real-time rooms, with Game
 * Center handlers that feed the same state machine. Awake subscribes to the platform events.
 * Update then drives the M_STATE machine: searching with a timeout, a prepare handshake once the
 * room is active, a response timeout during play, rematches, and a simulated "ghost" opponent
 * after repeated failed searches. Peers exchange UTF-8 strings whose first character picks the
 * handler in ParseIncomingData: P (match setup from the server side), C (the client's reply), 0 (a
 * strike), L, M and R. Callers flip State through EndPlaying, EndMatch, Rematch and
 * ForceQuitMatch, and they read results through GetScore and GetOpponentId.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class ServerMultiLogic : MonoBehaviourSingleton<ServerMultiLogic> {

    /// <summary>
    /// Connection phases. Update acts on M_CONNECTED, M_SEARCHING, M_PREPARE_MATCH, M_PLAYING and
    /// M_WAIT_SERVE, while other code uses M_END and M_REMATCH to tell a finished match from one
    /// that ends abruptly.
    /// </summary>
    public enum M_STATE {
		M_INVALID,
		M_SEARCHING,
		M_CONNECTED,
		M_PREPARE_MATCH,
		M_WAIT_SERVE,
		M_PLAYING,
		M_PLAYING_END,
		M_END,
        M_REMATCH,
        M_DISCONNECTED
	};
	
	/// <summary>
	/// How the current match was formed. MM_INVITE turns on the per-opponent score table, and
	/// MM_GHOST means there is no remote peer and the opponent's shots are simulated locally.
	/// </summary>
	public enum MATCH_TYPE {
		MM_INVALID,
		MM_NORMAL,
		MM_INVITE,
        MM_GHOST
	};

    public UILabel connectionLabel;
    private AndroidDialog inviteDialog;
	
	public M_STATE State;
	public MATCH_TYPE MatchInvite;

    public static float STEP_BACK = 0.12f;
    public static float SLOW_BALL = 0.75f;
	/// <summary>
	/// Seconds an automatch search lasts before it counts as a failure; ShowInvitePlayerWindow uses
	/// 360 seconds instead.
	/// </summary>
	public static float SEARCH_TIME = 20.0f;
	/// <summary>
	/// Seconds to wait for the opponent's next action before declaring this player the winner and
	/// sending "M".
	/// </summary>
	public static float NOT_RES_TIME = 30.0f;
	/// <summary>
	/// Seconds allowed in M_PREPARE_MATCH before the connection is dropped as lost.
	/// </summary>
	public static float PREPARE_TIME = 10.0f;

	/// <summary>
	/// Integer range for how many ghost strikes happen before the ghost loses. Random.Range on ints
	/// excludes the upper bound, so the count is 4 to 14.
	/// </summary>
	public static Vector2 GHOST_STRIKE_V = new Vector2 (4.0f, 15.0f);
	/// <summary>
	/// Float range in seconds for the delay before each ghost return; both ends are inclusive.
	/// </summary>
	public static Vector2 GHOST_STRIKE_DELAY = new Vector2 (0.0f, 0.1f);

	public MultiOpponent OpponentInfo = new MultiOpponent ();
	
	/// <summary>
	/// True on the peer that picks the field and first-ball order and broadcasts the P message; the
	/// peer that receives a P message sets it to false.
	/// </summary>
	private bool IsServer;

	public bool IsFirstBall = false;
	int enviroBgNum;
	int enviroFieldNum;
	public bool IsFieldUSA;

	bool OpponentReadyRematch = false;
	bool SendToOpponentRematch = false;
	bool RematchStarted = false;

	public int OpponentSkin;
	public int OpponentShirt;
	public int OpponentShorts;
	
	float searchTime = 0;

	float prepareTime = 0;

	float prepareSendTime = 0;

	int searchFailCnt = 0;
	
	/// <summary>
	/// Set once a P message has been accepted. Later P messages, including the server's repeated
	/// sends, are then ignored until Disconnect or an R message clears it.
	/// </summary>
	bool receivePrepare = false;

    string OpponentId = string.Empty;
	
	public GameObject ScrWaitInvitation;
	public GameObject ScrWaitSearching;
	
	[NonSerialized] public string InviteId = null;
	/// <summary>
	/// Id of the invitation received last, used to accept or decline it from the dialog callback.
	/// </summary>
	string InviteId2 = null;
	
	SA_FriendUI[] Friends;

	string LastMessageSent;

	/// <summary>
	/// Last message handed to ParseIncomingData by OnGCDataReceived, so that an identical message
	/// arriving right after it is dropped.
	/// </summary>
	string LastProcessedMessage;

	/// <summary>
	/// Holds the most recent strike: it is filled locally before SendStrikeData, and it is
	/// overwritten when a strike message arrives.
	/// </summary>
	public StrikeData StrikeDataToSend = new StrikeData();

	/// <summary>
	/// Maps an opponent id to a ScoreRecord of wins for each side. EndMatch fills it only for
	/// invite matches.
	/// </summary>
	Hashtable ScoreTabel = new Hashtable ();
	
	List<GP_Participant> Participants = new List<GP_Participant>();

	public PadButton CancelButton;

	bool waitResponse = false;
	/// <summary>
	/// Counts down from NOT_RES_TIME while waitResponse is true.
	/// </summary>
	float responseTime = 0;

	int ghostStrikeCnt = 0;
	/// <summary>
	/// 1 while a ghost return is pending and 0 otherwise.
	/// </summary>
	int ghostWillStrike = 0;
	float ghostStrikeWait = 0.0f;
	
	void Awake () {

		// Subscriptions are added here and never removed in this class, so the object is expected
		// to live for the whole session.
		searchFailCnt = 0;
		State = M_STATE.M_INVALID;
        
        Debug.Log("RTM Android: Initializing RTM...");

        GooglePlayInvitationManager.ActionInvitationReceived += OnInvite;
        GooglePlayInvitationManager.ActionInvitationAccepted += ActionInvitationAccepted;
        GooglePlayInvitationManager.ActionInvitationRemoved += ActionInvitationRemoved;
        GooglePlayInvitationManager.ActionInvitationInboxClosed += OnActionInvitationInboxClosed;


        GooglePlayRTM.ActionRoomCreated += OnRoomCreated;
        GooglePlayRTM.ActionRoomConnected += OnRoomConnected;
        GooglePlayRTM.ActionRoomUpdated += OnRoomUpdated;
        GooglePlayRTM.ActionJoinedRoom += OnJoinedRoom;
        GooglePlayRTM.ActionDisconnectedFromRoom += OnDisconnectedFromRoom;
        
        GooglePlayRTM.ActionLeftRoom += OnLeftRoom;
        GooglePlayRTM.ActionReliableMessageSent += OnMessageSent;
        GooglePlayRTM.ActionReliableMessageDelivered += OnMessageDelivered;
        
        GooglePlayRTM.ActionPeerJoined += OnPeerJoined;
        GooglePlayRTM.ActionPeersConnected += OnPeersConnected;
        GooglePlayRTM.ActionPeersDisconnected +=  OnPeersDisconnected;
        
        //Real-Time Multiplayer Events

        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
        GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;

        // Covers the case where the player was already signed in before these subscriptions
        // existed, so invitation registration and friend loading still run.
        if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		}
        
        //Real-Time Multiplayer Actions
        GooglePlayRTM.ActionDataRecieved += OnGCDataReceived;


        //Native UI Actions
        GooglePlayRTM.ActionConnectedToRoom += ActionConnectedToRoom;

        
        GooglePlayRTM.ActionInvitationBoxUIClosed += ActionInvitationBoxUIClosed;
        GooglePlayRTM.ActionWatingRoomIntentClosed += ActionWatingRoomIntentClosed;
        GooglePlayRTM.ActionInvitationRemoved += ActionInvitationRemoved;
        
        
        GooglePlayRTM.ActionPeerDeclined += ActionPeerDeclined;
        GooglePlayRTM.ActionPeerInvitedToRoom += ActionPeerInvitedToRoom;
        GooglePlayRTM.ActionPeerLeft += ActionPeerLeft;

		GooglePlayRTM.ActionP2PConnected += ActionP2PConnected;
		GooglePlayRTM.ActionP2PDisconnected += ActionP2PDisconnected;

		GooglePlayRTM.ActionRoomAutomatching += ActionRoomAutomatching;
		GooglePlayRTM.ActionRoomConnecting += ActionRoomConnecting;
	}

    /// <summary>
    /// Clears the handshake and rematch flags and the invite score table, and sets the state back
    /// to M_INVALID.
    /// </summary>
    public void ResetBeginState() {
        prepareTime = 0.0f;
        receivePrepare = false;
        OpponentReadyRematch = false;

        ScoreTabel.Clear();

        State = M_STATE.M_INVALID;
    }

    /// <summary>
    /// Enters a long search (360 s instead of SEARCH_TIME) for invite flows, where the other side
    /// may take a while to accept.
    /// </summary>
    private void ShowInvitePlayerWindow() {
        searchFailCnt = 0;
        searchTime = 360.0f;
        State = M_STATE.M_SEARCHING;
        showWaitingSreen (true, false);
	}

	public void ActionConnectionStateChanged (GPConnectionState result) {
		Debug.Log ("RTM Android: ActionConnectionStateChanged : " + result.ToString ());
    }

	public void ActionRoomConnecting () {
		Debug.Log ("RTM Android: ActionRoomConnecting");
	}

	public void ActionRoomAutomatching () {
		Debug.Log ("RTM Android: ActionRoomAutomatching");
	}

	public void ActionP2PConnected (string result) {
		Debug.Log ("RTM Android: ActionP2PConnected");
	}

	public void ActionP2PDisconnected (string result) {
		Debug.Log ("RTM Android: ActionP2PDisconnected");
	}

	/// <summary>
	/// A declined invitation ends the attempt: this player leaves the room, sees the no-opponent
	/// popup, and the waiting screen closes.
	/// </summary>
	public void ActionPeerDeclined (string[] result) {
        Debug.Log("RTM Android: ActionPeerDeclined");

		SA_Singleton<GooglePlayRTM>.Instance.LeaveRoom();
        MonoBehaviourSingleton<MenuLogic>.Instance.PopupInfo.Show("MENU_MULTIPLAYER_NO_OPPONENT_MSG");
        Close();
    }
  
	public void ActionPeerInvitedToRoom (string[] result) {
        Debug.Log ("RTM Android: ActionPeerInvitedToRoom");
	 
	}

	public void ActionPeerLeft (string[] result) {
        Debug.Log ("RTM Android: ActionPeerLeft");
	}
	
	public void ActionInvitationRemoved (string result) {
        Debug.Log ("RTM Android: ActionInvitationRemoved HOST REMOVES INVITATION");

        // Detaches the dialog callback so that tapping a stale dialog cannot accept or decline an
        // invitation that no longer exists.
        if (inviteDialog != null)
            inviteDialog.ActionComplete -= OnInvManageDialogComplete;
        AN_PoupsProxy.HideCurrentPopup();
	 }
	
	public void ActionWatingRoomIntentClosed (AndroidActivityResult result) {
        Debug.Log ("RTM Android: ActionWatingRoomIntentClosed");
	}
	
	public void ActionInvitationBoxUIClosed (AndroidActivityResult result) {

        // Any result other than Cancel from the invitation inbox starts the long invite search.
        if(result.code != AndroidActivityResultCode.Cancel) {
            ShowInvitePlayerWindow();
        }
        Debug.Log ("RTM Android: ActionInvitationBoxUIClosed : with code: " + result.code.ToString ());
	}

	public void ActionConnectedToRoom () {
        Debug.Log ("RTM Android: ActionConnectedToRoom");
 	}
	
	void Update () {
	
		// Runs once per connection: the branch moves State to M_PREPARE_MATCH, so it does not run
		// again on later frames.
		if (State == M_STATE.M_CONNECTED && SA_Singleton<GooglePlayRTM>.Instance.currentRoom != null && 
		    SA_Singleton<GooglePlayRTM>.Instance.currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE && SA_Singleton<GooglePlayRTM>.Instance.currentRoom.status != GP_RTM_RoomStatus.ROOM_VARIANT_DEFAULT) {

            OpponentReadyRematch = false;
            State = M_STATE.M_PREPARE_MATCH;
			// The first room participant is taken as the opponent for the id and display name.
			OpponentId = SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants[0].id;
            OpponentInfo.Name = SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants[0].DisplayName;
            
            // This side becomes the server when the room creator is that first participant and no
            // InviteId is set; otherwise it waits as the client for a P message.
            if (SA_Singleton<GooglePlayRTM>.Instance.currentRoom.creatorId == SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants[0].id && (InviteId == null || string.IsNullOrEmpty (InviteId))) {
                CancelButton.SetState (UIButtonColor.State.Disabled, true);
                // Keeps the screen awake during the match. Disconnect restores the system setting.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                
                prepareTime = 0.0f;
				prepareSendTime = 0.0f;
                receivePrepare = false;
                showWaitingSreen(true, true);
                Debug.Log ("RTM Android: 2");
                IsServer = true;
				
				// Random.value above 0.66 gives the USA field about a third of the time.
				if(UnityEngine.Random.value > 0.66) {
					IsFieldUSA = true;
				} else {
					IsFieldUSA = false;
				}

                // Integer Random.Range excludes the maximum, so the background index is 0 to 2 and
                // the field index is 0 to 10.
                enviroBgNum = UnityEngine.Random.Range(0, 3);
                enviroFieldNum = UnityEngine.Random.Range(0, 11);

                PersistenceData.Instance.SaveData.TournamentsData.T_Multi.MakeMulti(enviroBgNum, enviroFieldNum, false);

                string strInvite = "0";
                if (MatchInvite == MATCH_TYPE.MM_INVITE) {
                    strInvite = "1";
                }
				
				// The flag is from the receiver's point of view. "0" means the server serves first
				// (IsFirstBall true), and the client, parsing "0" != "1", sets its own IsFirstBall
				// to false.
				string strFirstBall = "0";
				if(UnityEngine.Random.value > 0.5f) {
					strFirstBall = "0";
					IsFirstBall = true;
				} else {
					strFirstBall = "1";
					IsFirstBall = false;
				}
				
				for(int i = int.MaxValue; i > 0; i--) {
				
				
				}
				
				// P message fields: 0 tag, 1 background, 2 field, 3 USA flag as bool text, 4 skin,
				// 5 shirt, 6 shorts, 7 invite flag, 8 first-ball flag, 9 name, 10 flag id, 11 face
				// id (SkinIndex again). That makes 12 fields, which matches the receiver's length
				// check.
				sendToPlayer("P;" + enviroBgNum + ";" + enviroFieldNum + ";" + IsFieldUSA + ";" + PersistenceData.Instance.SaveData.SkinIndex + ";" 
								 + PersistenceData.Instance.SaveData.ShirtIndex + ";" + PersistenceData.Instance.SaveData.ShortsIndex + ";" + strInvite + ";" + strFirstBall + ";"
                                 + MonoBehaviourSingleton<GCManager>.Instance.MyName + ";" + MonoBehaviourSingleton<GCManager>.Instance.MyFlagId + ";" + PersistenceData.Instance.SaveData.SkinIndex);

            } else {
				// Client side: it resets the prepare timers and waits on the invitation screen
				// until a P message arrives.
				prepareTime = 0.0f;
				prepareSendTime = 0.0f;
				receivePrepare = false;
                showWaitingSreen(true, true);
                CancelButton.SetState (UIButtonColor.State.Disabled, true);
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                Debug.Log ("RTM Android: 3");
                IsServer = false;
			}

        } else if (State == M_STATE.M_SEARCHING) {
            searchTime -= Time.deltaTime;

            Debug.Log("RTM: search time = " + searchTime);
            // After a timeout the first failure only cancels with a dialog. On the second failure,
            // with internet available, a ghost match starts instead and the dialog is suppressed.
            if(searchTime <= 0) {
                searchFailCnt++;

                bool showDialog = true;

                if(searchFailCnt >= 2 && iOSBasicPlugin.IsInternet()) {
                    showDialog = false;
                    searchFailCnt = 0;
                    startGhostMatch();
                }

                cancelSearching(showDialog);
            }
        } else if (State == M_STATE.M_PREPARE_MATCH && !OpponentReadyRematch) {
			prepareTime+=Time.deltaTime;
			prepareSendTime+=Time.deltaTime;
			
			// With PREPARE_TIME at 10 s and a resend every 1.5 s, the server sends P roughly six
			// more times before giving up on the connection.
			if(prepareTime >= PREPARE_TIME) {
				
				prepareTime = 0.0f;
                Disconnect();
                MonoBehaviourSingleton<MenuLogic>.Instance.PopupInfo.Show("MENU_MULTIPLAYER_CONNECTION_LOST");
				
			} else if(prepareSendTime >= 1.5f && IsServer){
				prepareSendTime = 0.0f;
				 string strInvite = "0";
                if (MatchInvite == MATCH_TYPE.MM_INVITE) {
                    strInvite = "1";
                }
				string strFirstBall = "0";
				// Resends reuse the first-ball choice already made, so repeated P messages agree
				// with each other.
				if(IsFirstBall) {
					strFirstBall = "0";
				} else {
					strFirstBall = "1";
				}
				
				sendToPlayer("P;" + enviroBgNum + ";" + enviroFieldNum + ";" + IsFieldUSA + ";" + PersistenceData.Instance.SaveData.SkinIndex + ";" 
								     + PersistenceData.Instance.SaveData.ShirtIndex + ";" + PersistenceData.Instance.SaveData.ShortsIndex + ";" + strInvite + ";" + strFirstBall + ";"
                                     + MonoBehaviourSingleton<GCManager>.Instance.MyName + ";" + MonoBehaviourSingleton<GCManager>.Instance.MyFlagId + ";" + PersistenceData.Instance.SaveData.SkinIndex);
			}
		}

		// A rematch starts only on the server, and only once both sides have asked for it;
		// RematchStarted keeps it from firing again on later frames.
		if (!RematchStarted && OpponentReadyRematch && SendToOpponentRematch && IsServer) {
			State = M_STATE.M_PREPARE_MATCH;
			RematchStarted = true;
			receivePrepare = false;
			
			enviroBgNum = UnityEngine.Random.Range(0, 3);
			enviroFieldNum = UnityEngine.Random.Range(0, 11);

            PersistenceData.Instance.SaveData.TournamentsData.T_Multi.MakeMulti(enviroBgNum, enviroFieldNum, false);
            
			// The first-ball order alternates each rematch. If the server served first, it now
			// sends "1" so the client serves, and sets its own IsFirstBall to false.
			string strFirstBall = "0";
			if(IsFirstBall) {
				strFirstBall = "1";
				IsFirstBall = false;
			} else {
				strFirstBall = "0";
				IsFirstBall = true;
			}
            
            if(UnityEngine.Random.value > 0.66) {
                IsFieldUSA = true;
            } else {
                IsFieldUSA = false;
            }

            // The invite field is fixed to "1" for rematches.
            sendToPlayer("P;" + enviroBgNum + ";" + enviroFieldNum + ";" + IsFieldUSA + ";" + PersistenceData.Instance.SaveData.SkinIndex + ";" 
			              	 + PersistenceData.Instance.SaveData.ShirtIndex + ";" + PersistenceData.Instance.SaveData.ShortsIndex + ";1" + ";" + strFirstBall + ";"
                             + MonoBehaviourSingleton<GCManager>.Instance.MyName + ";" + MonoBehaviourSingleton<GCManager>.Instance.MyFlagId + ";" + PersistenceData.Instance.SaveData.SkinIndex);
		}
		
		if (State == M_STATE.M_PLAYING || State == M_STATE.M_WAIT_SERVE) {

			// If the opponent has not acted within NOT_RES_TIME, this player wins locally and "M"
			// tells the opponent it lost.
			if(waitResponse) {
				responseTime -= Time.deltaTime;
				
				if(responseTime <= 0.0f) {
					waitResponse = false;
                    MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
					sendToPlayer("M");
				}
			}
		}

		// Ghost return: once the random delay passes, one strike is used up. With ghostStrikeCnt
		// 4, the ghost returns three times and the fourth GhostStrike ends the game as a win.
		if (State == M_STATE.M_PLAYING && MatchInvite == MATCH_TYPE.MM_GHOST && ghostWillStrike == 1) {
            ghostStrikeWait -= Time.deltaTime;

            if(ghostStrikeWait <= 0.0f) {
                ghostWillStrike = 0;

                // Losing internet during a ghost match also ends it as a win, with State set to
                // M_DISCONNECTED.
                if(!iOSBasicPlugin.IsInternet()) {
                    State = M_STATE.M_DISCONNECTED;
                   
                    MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
                } else {
                    ghostStrikeCnt--;
                    if(ghostStrikeCnt <= 0) {
                        State = M_STATE.M_DISCONNECTED;
                        
                        MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
                    } else {
                        MonoBehaviourSingleton<MindBeh>.Instance.PlayerUp.PrepareToStrike(true, Player.STRIKE_TYPE.FLAT);
                    }
                }
            }
        }
	}

    /// <summary>
    /// Back-button handler that swallows the press, used while the invitation screen must not be
    /// dismissed.
    /// </summary>
    public void DoNothing() {

    }
	
	/// <summary>
	/// While the invitation screen is shown, the hardware back button does nothing; while the
	/// search screen is shown, it closes the screen. Hiding removes both listeners and moves the
	/// object off-screen to Declaration.TRASH.
	/// </summary>
	void showWaitingSreen(bool show, bool invitation) {

		if (show) {
			ScrWaitSearching.SetActive(!invitation);
			ScrWaitInvitation.SetActive(invitation);
			
			transform.localPosition = Vector3.zero;
            if(invitation) {
                HardwareButtonService.AddListener(DoNothing);
            } else {
			    HardwareButtonService.AddListener(Close);
            }
		} else {
            HardwareButtonService.RemoveListener(Close);
            HardwareButtonService.RemoveListener(DoNothing);

			transform.localPosition = Declaration.TRASH;
		}
	}
	
	/// <summary>
	/// Starts a one-opponent automatch and the SEARCH_TIME countdown that Update checks.
	/// </summary>
	public void SearchPlayer() {
        OpponentId = string.Empty;
        State = M_STATE.M_SEARCHING;

        //Automatching

        SA_Singleton<GooglePlayRTM>.Instance.FindMatch(1, 1);

        showWaitingSreen(true, false);
        
        prepareTime = 0;
        searchTime = SEARCH_TIME;
	}

    /// <summary>
    /// Builds a local opponent with no network peer. This side acts as server and always serves
    /// first, and MakeMulti is given background and field 0.
    /// </summary>
    private void startGhostMatch() {
        searchFailCnt = 0;
        ghostWillStrike = 0;
        ghostStrikeWait = 0.0f;
        
		ghostStrikeCnt = UnityEngine.Random.Range((int)GHOST_STRIKE_V.x, (int)GHOST_STRIKE_V.y);

        MatchInvite = MATCH_TYPE.MM_GHOST;
        enviroFieldNum = UnityEngine.Random.Range(0, 11);

        IsServer = true;
        IsFirstBall = true;
        IsFieldUSA = UnityEngine.Random.value > 0.5f;


        PersistenceData.Instance.SaveData.TournamentsData.T_Multi.MakeMulti(0, 0, false);

        OpponentId = "0";
        OpponentInfo.Name = getRandomName();
        OpponentInfo.Flag = UnityEngine.Random.Range(0, 40);

        // If the player has more than five entries from GetLockCostume, the ghost's face comes
        // from that list; otherwise it is a random index from 0 to 79. The same value is also used
        // for skin, shirt and shorts.
        List<int> Costumes = PersistenceData.Instance.SaveData.GetLockCostume();
        if (Costumes.Count > 5) {
            OpponentInfo.FaceId = Costumes[UnityEngine.Random.Range(0, Costumes.Count)];
        } else {
            OpponentInfo.FaceId = UnityEngine.Random.Range(0, 80);
        }
        
        OpponentSkin = OpponentInfo.FaceId;
        OpponentShirt = OpponentInfo.FaceId;
        OpponentShorts = OpponentInfo.FaceId;
        
        goToTournamentMulti();
    }

	/// <summary>
	/// Called when the ghost should return a shot; Update performs the strike once the random delay
	/// in GHOST_STRIKE_DELAY has passed.
	/// </summary>
	public void GhostStrike() {
		ghostWillStrike = 1;
		ghostStrikeWait = UnityEngine.Random.Range(GHOST_STRIKE_DELAY.x, GHOST_STRIKE_DELAY.y);
	}
    
    void HandleActionPlayerAcceptedInvitation(GK_MatchType matchType, GK_Invite invite) {
        // Without SaveData.Terms, invitations and matches are refused by disconnecting.
        if(!PersistenceData.Instance.SaveData.Terms) {
            Disconnect();
            return;
        }

        ScoreTabel.Clear();

        MatchInvite = MATCH_TYPE.MM_INVITE;
        ISN_Singleton<GameCenter_RTM>.Instance.StartMatchWithInvite(invite, true);
    }

    void HandleActionPlayerRequestedMatchWithRecipients(GK_MatchType matchType, string[] recepientIds, GK_Player[] recepients) {

        if(!PersistenceData.Instance.SaveData.Terms) {
            Disconnect();
            return;
        }

        ScoreTabel.Clear();

		if(matchType == GK_MatchType.RealTime) {
			ISN_Singleton<GameCenter_RTM>.Instance.FindMatchWithNativeUI(recepientIds.Length, recepientIds.Length, string.Empty, recepientIds);
		}
    }
    
    void HandleActionPlayerStateChanged (GK_Player player, GK_PlayerConnectionState state, GK_RTM_Match match) {
	  
		Debug.Log (State + "      ___ STATE:       Player State Changed " + player.Alias + " state: " + state.ToString());
	    
		// A connecting player extends the search by 5 s. A disconnect during play gives the win to
		// this side if the opponent left, and the loss otherwise.
		switch (state) {
	    	case GK_PlayerConnectionState.Connected:
		      	searchTime += 5.0f;
		      break;
		    case GK_PlayerConnectionState.Disconnected:

                if (State == M_STATE.M_PLAYING || State == M_STATE.M_WAIT_SERVE) {
                    State = M_STATE.M_DISCONNECTED;
                    if (player.Id.Equals(OpponentId)) {
                        MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
                    } else {
                        MonoBehaviourSingleton<MindBeh>.Instance.EndGameLose();
                    }
                }
             
                // The waiting screen is closed unless a search is still running, and invite
                // matches also lose their score and ready state.
                if (State != M_STATE.M_SEARCHING) {
                    Close();
                }
                
                if(MatchInvite == MATCH_TYPE.MM_INVITE) {
                    ScoreTabel.Clear();
                    MonoBehaviourSingleton<MenuLogic>.Instance.MenuTableMultiplayer.OpponentReady(false);
                }
                
                break;

		
		}
		checkForMatchStart ();
        
	}
    
    void HandleActionMatchStarted (GK_RTM_MatchStartedResult result) {
		Debug.Log ("___ MATCH STARTED:        " + (result.IsSucceeded + "     :" + ISN_Singleton<GameCenter_RTM>.Instance.CurrentMatch));
	    if(result.IsSucceeded) {
		
			searchTime += 5.0f;
		    checkForMatchStart ();
			
	      }
	  }

	  void HandleActionMatchFailed (ISN_Error error) {
		   Debug.Log ("___ MATCH FAILED:        " + error.Description);
	  }
	  
	  /// <summary>
	  /// Moves a Game Center match to M_CONNECTED once no more players are expected, but only from
	  /// the idle, disconnected or searching states.
	  /// </summary>
	  void checkForMatchStart() {
		  GK_RTM_Match match = ISN_Singleton<GameCenter_RTM>.Instance.CurrentMatch;
		  
		  if (match != null) {
			  if (State == M_STATE.M_INVALID || State == M_STATE.M_DISCONNECTED || State == M_STATE.M_SEARCHING) {
				if (match.ExpectedPlayerCount == 0) {
					State = M_STATE.M_CONNECTED;
				} 
			}
		}
		
		if(match != null) {
		  Debug.Log (State + "    ___ checkForMatchStart       ExpectedPlayerCount:   " + match.ExpectedPlayerCount);
		}
	  }

	  void HandleActionDataSendError (ISN_Error error) {
		
		Debug.Log ("___ HandleActionDataSendError:        " + error.Description);
	}

	
	  /// <summary>
	  /// Game Center path: decodes UTF-8 and parses it. Unlike OnGCDataReceived, it has no
	  /// duplicate filter.
	  /// </summary>
	  void HandleActionDataReceived (GK_Player player, byte[] data) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		string message = encoding.GetString(data);
		
		Debug.Log ("___ RECIVE DATA        " + message + "     ");
		
		// Convert throws FormatException or OverflowException on a bad number or bool; those are
		// logged and the message is dropped.
		try {
			ParseIncomingData(message);
		} catch(FormatException) {
			Debug.Log ("___ MALFORMED DATA        " + message);
		} catch(OverflowException) {
			Debug.Log ("___ MALFORMED DATA        " + message);
		}
		
	}

    void ParseIncomingData(string message) {
    
        if(string.IsNullOrEmpty(message)) {
            return;
        }

        // A P message is accepted only once per handshake, and only when it has at least 12
        // fields; a shorter one is ignored.
        if(message[0].Equals('P') && !receivePrepare) {
            string[] data = message.Split(';');

            if(data.Length < 12) {
                return;
            }

            IsServer = false;

			receivePrepare = true;

            enviroBgNum = Convert.ToInt32(data[1]);
            enviroFieldNum = Convert.ToInt32(data[2]);
            IsFieldUSA = Convert.ToBoolean(data[3]);

            PersistenceData.Instance.SaveData.TournamentsData.T_Multi.MakeMulti(enviroBgNum, enviroFieldNum, false);

			OpponentSkin = Convert.ToInt32(data[4]);
			OpponentShirt = Convert.ToInt32(data[5]);
			OpponentShorts = Convert.ToInt32(data[6]);

            // The reply reports this side's own invite flag as it was before adopting the sender's
            // flag.
            string strInvite = "0";
            if (MatchInvite == MATCH_TYPE.MM_INVITE) {
                strInvite = "1";
			}

            // A side already in an invite match stays MM_INVITE; otherwise it takes the sender's
            // flag, with "1" meaning invite and anything else meaning normal.
            if (MatchInvite != MATCH_TYPE.MM_INVITE) {
                if (data [7].Equals ("1"))
                    MatchInvite = MATCH_TYPE.MM_INVITE;
                else
                    MatchInvite = MATCH_TYPE.MM_NORMAL;
            }
			
			if(data[8].Equals("1")) {
				IsFirstBall = true;
			} else {
				IsFirstBall = false;
			}

            OpponentInfo.Name = data[9];
            OpponentInfo.Flag = Convert.ToInt32(data[10]);
            OpponentInfo.FaceId = Convert.ToInt32(data[11]);

            
            // C message fields: 0 tag, 1 skin, 2 shirt, 3 shorts, 4 invite flag, 5 name, 6 flag
            // id, 7 face id. That makes 8 fields, matching the length check on the server.
            sendToPlayer("C;" + PersistenceData.Instance.SaveData.SkinIndex + ";" 
                             + PersistenceData.Instance.SaveData.ShirtIndex + ";" + PersistenceData.Instance.SaveData.ShortsIndex + ";" + strInvite + ";"
                             + MonoBehaviourSingleton<GCManager>.Instance.MyName + ";" + MonoBehaviourSingleton<GCManager>.Instance.MyFlagId + ";" + PersistenceData.Instance.SaveData.SkinIndex);

            goToTournamentMulti();
			
		} else if(message[0].Equals('C')) {
			string[] data = message.Split(';');

			if(data.Length < 8) {
				return;
			}
			
			OpponentSkin = Convert.ToInt32(data[1]);
			OpponentShirt = Convert.ToInt32(data[2]);
			OpponentShorts = Convert.ToInt32(data[3]);

            if (MatchInvite != MATCH_TYPE.MM_INVITE) {
                if (data [4].Equals ("1"))
                    MatchInvite = MATCH_TYPE.MM_INVITE;
                else
                    MatchInvite = MATCH_TYPE.MM_NORMAL;
            }

            OpponentInfo.Name = data[5];
            OpponentInfo.Flag = Convert.ToInt32(data[6]);
            OpponentInfo.FaceId = Convert.ToInt32(data[7]);

            goToTournamentMulti();

		} else if(message[0].Equals('0')) {

            // Strike format after the "0;" prefix: ball position, end court and direction, each as
            // x$y$z, then strike type, ball speed and the perfect flag, separated by '|'.
            if(message.Length < 2) {
                return;
            }

            string[] parseData = message.Substring(2).Split('|');

            if(parseData.Length < 6) {
                return;
            }

            string[] BallPosition = parseData[0].Split('$');
            string[] EndCourt     = parseData[1].Split('$');
            string[] Dir          = parseData[2].Split('$');

            if(BallPosition.Length < 3 || EndCourt.Length < 3 || Dir.Length < 3) {
                return;
            }

            bool IsPerfect        = Convert.ToBoolean(parseData[5]);

            ServerMultiLogic I    = MonoBehaviourSingleton<ServerMultiLogic>.Instance;

            // Numbers use the invariant culture, so '.' is the decimal separator on every device
            // locale.
            I.StrikeDataToSend.BallPosition = new Vector3((float)Convert.ToDouble(BallPosition[0], CultureInfo.InvariantCulture),
			                                                         (float)Convert.ToDouble(BallPosition[1], CultureInfo.InvariantCulture),
			                                                         (float)Convert.ToDouble(BallPosition[2], CultureInfo.InvariantCulture));
            I.StrikeDataToSend.EndCourt = new Vector3((float)Convert.ToDouble(EndCourt[0], CultureInfo.InvariantCulture),
			                                                     (float)Convert.ToDouble(EndCourt[1], CultureInfo.InvariantCulture),
			                                                     (float)Convert.ToDouble(EndCourt[2], CultureInfo.InvariantCulture));
            I.StrikeDataToSend.Dir = new Vector3((float)Convert.ToDouble(Dir[0], CultureInfo.InvariantCulture),
			                                                (float)Convert.ToDouble(Dir[1], CultureInfo.InvariantCulture),
			                                                (float)Convert.ToDouble(Dir[2], CultureInfo.InvariantCulture));


            I.StrikeDataToSend.StrikeType = (Player.STRIKE_TYPE)Convert.ToInt32(parseData[3]);
				
            I.StrikeDataToSend.IsPerfect = IsPerfect;

            I.StrikeDataToSend.BallSpeed = (float)Convert.ToDouble(parseData[4], CultureInfo.InvariantCulture);


            // A downward serve from the opponent starts active play, so this side prepares to
            // serve and hides the network info text. Any other strike type makes this side prepare
            // a flat return.
            if(I.StrikeDataToSend.StrikeType == Player.STRIKE_TYPE.SERVE_DOWN) {
                MonoBehaviourSingleton<MindBeh>.Instance.PlayerUp.PrepareToServe();
				MonoBehaviourSingleton<MindBeh>.Instance.TxtNetInfo.gameObject.SetActive(false);
                State = M_STATE.M_PLAYING;
            } else {
                MonoBehaviourSingleton<MindBeh>.Instance.PlayerUp.PrepareToStrike(true, Player.STRIKE_TYPE.FLAT);
            }

        } else if(message[0].Equals('L')) {
			
			State = M_STATE.M_INVALID;

            MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
            
        } else if(message[0].Equals('M')) {
             
            State = M_STATE.M_INVALID;

            MonoBehaviourSingleton<MindBeh>.Instance.EndGameLose();
            
        } else if(message[0].Equals('R')) {
            OpponentReadyRematch = true;
            receivePrepare = false;
            
            MonoBehaviourSingleton<MenuLogic>.Instance.MenuTableMultiplayer.OpponentReady(true);
        }
    }

	public void Close() {
		showWaitingSreen (false, false);
	}

    // Event succeeds only when sent while connected to a game room. 
    void sendToPlayer(string msg) {
        Debug.Log("RTM Android: before send");
        // LastMessageSent is recorded even when no room exists and the send is skipped.
        LastMessageSent = msg;

        if(SA_Singleton<GooglePlayRTM>.Instance.currentRoom == null || SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants.Count == 0)
            return;
        
        Debug.Log("RTM Android: after send");
		
		UTF8Encoding encoding = new UTF8Encoding();
        byte[] bytes = encoding.GetBytes(msg);

        Debug.Log("RTM Android: Sending data: " + msg);
        Debug.Log("RTM Android: Participants count: " + SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants.Count);
        // Sent reliably to every room participant.
        SA_Singleton<GooglePlayRTM>.Instance.SendDataToAll(bytes, GP_RTM_PackageType.RELIABLE);
		
    }

    /// <summary>
    /// Sends StrikeDataToSend in the "0;" strike format that ParseIncomingData reads.
    /// </summary>
    public void SendStrikeData() {
        sendToPlayer("0;" + StrikeDataToSend.GetData());
    }
    
    /// <summary>
    /// Sets State to M_INVALID before sending, so the Update response timer stops on this side.
    /// </summary>
    public void SendPlayerLose() {
		State = M_STATE.M_INVALID;

		sendToPlayer("L;");
    }

    void goToTournamentMulti() {

        // The first invite match sets the invite-unlock and multiplayer-tip flags and saves them
        // once.
        if(MatchInvite == MATCH_TYPE.MM_INVITE && !PersistenceData.Instance.SaveData.multiUnlockInvite) {
            PersistenceData.Instance.SaveData.multiUnlockInvite = true;
            PersistenceData.Instance.SaveData.TipMultiplayer = true;
            PersistenceData.Instance.Save();
        }

		// The scene switch runs in afterGoToTournamentMulti, after the fade-out completes.
		MonoBehaviourSingleton<MenuLogic>.Instance.Fade.FadeOut(afterGoToTournamentMulti, Color.black, 10f);
	}

    private void afterGoToTournamentMulti() {

        // Only normal and ghost opponents are stored in the multiplayer tournament's current
        // player slot.
        if(MatchInvite == MATCH_TYPE.MM_NORMAL || MatchInvite == MATCH_TYPE.MM_GHOST) {
            int slot = PersistenceData.Instance.SaveData.TournamentsData.T_Multi.CurrPlayerNum;
            PersistenceData.Instance.SaveData.TournamentsData.SaveMultiOpponent(ref OpponentInfo, slot);
        }

		searchFailCnt = 0;
		OpponentReadyRematch = false;
		SendToOpponentRematch = false;
		RematchStarted = false;
		waitResponse = false;
        MonoBehaviourSingleton<MenuLogic>.Instance.GoToGamePlay();
        MonoBehaviourSingleton<MenuLogic>.Instance.Fade.FadeIn(null, Color.black, 10f);
        MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.StartTournamentMulti();
        MonoBehaviourSingleton<MenuLogic>.Instance.CloseMenu();

		// Every match starts waiting for a serve. The side that does not serve first arms the
		// response timer, so a silent opponent ends the game after NOT_RES_TIME.
		State = M_STATE.M_WAIT_SERVE;

        Close();
       
        if(!IsFirstBall) {
			MonoBehaviourSingleton<ServerMultiLogic>.Instance.CheckResponseTime(true);
		}
    }

	public void EndPlaying() {
		State = M_STATE.M_PLAYING_END;
	}

    /// <summary>
    /// Records the result only for invite matches, creating a 0:0 ScoreRecord for a new opponent
    /// before incrementing the winner's count.
    /// </summary>
    public void EndMatch(bool win) {

        State = M_STATE.M_END;

        if(MatchInvite == MATCH_TYPE.MM_INVITE) {
            if(!ScoreTabel.Contains(OpponentId)) {
                ScoreTabel.Add(OpponentId, new ScoreRecord(0, 0));
            }

            ScoreRecord SR = (ScoreRecord)ScoreTabel[OpponentId];

            if(win) {
                SR.Me++;
            } else {
                SR.Opponent++;
            }

            ScoreTabel[OpponentId] = SR;
        }
    }

    /// <summary>
    /// Returns null for an opponent with no recorded invite matches.
    /// </summary>
    public ScoreRecord GetScore(string id) {
        if(ScoreTabel.Contains(id)) {
            return ((ScoreRecord)ScoreTabel[id]);
        }

        return null;
    }

    /// <summary>
    /// Ends a search: it leaves the room, optionally shows the no-opponent popup, and hides the
    /// waiting screen.
    /// </summary>
    private void cancelSearching(bool showDialog) {

		State = M_STATE.M_INVALID;

		SA_Singleton<GooglePlayRTM>.Instance.LeaveRoom();

        if(showDialog) {
            MonoBehaviourSingleton<MenuLogic>.Instance.PopupInfo.Show("MENU_MULTIPLAYER_NO_OPPONENT_MSG");
        }

        Close();
    }
    
    /// <summary>
    /// Sends R and marks this side as ready. The rematch begins in Update when the opponent's R has
    /// also arrived and this side is the server.
    /// </summary>
    public void Rematch() {
        sendToPlayer("R;");
        
        State = M_STATE.M_REMATCH;
        SendToOpponentRematch = true;
    }

    /// <summary>
    /// Full teardown: it leaves the room, restores sleep behaviour, clears invite ids, re-enables
    /// Cancel and hides the waiting screen.
    /// </summary>
    public void Disconnect() {

        receivePrepare = false;

        State = M_STATE.M_DISCONNECTED;
		
		SA_Singleton<GooglePlayRTM>.Instance.LeaveRoom();
        
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        InviteId = InviteId2 = null;

        CancelButton.SetState (UIButtonColor.State.Normal, true);
        Close();
    }

    public string GetOpponentId() {
        return OpponentId;
    }

    public int GetFieldId() {
        return enviroFieldNum;
    }
    
    public bool IsSendToPlayerOpponent() {
        return SendToOpponentRematch;
    }

    /// <summary>
    /// Arms the opponent response countdown or clears it; ghost matches never arm it.
    /// </summary>
    public void CheckResponseTime(bool turnOn) {

		if(MatchInvite == MATCH_TYPE.MM_GHOST) {
			return;
	    }

		if(turnOn) {
			waitResponse = true;
			responseTime = NOT_RES_TIME;
		} else {
			waitResponse = false;
			responseTime = 0.0f;
		}
	}

    /// <summary>
    /// Picks a display name for the ghost opponent uniformly from the fixed list.
    /// </summary>
    string getRandomName() {
        string[] names = {"_Dottie_",
        "Rusty",
        "Shark",
        "Uncle",
        "16_Iron_16",
        "&&Zen&&",
        "Zer__o",
        "Capitan_8",
        "Andisie",
        "Anglector",
        "Arch-dions",
        "Birdiosoti",
        "BlondGato",
        "Blondield",
        "Compasabo",
        "++CornySilly",
        "Corpo 6rti",
        "==Cymtelun",
        "Desit-ype",
        "Diagonalli",
        "Dood o1",
        "Fldxtecti",
        "Footsfora",
        "Gon-itani",
        "45_Gurlynnetfu",
        "((HearHip))",
        "Heartlement",
        "Khalitgro",
        "Knoardan",
        "++Lairdi_sys",
        "Lawney fuji",
        "Littlesity",
        "NothingMiracle",
        "??Onicures??",
        "-Pitcher9",
        "PoolEEnvic",
        ".RelaxHerald.",
        "Rounderle",
        "19Xynoxi",
        "Rissul",
        "<Danorskel>",
        "Ovesu",
        "Norisler 34",
        "Ina'ther",
        ":) E2mpolo",
        "Hi30nnys",
        "Olyeo",
        "Titac",
        "Duid",
        "Noragi",
        "Worir",
        "Echst",
        "Tana2ng",
        "Deid",
        "!!Ageuid'll",
        "Osiz",
        "4K Cutyro 15",
        "Schotindra",
        "Aroun'i",
        "Lech4rad",
        "Ild'taia",
        "Ang'nys",
        "Taskel",
        "CiNoj",
        "Shoobwor",
        "Ita3no",
        "Elis5a",
        "Legusk\t",
        "Kitali",
        "Zonit",
        "Awori",
        "Undper",
        "Dansul",
        "Sayang",
        "Itheri",
        "?Ninban?",
        "Enthik",
        "?Tas _!_ at",
        ":)Liale",
        "ISSmor",
        "Kinen45th",
        "Queranper",
        "Radulye",
        "Sucir",
        "Atg12ard",
        "Untasas:)",
        "Cewid",
        "Awas1@",
        "Alekel",
        "Rakseru 5",
        "Yervor",
        "Dra709nachiau",
        "Huvesine",
        "Ialde",
        "Augheph4",
        "Mexysi",
        "Ustgan",
        "It'it",
        "Rod-is\t",
        "Angbel",
        ":<Aw4nunt",
        "Omb__00",
        "Chap",
        "$$Yerl",
        "Queecho",
        "Poluend",
        "Hin'radi",
        "SaDer",
        "Ustem:)",
        "Iair",
        "Isamu",
        "Kimina",
        "_+Imold+-",
        "Lersor",
        "Seust",
        "Os'ryn_99",
        "Radskel",
        "^Rhear^",
        "Detem",
        "Boteld",
        "Warage",
        "Denenth",
        "Tylem1",
        "Burling",
        "Etan",
        "Gariard",
        "Eld'echu =",
        "Rishytur",
        ":D DrA5ir'u",
        "Kastia",
        "Yagee",
        "Lye'age$",
        "Ghaoash",
        "Niac 1",
        "Toeldiss",
        "Issning",
        "Fuser3",
        "Lyerak",
        "Toral-ves",
        "Uny",
        "Ald'aw",
        "Wares",
        "Ouski",
        "12Aseust",
        "Perban",
        "Elmst",
        "Serraka",
        "4A rdem",
        "Aldbel",
        "HoRI6be",
        "66Teelque",
        "Tedentai",
        "77_Ryn'im",
        "Hisoy",
        "7H usyt",
        "Torryn",
        "UrntAIril"};

        return names[UnityEngine.Random.Range(0, names.Length)];
    }

    public void ClickCancel() {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
        
        // Cancel only acts during a search; in any other state it just plays the tap sound.
        if (State != M_STATE.M_SEARCHING)
            return;
		
		State = M_STATE.M_INVALID;

        SA_Singleton<GooglePlayRTM>.Instance.LeaveRoom();

        Close();
    }


    public void ForceQuitMatch() {
        Debug.Log("State:   " + State);

        // Quitting mid-match counts as a loss. SendPlayerLose leaves State at M_INVALID and sends
        // L, so the opponent wins.
        if(State == M_STATE.M_PLAYING || State == M_STATE.M_WAIT_SERVE) {
            State = M_STATE.M_DISCONNECTED;
            // Force Lose
            SendPlayerLose();

            MonoBehaviourSingleton<MindBeh>.Instance.EndGameLose();
        }
    }

	void OnDrawGizmos () {
		
		Gizmos.color = Color.magenta;
		
		// X and Z are negated, so the sphere is drawn at the strike position mirrored through the
		// origin.
		Gizmos.DrawSphere(new Vector3(-StrikeDataToSend.BallPosition.x, StrikeDataToSend.BallPosition.y, -StrikeDataToSend.BallPosition.z), 0.2f);
		
	}

    /** INVITATIONS **/

    private void OnInvite(GP_Invite invitation) {
        Debug.Log("RTM Android: OnInvite");
        
        // Only real-time invitations are handled.
        if (invitation.InvitationType != GP_InvitationType.TYPE_REAL_TIME) {
            return;
        }
        
        InviteId2 = invitation.Id;
        
        

        // With SaveData.Terms set, the player is asked with a yes/no dialog; otherwise the
        // invitation is declined at once.
        if (PersistenceData.Instance.SaveData.Terms) {
            inviteDialog = AndroidDialog.Create (Localization.Get("MULTIPLAYER_INVITE_LABEL"),
                                        Localization.Get("MULTIPLAYER_INVITE_TEXT").Replace("[x]", invitation.Participant.DisplayName),
                                        Localization.Get("POPUP_RATEUS_BTN_YES"),
                                        Localization.Get("POPUP_RATEUS_BTN_NO"));
            
            inviteDialog.ActionComplete += OnInvManageDialogComplete;
        } else {
            SA_Singleton<GooglePlayRTM>.Instance.DeclineInvitation(InviteId2);
        }
    }
    
    
    /// <summary>
    /// Yes marks the match as an invite, accepts it and shows the invitation waiting screen, where
    /// the back button is disabled. No declines it.
    /// </summary>
    private void OnInvManageDialogComplete(AndroidDialogResult result) {
        switch (result) {
            case AndroidDialogResult.YES:
                MatchInvite = MATCH_TYPE.MM_INVITE;
                SA_Singleton<GooglePlayRTM>.Instance.AcceptInvitation(InviteId2);
                showWaitingSreen(true, true);
                break;
            case AndroidDialogResult.NO:
                SA_Singleton<GooglePlayRTM>.Instance.DeclineInvitation(InviteId2);
                break;
        }
    }
    
    private void ActionInvitationAccepted(GP_Invite invitation) {
        Debug.Log("RTM Android: ActionInvitationAccepted called");
        if (invitation.InvitationType != GP_InvitationType.TYPE_REAL_TIME)
            return;
        
        
        // An invitation accepted from the platform UI starts the long invite search; without
        // SaveData.Terms it is declined instead.
        if (PersistenceData.Instance.SaveData.Terms) {
            MatchInvite = MATCH_TYPE.MM_INVITE;
            Debug.Log("RTM Android: Starting The Game");
            
            SA_Singleton<GooglePlayRTM>.Instance.AcceptInvitation(invitation.Id);
            ShowInvitePlayerWindow();
        } else {
            
            Debug.Log("UnderAge no MultiplayerInvitations");
            SA_Singleton<GooglePlayRTM>.Instance.DeclineInvitation(invitation.Id);
        }
    }
    
    /** /INVITATIONS **/
    
    
    
    
    
    private void OnRoomCreated(GP_GamesStatusCodes code) {
        Debug.Log("RTM Android: Room Create Result:  " + code.ToString());
        // A failed room creation just hides the waiting screen; the state is left unchanged.
        if (code == GP_GamesStatusCodes.OK) {
        } else {
            Close();
        }
    }
    
    private void OnJoinedRoom(GP_GamesStatusCodes code) {
        Debug.Log("RTM Android: Joined to room: " + SA_Singleton<GooglePlayRTM>.Instance.currentRoom.id + " with code: " + code.ToString());
        Debug.Log("RTM Android: participants cnt: " + SA_Singleton<GooglePlayRTM>.Instance.currentRoom.participants.Count);
    }

	private void OnRoomConnected(GP_GamesStatusCodes code) {
        Debug.Log("RTM Android: OnRoomConnected result: " + code.ToString());
		
		if (code == GP_GamesStatusCodes.OK) {
            // A late room-connected callback must not move State back from M_PREPARE_MATCH to
            // M_CONNECTED, which would make Update run the setup branch again.
            if(State != M_STATE.M_PREPARE_MATCH) {
			    State = M_STATE.M_CONNECTED;
            }
		}
  	}
  
    void OnPlayerConnected() {
        Debug.Log("RTM Android: Player Connected");
		Debug.Log("RTM Android: Player Name: " + SA_Singleton<GooglePlayManager>.Instance.player.name);
		// After sign-in, this starts listening for invitations and loads the friend list.
		SA_Singleton<GooglePlayInvitationManager>.Instance.RegisterInvitationListener();
		
		GooglePlayManager.ActionFriendsListLoaded += OnFriendListLoaded;
		SA_Singleton<GooglePlayManager>.Instance.LoadFriends();
    }

	void OnPlayerDisconnected() {
		Debug.Log("RTM Android: Player Disconnected");		
		Debug.Log("RTM Android: Scheduling reconnect...");
		// Tries to reconnect every 0.5 s until Reconnect cancels itself.
		InvokeRepeating("Reconnect", 0.5f, 0.5f);
	}

	public void Reconnect() {
		// Retrying stops once connected or when SaveData.Terms is false.
		if(SA_Singleton<GooglePlayConnection>.Instance.IsConnected || !PersistenceData.Instance.SaveData.Terms)
			CancelInvoke("Reconnect");
		else
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
	}
    
    private void OnConnectionResult (GooglePlayConnectionResult result) {
        Debug.Log("RTM Android: ConnectionResul:  " + result.code.ToString());
        
        // A successful sign-in also sets M_CONNECTED; Update only advances from there when an
        // active room exists.
        if(result.IsSuccess) {
			State = M_STATE.M_CONNECTED;
        }
    }

    private void OnGCDataReceived(GP_RTM_Network_Package package) {
        Debug.Log("RTM Android: BEFORE OnGCDataReceived:  ");

        UTF8Encoding encoding = new UTF8Encoding();
        string message = encoding.GetString(package.buffer);

        // A message identical to the one just processed is dropped, so two equal messages in a
        // row, such as a repeated "R;", are handled once.
        if(!string.IsNullOrEmpty(LastProcessedMessage)) {
            if(message == LastProcessedMessage) {
                return;
            }
        }

        LastProcessedMessage = message;

        Debug.Log("RTM Android: OnGCDataReceived:  " + message);

        try {
            ParseIncomingData(message);
        } catch(FormatException) {
            Debug.Log("RTM Android: Malformed data:  " + message);
        } catch(OverflowException) {
            Debug.Log("RTM Android: Malformed data:  " + message);
        }
    }
    
    
    
    /** FRIENDS **/
    
    private void OnFriendListLoaded(GooglePlayResult result) {
        Debug.Log("RTM Android: OnFriendListLoaded: " + result.Message);
        // The handler unsubscribes itself, so each LoadFriends call is handled once.
        GooglePlayManager.ActionFriendsListLoaded -= OnFriendListLoaded;
        
        if(result.IsSucceeded) {
			Debug.Log("RTM Android: Friends Load Success");
			int cnt = 0;
			
			foreach(string playerId in SA_Singleton<GooglePlayManager>.Instance.friendsList) {
				// No scene wires friend slots, so Friends may be unset.
				if(Friends != null && cnt < 3) {
					Friends[cnt].SetFriendId(playerId);
				}
				
				cnt++;
			}
		}
    }


    
    /** /FRIENDS **/

	void OnDisconnectedFromRoom () {
		Debug.Log("RTM Android: OnDisconnectedFromRoom: state = " + State.ToString());
        
        // Losing the room before the match ended, and outside a rematch request, gives this side
        // the win. After a match it only marks the opponent as not ready.
        if(State != M_STATE.M_END && State != M_STATE.M_REMATCH) {
            MonoBehaviourSingleton<MindBeh>.Instance.EndGameWon();
        } else {
            MonoBehaviourSingleton<MenuLogic>.Instance.MenuTableMultiplayer.OpponentReady(false);
        }

        // Clearing the invite ids and re-enabling Cancel mirrors what Disconnect does.
        InviteId = InviteId2 = null;

        CancelButton.SetState (UIButtonColor.State.Normal, true);
	}
    
    void OnLeftRoom (GP_RTM_Result result) {
		Debug.Log("RTM Android: OnLeftRoom with result: " + result.ToString());
        InviteId = InviteId2 = null;
        CancelButton.SetState (UIButtonColor.State.Normal, true);
    }
    
    
    /***
	GooglePlayRTM.ActionReliableMessageSent		 	: OnMessageSent
	GooglePlayRTM.ActionReliableMessageDelivered	: OnMessageDelivered
	*/
    
    private void OnMessageDelivered(GP_RTM_ReliableMessageDeliveredResult result) {
        Debug.Log("RTM Android: Message Delivered status: " + result.status.ToString());
        Debug.Log("RTM Android: Message Delivered data: " + Convert.ToString(result.Data));
    }
    
    private void OnMessageSent(GP_RTM_ReliableMessageSentResult result) {
        Debug.Log("RTM Android: Message Sent status: " + result.status.ToString());
        Debug.Log("RTM Android: Message Sent data: " + result.Data);
    }
    
    
    
    private void OnPeerJoined(string[] peerIds) {
        Debug.Log("RTM Android: OnPeerJoined");
        
        for(int i = 0; i < peerIds.Length; i++) {
            Debug.Log("RTM Android: " + peerIds[i]);
        }
    }
    
    
    
    private void OnRoomUpdated(GP_RTM_Room room) {
        Debug.Log("RTM Android: OnRoomUpdated: " + room.status.ToString());
    }
    
    private void OnPeersDisconnected(string[] peerIds) {
        Debug.Log("RTM Android: OnPeersDisconnected");
        
        for(int i = 0; i < peerIds.Length; i++) {
            Debug.Log("RTM Android: " + peerIds[i]);
        }
    }
    
    private void OnPeersConnected(string[] peerIds) {
        Debug.Log("RTM Android: OnPeersConnected");
        
        for(int i = 0; i < peerIds.Length; i++) {
            Debug.Log("RTM Android: " + peerIds[i]);
        }
    }

    
    private void OnActionInvitationInboxClosed(AN_InvitationInboxCloseResult result) {
        Debug.Log("RTM Android: OnActionInvitationInboxClosed with result: " + result.ResultCode.ToString());
    }


    void OnApplicationPause(bool pause) {
        // Resuming during play counts as a loss. Any other resume cancels a search silently,
        // setting State to M_INVALID and leaving the room.
        if(!pause && (State == M_STATE.M_PLAYING || State == M_STATE.M_WAIT_SERVE)) {
            MonoBehaviourSingleton<MindBeh>.Instance.EndGameLose();
        } else if(!pause) {
            cancelSearching(false);
        }
    }

    void OnApplicationFocus(bool focus) {
        // Losing focus during active play, but not while waiting for a serve, counts as a loss.
        if(!focus && State == M_STATE.M_PLAYING) {
            MonoBehaviourSingleton<MindBeh>.Instance.EndGameLose();
        }
    }
}
