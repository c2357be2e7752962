/*
 * Describes one strike: ball position, court end point, direction, type, speed and perfect flag,
 * with a text form for sending and a mirror for the other side of the court.
 */
using System.Globalization;
using UnityEngine;

public class StrikeData
{
	public float BallSpeed;
	public Vector3 BallPosition;

	public Vector3 EndCourt;
	public Vector3 Dir;
	public Player.STRIKE_TYPE StrikeType;
	public bool IsPerfect;

	public StrikeData() {

	}

	/// <summary>
	/// Fields are joined with "|" in this order: position, end point, direction, type number,
	/// speed, and the perfect flag as "True" or "False". For example, position (1, 0.5, -2) is
	/// written as "1.00$0.50$-2.00".
	/// </summary>
	public string GetData() {
		string str = string.Empty;

		str += getVector(BallPosition) + "|" +
			   getVector(EndCourt) + "|" +
			   getVector(Dir) + "|" +
			   (int)StrikeType + "|" +
			   BallSpeed.ToString("0.00", CultureInfo.InvariantCulture) + "|" +
			   IsPerfect.ToString();

		return str;
	}

	private string getVector(Vector3 v) {
		// Components are joined by "$" and written with a dot as decimal mark, whatever the
		// device's culture, as the receiver reads them.
		return v.x.ToString("0.00", CultureInfo.InvariantCulture) + "$" + v.y.ToString("0.00", CultureInfo.InvariantCulture) + "$" + v.z.ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Negates x and z but keeps y, a half-turn about the vertical axis; speed, type and flag are
	/// unchanged.
	/// </summary>
	public void MakeInvert() {

		BallPosition = new Vector3(-BallPosition.x, BallPosition.y, -BallPosition.z);
		EndCourt = new Vector3(-EndCourt.x, EndCourt.y, -EndCourt.z);
		Dir = new Vector3(-Dir.x, Dir.y, -Dir.z);
	}

	public override string ToString() {
		return "[StrikeData]: " + BallPosition + "   " + EndCourt + "   " + Dir + "   " + StrikeType + "   " + BallSpeed + "   " + IsPerfect;
	}
}
