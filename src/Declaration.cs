/// <summary>
/// Holds the game's shared tuning numbers, language labels and identifier strings as public static
/// fields, read straight from the class without any instance. None of the fields is const or
/// readonly, so an assignment at runtime replaces the default for every later reader in the same
/// process. The class has no methods or logic of its own.
/// </summary>
public class Declaration  {

	/// <summary>
	/// The two tour limits are separate int counts, 3 for ranking and 5 for challenge, so either
	/// can change without touching the other.
	/// </summary>
	public static int RANKING_TOUR_LIMIT = 3;
	public static int CHALLENGE_TOUR_LIMIT = 5;

	public static int SEASON_TIP_SHOW_SESSIONS = 2;

	/// <summary>
	/// Minimum friend count held as an int, 3 by default.
	/// </summary>
	public static int FB_MIN_FRIENDS_TO_CHALLENGE = 3;

	/// <summary>
	/// Unlike the int ad limits below, this limit is a float, so it can hold a fractional value,
	/// and comparing it with an int promotes the int to float.
	/// </summary>
	public static float ADS_GAMEPLAY_LIMIT = 50;

	public static int ADS_MATCH_LIMIT = 1;
	public static int DLC_ADS_WATCHED_LIMIT = 2;


	/// <summary>
	/// Both speed values are floats; the default before the strike, 5, is higher than the 3 after
	/// it.
	/// </summary>
	public static float SPD_TO_BALL = 5;

	public static float SPD_AFTER_STRIKE = 3;



	/// <summary>
	/// Float speed tied to the strike, 20 by default, four times SPD_TO_BALL.
	/// </summary>
	public static float STRIKE_WINFIRE_SPEED = 20;

	public static float RECORD_H = 0.2f;

	/// <summary>
	/// Vector3 is a struct, so each read returns a copy and changing that copy leaves the field as
	/// it was; the field itself can still be reassigned because it is not readonly.
	/// </summary>
	public static UnityEngine.Vector3 TRASH= new UnityEngine.Vector3(-1000, 1000, 1000);

	/// <summary>
	/// Six float Y values keyed by strike kind range from 0.5 up to 2.75 for the served ball; smash
	/// and machine serve both hold 0.5 as separate fields, so changing one does not move the other.
	/// </summary>
	public static float STRIKE_FLAT_POINT_Y = 0.9f;       
	public static float STRIKE_SERVE_POINT_Y = 0.65f;    
	public static float STRIKE_LOB_SMASH_POINT_Y = 1.2f; 
	public static float STRIKE_SMASH_POINT_Y = 0.5f;   
	public static float STRIKE_MACHINE_SERVE_POINT_Y = 0.5f;
	public static float STRIKE_SERVE_BALL_POINT_Y = 2.75f;


	/// <summary>
	/// Each label joins a display name with a code in square brackets, for example "German [DE]";
	/// the bracketed code is part of the string, so matching against these fields needs the full
	/// text, not just the code.
	/// </summary>
	public static string LANGUAGE_ENGLISH = "English [EN]";
	public static string LANGUAGE_SPANISH = "Spanish [ES]";
	public static string LANGUAGE_GERMAN = "German [DE]";
	public static string LANGUAGE_FRENCH = "French [FR]";

	public static string LANGUAGE_ITALIANO = "Italian [IT]";
	public static string LANGUAGE_POLISH = "Polski [PL]";
	public static string LANGUAGE_PORTUGAL = "Brazilian Portuguese [PT-BR]";
	public static string LANGUAGE_RUSSIAN = "Russian [RU]";
	public static string LANGUAGE_CHINESE_S = "Chinese Simplified [ZH-HANS]";
	public static string LANGUAGE_CHINESE_T = "Chinese Traditional [ZH-HANT]";


	public static string LANGUAGE_KOREAN = "Korean [KO]";
	public static string LANGUAGE_JAPAN = "Japanese [JA]";


	public static string GC_LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	//*** Achievements
	public static string GC_ACHIV_T_WARSAW = "YOUR_ACHIEVEMENT_ID_T_WARSAW";
	/// <summary>
	/// Every achievement value is YOUR_ACHIEVEMENT_ID_ followed by the part of its field name after
	/// GC_ACHIV_, so GC_ACHIV_T_BERLIN holds YOUR_ACHIEVEMENT_ID_T_BERLIN; renaming a field does
	/// not change its value.
	/// </summary>
	public static string GC_ACHIV_T_TOKIO = "YOUR_ACHIEVEMENT_ID_T_TOKIO";
	public static string GC_ACHIV_T_BERLIN = "YOUR_ACHIEVEMENT_ID_T_BERLIN";
	public static string GC_ACHIV_T_PARIS = "YOUR_ACHIEVEMENT_ID_T_PARIS";
	public static string GC_ACHIV_T_NEWYORK = "YOUR_ACHIEVEMENT_ID_T_NEWYORK";
	public static string GC_ACHIV_T_MOSCOW = "YOUR_ACHIEVEMENT_ID_T_MOSCOW";
	public static string GC_ACHIV_T_LONDON = "YOUR_ACHIEVEMENT_ID_T_LONDON";
	public static string GC_ACHIV_T_TORONTO = "YOUR_ACHIEVEMENT_ID_T_TORONTO";
	public static string GC_ACHIV_T_SYDNEY = "YOUR_ACHIEVEMENT_ID_T_SYDNEY";
	public static string GC_ACHIV_T_LOSANGELES = "YOUR_ACHIEVEMENT_ID_T_LOSANGELES";
	public static string GC_ACHIV_T_BEIJING = "YOUR_ACHIEVEMENT_ID_T_BEIJING";
	public static string GC_ACHIV_T_DUBAI = "YOUR_ACHIEVEMENT_ID_T_DUBAI";

	/// <summary>
	/// These four sit outside the T_, TS2_, S2_ and TS3_ prefixed groups.
	/// </summary>
	public static string GC_ACHIV_ADVANCE_PLY ="YOUR_ACHIEVEMENT_ID_ADVANCE_PLY";
	public static string GC_ACHIV_PURE_PERFECTION ="YOUR_ACHIEVEMENT_ID_PURE_PERFECTION";
	public static string GC_ACHIV_FRIENDS_OPEN ="YOUR_ACHIEVEMENT_ID_FRIENDS_OPEN";
	public static string GC_ACHIV_WORLD_COMPETITION ="YOUR_ACHIEVEMENT_ID_WORLD_COMPETITION";

	/// <summary>
	/// The TS2_ group holds twelve identifiers in two runs of six.
	/// </summary>
	public static string GC_ACHIV_TS2_LIVERPOOL ="YOUR_ACHIEVEMENT_ID_TS2_LIVERPOOL";
	public static string GC_ACHIV_TS2_NEWCASTLE ="YOUR_ACHIEVEMENT_ID_TS2_NEWCASTLE";
	public static string GC_ACHIV_TS2_MANCHESTER ="YOUR_ACHIEVEMENT_ID_TS2_MANCHESTER";
	public static string GC_ACHIV_TS2_YORK ="YOUR_ACHIEVEMENT_ID_TS2_YORK";
	public static string GC_ACHIV_TS2_GLASGOW ="YOUR_ACHIEVEMENT_ID_TS2_GLASGOW";
	public static string GC_ACHIV_TS2_BIRMINGHAM ="YOUR_ACHIEVEMENT_ID_TS2_BIRMINGHAM";
	
	public static string GC_ACHIV_TS2_OXFORD ="YOUR_ACHIEVEMENT_ID_TS2_OXFORD";
	public static string GC_ACHIV_TS2_CAMBRIDGE ="YOUR_ACHIEVEMENT_ID_TS2_CAMBRIDGE";
	public static string GC_ACHIV_TS2_BRISTOL ="YOUR_ACHIEVEMENT_ID_TS2_BRISTOL";
	public static string GC_ACHIV_TS2_CARDIFF ="YOUR_ACHIEVEMENT_ID_TS2_CARDIFF";
	public static string GC_ACHIV_TS2_EDINBURG ="YOUR_ACHIEVEMENT_ID_TS2_EDINBURG";
	public static string GC_ACHIV_TS2_LONDON ="YOUR_ACHIEVEMENT_ID_TS2_LONDON";
	
	public static string GC_ACHIV_S2_WATERPROOF="YOUR_ACHIEVEMENT_ID_S2_WATERPROOF";
	public static string GC_ACHIV_S2_BLINDLUCK="YOUR_ACHIEVEMENT_ID_S2_BLINDLUCK";
	public static string GC_ACHIV_S2_RANINGCHAMPION="YOUR_ACHIEVEMENT_ID_S2_RANINGCHAMPION";

	/// <summary>
	/// The TS3_ group holds fifteen identifiers, the most of any achievement group.
	/// </summary>
	public static string GC_ACHIV_TS3_LOSANGELES="YOUR_ACHIEVEMENT_ID_TS3_LOSANGELES";
    public static string GC_ACHIV_TS3_ALASKA = "YOUR_ACHIEVEMENT_ID_TS3_ALASKA";
    public static string GC_ACHIV_TS3_CANYON = "YOUR_ACHIEVEMENT_ID_TS3_CANYON";
    public static string GC_ACHIV_TS3_SANFRANCISCO = "YOUR_ACHIEVEMENT_ID_TS3_SANFRANCISCO";
    public static string GC_ACHIV_TS3_FARM = "YOUR_ACHIEVEMENT_ID_TS3_FARM";
    public static string GC_ACHIV_TS3_TEXAS = "YOUR_ACHIEVEMENT_ID_TS3_TEXAS";
    public static string GC_ACHIV_TS3_CARRIER = "YOUR_ACHIEVEMENT_ID_TS3_CARRIER";
    public static string GC_ACHIV_TS3_BBQ = "YOUR_ACHIEVEMENT_ID_TS3_BBQ";
    public static string GC_ACHIV_TS3_CHINATOWN = "YOUR_ACHIEVEMENT_ID_TS3_CHINATOWN";
    public static string GC_ACHIV_TS3_YELLOWSTONE = "YOUR_ACHIEVEMENT_ID_TS3_YELLOWSTONE";
	public static string GC_ACHIV_TS3_51="YOUR_ACHIEVEMENT_ID_TS3_51";
    public static string GC_ACHIV_TS3_NEWYORK = "YOUR_ACHIEVEMENT_ID_TS3_NEWYORK";
    public static string GC_ACHIV_TS3_MULTI_FRIENDLY = "YOUR_ACHIEVEMENT_ID_TS3_MULTI_FRIENDLY";
    public static string GC_ACHIV_TS3_MULTITOURNAMENT = "YOUR_ACHIEVEMENT_ID_TS3_MULTITOURNAMENT";
    public static string GC_ACHIV_TS3_6_PERFECT = "YOUR_ACHIEVEMENT_ID_TS3_6_PERFECT";

}
