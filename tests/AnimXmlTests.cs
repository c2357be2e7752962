/*
 * Checks the animation XML loader on Data/anim.xml beside this source. It tests two paths: the
 * component, where setting load parses the text on the next engine step, and the static LoadXML,
 * whose size argument scales positions. LoadXML is run under a German culture to show that numbers
 * with a decimal comma give the same values.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class AnimXmlTests
{
	/// <summary>
	/// CallerFilePath gives this source file's path at build time, so the XML is found next to the
	/// test source, not in the build output.
	/// </summary>
	static string Xml([CallerFilePath] string me = "") => File.ReadAllText(Path.Combine(Path.GetDirectoryName(me), "Data", "anim.xml"));

	[Fact]
	public void LoadsClipsAndElementsFromAnExportedXml()
	{
		World.Start();
		AnimXmlLoader loader = new GameObject("Anim").AddComponent<AnimXmlLoader>();
		loader.textAsset = new TextAsset { text = Xml() };
		loader.load = true;
		Engine.Step();
		// load is back to false after one step, which shows the parse ran.
		Assert.False(loader.load);
		Assert.Equal(1f, loader.MyFlashData.AllElements[0].parameters[0].position.x); // size 1: 100 px a unit

		AnimXmlLoader.FlashData d = default;
		World.InCulture("de-DE", () => d = AnimXmlLoader.LoadXML(Xml(), 2f)); // 50 px a unit, on a device with a decimal comma
		Assert.Equal("Player", d.animationParams.name);
		Assert.Equal(30, d.animationParams.frameRate);
		Assert.Equal(new[] { "idle 0 10", "hit 10 5" }, d.animData.Select(a => a.name + " " + a.index + " " + a.duration));
		Assert.Equal(new[] { "Body 0 2", "Arm 1 1", "Arm 2 1" }, d.AllElements.Select(e => e.name + " " + e.layer + " " + e.parameters.Count));
		AnimXmlLoader.Parameters body = d.AllElements[0].parameters[0];
		// With size 2 a unit is 50 px, so positions come out twice those of the size 1 load.
		Assert.Equal(new Vector3(2, -1, 0), body.position);
		Assert.Equal(new Vector2(0.4f, 0.8f), new Vector2(body.pivotX, body.pivotY));
		Assert.Equal(new Vector2(0.2f, 0.6f), new Vector2(body.pivotPosX, body.pivotPosY));
		Assert.Equal(45.5f, d.AllElements[1].parameters[0].rotation);
		// Each clip holds copies of the elements with keyframes in its range, only those keyframes.
		Assert.Equal(new[] { "Body 0", "Arm 5" }, d.animData[0].Elements.Select(e => e.name + " " + string.Join(",", e.parameters.Select(p => p.keyframe))));
		Assert.Equal(new[] { "Body 12", "Arm 10" }, d.animData[1].Elements.Select(e => e.name + " " + string.Join(",", e.parameters.Select(p => p.keyframe))));
		Assert.Equal("Body", d.animData[1].Elements[1].parentName);
	}
}
