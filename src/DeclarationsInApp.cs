/// <summary>
/// Holds string identifiers, one per public static field, in three groups of thirty, twenty and
/// thirty fields. Every value is a dotted lowercase string with one common prefix. All but one
/// carry a group segment, s1, s2 or s3, followed by a final name of two words joined by an
/// underscore. The fields are mutable statics, so reassigning one changes it for every later
/// reader. Field names do not produce the values; each mapping exists only in its own assignment.
/// </summary>
public class DeclarationsInApp  {


	
	/*
	 DLC1 - S1
	 */
	
	public static string IAP_01_UNLOCK_NINJA = "com.zalrizo.onetaptennis.android.gplay.s1.ninja_shadow";
	/// <summary>
	/// Numbers 01 to 30 in these names run without gaps, but the last value segment is not built
	/// from the name: IAP_05_UNLOCK_COWBOY holds a value ending in s1.fast_bullet, so a value
	/// cannot be rebuilt from its field name.
	/// </summary>
	public static string IAP_02_UNLOCK_REDNOSE = "com.zalrizo.onetaptennis.android.gplay.s1.red_nose";
	public static string IAP_03_UNLOCK_BASKETSHOT = "com.zalrizo.onetaptennis.android.gplay.s1.basket_shot";
	public static string IAP_04_UNLOCK_ZOMBIE = "com.zalrizo.onetaptennis.android.gplay.s1.zombie_boy";
	public static string IAP_05_UNLOCK_COWBOY = "com.zalrizo.onetaptennis.android.gplay.s1.fast_bullet";
	public static string IAP_06_UNLOCK_SIRTIE = "com.zalrizo.onetaptennis.android.gplay.s1.sir_tie";
	public static string IAP_07_UNLOCK_FOOTBALL = "com.zalrizo.onetaptennis.android.gplay.s1.ball_kicker";
	public static string IAP_08_UNLOCK_BLINK = "com.zalrizo.onetaptennis.android.gplay.s1.blinky_blink";
	public static string IAP_09_UNLOCK_CLOWN = "com.zalrizo.onetaptennis.android.gplay.s1.amusing_mike";
	public static string IAP_10_UNLOCK_PIRATE = "com.zalrizo.onetaptennis.android.gplay.s1.sea_rover";
	public static string IAP_11_UNLOCK_ROBOT = "com.zalrizo.onetaptennis.android.gplay.s1.silver_steel";
	/// <summary>
	/// This value breaks the group pattern: it has no s1 segment and ends in removeads, and its
	/// field name pairs an unlock with ad removal in a single identifier.
	/// </summary>
	public static string IAP_12_UNLOCK_ALIEN_REM_ADS = "com.zalrizo.onetaptennis.android.gplay.removeads";
	public static string IAP_13_UNLOCK_FRANKY = "com.zalrizo.onetaptennis.android.gplay.s1.frankie_stein";
	public static string IAP_14_UNLOCK_DJ = "com.zalrizo.onetaptennis.android.gplay.s1.tele_grapher";
	public static string IAP_15_UNLOCK_FLYMAN = "com.zalrizo.onetaptennis.android.gplay.s1.terry_mcfly";
	public static string IAP_16_UNLOCK_KNIGHT = "com.zalrizo.onetaptennis.android.gplay.s1.axe_warrior";
	public static string IAP_17_UNLOCK_MEXICAN = "com.zalrizo.onetaptennis.android.gplay.s1.joe_tacco";
	public static string IAP_18_UNLOCK_PLANEMAN = "com.zalrizo.onetaptennis.android.gplay.s1.blue_rocket";
	public static string IAP_19_UNLOCK_PUMPKIN = "com.zalrizo.onetaptennis.android.gplay.s1.pumpkin_hollow";
	public static string IAP_20_UNLOCK_TURIST = "com.zalrizo.onetaptennis.android.gplay.s1.day_tripper";
	public static string IAP_21_UNLOCK_ANGELO = "com.zalrizo.onetaptennis.android.gplay.s1.angelo_sky";
	public static string IAP_22_UNLOCK_ASTRONOUT = "com.zalrizo.onetaptennis.android.gplay.s1.major_tom";
	public static string IAP_23_UNLOCK_BEAR = "com.zalrizo.onetaptennis.android.gplay.s1.teddy_plush";
	public static string IAP_24_UNLOCK_DEVIL = "com.zalrizo.onetaptennis.android.gplay.s1.damien_temp";
	public static string IAP_25_UNLOCK_GOLFER = "com.zalrizo.onetaptennis.android.gplay.s1.eye_hole";
	public static string IAP_26_UNLOCK_INDIAN = "com.zalrizo.onetaptennis.android.gplay.s1.brave_arrow";
	public static string IAP_27_UNLOCK_REAPER = "com.zalrizo.onetaptennis.android.gplay.s1.dark_reaper";
	public static string IAP_28_UNLOCK_SIR = "com.zalrizo.onetaptennis.android.gplay.s1.magic_hat";
	public static string IAP_29_UNLOCK_SOLDIER = "com.zalrizo.onetaptennis.android.gplay.s1.jar_head";
	/// <summary>
	/// IAP_30 closes the first group; the next group does not continue the count but reuses IAP_31_
	/// for every field.
	/// </summary>
	public static string IAP_30_UNLOCK_THING = "com.zalrizo.onetaptennis.android.gplay.s1.mystery_man";

	/*
	 DLC2 - S2
	 */
	public static string IAP_31_UNLOCK_GUARD = "com.zalrizo.onetaptennis.android.gplay.s2.james_guard";
	/// <summary>
	/// All twenty fields of the second group share the IAP_31_ prefix and differ only in the word
	/// after UNLOCK_, so a new field needs a new suffix, since a repeated name would not compile.
	/// </summary>
	public static string IAP_31_UNLOCK_BULLDOG = "com.zalrizo.onetaptennis.android.gplay.s2.bull_dog";
	public static string IAP_31_UNLOCK_SOCCER = "com.zalrizo.onetaptennis.android.gplay.s2.sniper_goal";
	public static string IAP_31_UNLOCK_JOKER = "com.zalrizo.onetaptennis.android.gplay.s2.clever_joke";
	public static string IAP_31_UNLOCK_PIG = "com.zalrizo.onetaptennis.android.gplay.s2.betty_beacon";
	public static string IAP_31_UNLOCK_PUNK = "com.zalrizo.onetaptennis.android.gplay.s2.blake_hooligan";
	public static string IAP_31_UNLOCK_SHERLOCK= "com.zalrizo.onetaptennis.android.gplay.s2.bright_clue";

	/// <summary>
	/// Blank lines split this group into runs of seven, seven and six fields, and every value keeps
	/// the s2 segment.
	/// </summary>
	public static string IAP_31_UNLOCK_ENGLISHMAN = "com.zalrizo.onetaptennis.android.gplay.s2.english_tea";
	public static string IAP_31_UNLOCK_POLICEMAN = "com.zalrizo.onetaptennis.android.gplay.s2.cop_shop";
	/// <summary>
	/// IAP_31_UNLOCK_FARMER and IAP_3_UNLOCK_FARMER in the third group differ only in the digits
	/// after IAP_, yet they hold different values, one under s2 and one under s3, so mixing them up
	/// selects the other identifier.
	/// </summary>
	public static string IAP_31_UNLOCK_FARMER = "com.zalrizo.onetaptennis.android.gplay.s2.benny_planter";
	public static string IAP_31_UNLOCK_BLUEJACKET = "com.zalrizo.onetaptennis.android.gplay.s2.blue_jacket";
	public static string IAP_31_UNLOCK_QUEEN = "com.zalrizo.onetaptennis.android.gplay.s2.elly_crown";
	public static string IAP_31_UNLOCK_CAT = "com.zalrizo.onetaptennis.android.gplay.s2.katy_black";
	public static string IAP_31_UNLOCK_CHINESE = "com.zalrizo.onetaptennis.android.gplay.s2.hai_chang";

	public static string IAP_31_UNLOCK_CLEOPATRA = "com.zalrizo.onetaptennis.android.gplay.s2.cloe_jewel";
	public static string IAP_31_UNLOCK_FAIR = "com.zalrizo.onetaptennis.android.gplay.s2.jingle_dust";
	public static string IAP_31_UNLOCK_KARATEMAN = "com.zalrizo.onetaptennis.android.gplay.s2.miyagi_san";
	public static string IAP_31_UNLOCK_NURSE = "com.zalrizo.onetaptennis.android.gplay.s2.lisa_care";
	public static string IAP_31_UNLOCK_PRISONER = "com.zalrizo.onetaptennis.android.gplay.s2.fast_lock";
	public static string IAP_31_UNLOCK_SHE= "com.zalrizo.onetaptennis.android.gplay.s2.vicky_blade";
	
	/*
	 DLC3 - S3
	 */

	// US Shop dlc 
	public static string IAP_3_UNLOCK_PAMELA = "com.zalrizo.onetaptennis.android.gplay.s3.paloma_anders";
	/// <summary>
	/// Third-group names use the IAP_3_ prefix with no running number, so the suffix alone keeps
	/// them unique; the group holds thirty fields in runs of eleven, five, five and nine.
	/// </summary>
	public static string IAP_3_UNLOCK_TDRIVER = "com.zalrizo.onetaptennis.android.gplay.s3.truck_driver";
	public static string IAP_3_UNLOCK_EAGLE = "com.zalrizo.onetaptennis.android.gplay.s3.proud_eagle";
	public static string IAP_3_UNLOCK_HIPIS = "com.zalrizo.onetaptennis.android.gplay.s3.flower_kid";
	public static string IAP_3_UNLOCK_FARMER = "com.zalrizo.onetaptennis.android.gplay.s3.donald_farmer";
	public static string IAP_3_UNLOCK_SALOONGIRL = "com.zalrizo.onetaptennis.android.gplay.s3.saloon_dancer";
	public static string IAP_3_UNLOCK_PILOT = "com.zalrizo.onetaptennis.android.gplay.s3.dean_pilot";
	public static string IAP_3_UNLOCK_GIRIL = "com.zalrizo.onetaptennis.android.gplay.s3.grill_burger";
	public static string IAP_3_UNLOCK_FBI = "com.zalrizo.onetaptennis.android.gplay.s3.agent_roger";
	public static string IAP_3_UNLOCK_FORESTGUARD = "com.zalrizo.onetaptennis.android.gplay.s3.george_forester";
	public static string IAP_3_UNLOCK_DRAGON= "com.zalrizo.onetaptennis.android.gplay.s3.dragon_chin";

	/// <summary>
	/// Second run of five in the third group; each value keeps the s3 segment and a two-word final
	/// name.
	/// </summary>
	public static string IAP_3_UNLOCK_STATUE = "com.zalrizo.onetaptennis.android.gplay.s3.lady_liberty";
	public static string IAP_3_UNLOCK_LINCOLN = "com.zalrizo.onetaptennis.android.gplay.s3.president_coln";
	public static string IAP_3_UNLOCK_ELVIS = "com.zalrizo.onetaptennis.android.gplay.s3.rock_roll";
	public static string IAP_3_UNLOCK_MARLIN = "com.zalrizo.onetaptennis.android.gplay.s3.mary_lin";
	public static string IAP_3_UNLOCK_RAMBO = "com.zalrizo.onetaptennis.android.gplay.s3.john_invincible";

	public static string IAP_3_UNLOCK_WONDER = "com.zalrizo.onetaptennis.android.gplay.s3.fantastic_jenny";
	public static string IAP_3_UNLOCK_HARLEY = "com.zalrizo.onetaptennis.android.gplay.s3.moto_harry";
	public static string IAP_3_UNLOCK_TERMINATOR = "com.zalrizo.onetaptennis.android.gplay.s3.rob_cope";
	public static string IAP_3_UNLOCK_BASEBALL = "com.zalrizo.onetaptennis.android.gplay.s3.kenny_strike";
	public static string IAP_3_UNLOCK_TURKEY = "com.zalrizo.onetaptennis.android.gplay.s3.amrit_wilson";

	/// <summary>
	/// Last run of nine; as in the rest of the group, name and value follow no shared rule, so
	/// IAP_3_UNLOCK_DOC holds a value ending in s3.albert_mcsquare.
	/// </summary>
	public static string IAP_3_UNLOCK_VIKING = "com.zalrizo.onetaptennis.android.gplay.s3.guthor_conquerer";
	public static string IAP_3_UNLOCK_ELF = "com.zalrizo.onetaptennis.android.gplay.s3.elfen_myth";
	public static string IAP_3_UNLOCK_MERLIN_WIZ = "com.zalrizo.onetaptennis.android.gplay.s3.melvin_spell";
	public static string IAP_3_UNLOCK_GINGER = "com.zalrizo.onetaptennis.android.gplay.s3.anny_ginger";
	public static string IAP_3_UNLOCK_DOC = "com.zalrizo.onetaptennis.android.gplay.s3.albert_mcsquare";
	public static string IAP_3_UNLOCK_WATER = "com.zalrizo.onetaptennis.android.gplay.s3.water_flow";
	public static string IAP_3_UNLOCK_FIRE = "com.zalrizo.onetaptennis.android.gplay.s3.fire_mistress";
	public static string IAP_3_UNLOCK_NATURE = "com.zalrizo.onetaptennis.android.gplay.s3.wild_nature";
	public static string IAP_3_UNLOCK_ELECTRO = "com.zalrizo.onetaptennis.android.gplay.s3.electric_caster";

}
