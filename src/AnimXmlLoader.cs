/*
 * Parses an XML animation export into FlashData: the first animation element supplies name and
 * frame rate, children of the first layer's first child become clips, and every element tag
 * becomes one keyframe sample. Samples are grouped into Element records keyed by library name and
 * layer. Each clip then receives copies of the elements that have samples inside its keyframe
 * range. Setting load makes Update run LoadXML once on textAsset and store the result in
 * MyFlashData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Update also runs in edit mode, so ticking load in the inspector parses without entering play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class AnimXmlLoader : MonoBehaviour
{

	public TextAsset textAsset;
	public XmlDocument xmlDocument;
	public XmlNodeList elementNodeList;
	/// <summary>
	/// One-shot trigger that Update consumes.
	/// </summary>
	public bool load;
	public bool check;
	public FlashData MyFlashData = new FlashData();
	public int pixelsToUnit = 100;

	[Serializable]
	public struct AnimationParams
	{
		public string name;
		public int frameRate;
	}

	/// <summary>
	/// One part keyed by library name plus layer; LoadXML fills name, parentName, the ints and
	/// parameters, but never parent or gameObject.
	/// </summary>
	[System.Serializable]
	public class Element
	{
		public string name;
		public string parentName;
		public Element parent;
		public GameObject gameObject;
		public List<Parameters> parameters = new List<Parameters>();
		public int nestLevel = -1;
		public int layer = -1;
		public int depth = -1;
		/// <summary>
		/// Index in FlashData.AllElements; the per-clip copies keep it, which links them back to
		/// the full record.
		/// </summary>
		public int id = -1;
	}

	[Serializable]
	public struct AnimationData
	{
		public string name;
		/// <summary>
		/// First keyframe of the clip; the clip covers index through index + duration - 1.
		/// </summary>
		public int index;
		public int duration;
		public List<Element> Elements;
	}
	[Serializable]
	public struct FlashData
	{
		public AnimationParams animationParams;
		public List<AnimationData> animData;
		public List<Element> AllElements;
	}

	/// <summary>
	/// One sample from a single element tag; attributes that are missing or fail to parse stay 0,
	/// except pivotXn and pivotYn, which stay -1 when absent.
	/// </summary>
	[Serializable]
	public struct Parameters
	{
		public int keyframe;
		public int globalKeyframe;
		public Vector3 position;
		public float rotation;
		public float skewX;
		public float skewY;
		public Vector2 pivot;
		public string libraryName;
		public string parentName;
		public int nestLevel;
		public int layer;
		public int depth;
		public float scaleX;
		public float scaleY;
		public float alpha;
		public float rotSkew;
		public float pivotXn;
		public float pivotYn;
		public float pivotPosX;
		public float pivotPosY;
		public int duration;
		public float insPivotX;
		public float insPivotY;
		public float pivotX;
		public float pivotY;

	}


	/// <summary>
	/// Throws from LoadXml on malformed text, and throws a null dereference if there is no
	/// animation element or no layer element with a child.
	/// </summary>
	public static FlashData LoadXML(string xmlText, float size)
	{
		#region LOAD XML

		FlashData _flashData = new FlashData();

		_flashData.animData = new List<AnimationData>();
		_flashData.AllElements = new List<Element>();

		XmlDocument document = new XmlDocument();
		document.LoadXml(xmlText);

		AnimationParams animParams = new AnimationParams();
		animParams.frameRate = 0;
		animParams.name = "";

		// The cast truncates: size 1 gives 100 pixels per unit, 0.5 gives 200, and 3 gives 33.
		int _pixelsToUnit = (int)(100f / size);

		XmlNodeList animationNodeList = document.GetElementsByTagName("animation");
		XmlAttributeCollection animationargs = (animationNodeList.Item(0)).Attributes;
		for (int i = 0; i < animationargs.Count; ++i)
		{
			XmlAttribute arg = animationargs[i];
			if (arg.Name == "fps")
				Int32.TryParse(arg.Value, out animParams.frameRate);
			else if (arg.Name == "name")
				animParams.name = arg.Value;
		}
		XmlNodeList layerNodeList = document.GetElementsByTagName("layer");

		XmlNode layerNode = layerNodeList[0];
		// Every child node here becomes an AnimationData, even one lacking name, duration or
		// index.
		XmlNodeList LayerChildNodeList = layerNode.FirstChild.ChildNodes;
		for (int j = 0; j < LayerChildNodeList.Count; j++)
		{
			XmlNode layerChildNode = LayerChildNodeList.Item(j);
			XmlAttributeCollection args = layerChildNode.Attributes;
			// Absent attributes leave duration 0, index -1 and an empty name; duration 0 makes the
			// range check below empty, so that clip gets no elements.
			int _duration = 0;
			int _index = -1;
			string _name = string.Empty;

			for (var i = 0; i < args.Count; ++i)
			{
				if (args[i].Name.Equals("name"))
					_name = args[i].Value;
				else if (args[i].Name.Equals("duration"))
					Int32.TryParse(args[i].Value, out _duration);
				else if (args[i].Name.Equals("index"))
					Int32.TryParse(args[i].Value, out _index);
			}

			AnimationData animationData = new AnimationData();
			animationData.Elements = new List<Element>();
			animationData.name = _name;
			animationData.duration = _duration;
			animationData.index = _index;

			_flashData.animData.Add(animationData);

		}


		List<Element> _allElements = new List<Element>();

		// Matches element tags at any depth, not only those under the layer read above.
		XmlNodeList elementNodeList = document.GetElementsByTagName("element");


		for (int j = 0; j < elementNodeList.Count; j++)
		{
			Parameters parameters;
			XmlNode elementNode = elementNodeList[j];
			XmlAttributeCollection args = elementNode.Attributes;
			Element element = null;

			parameters = new Parameters();
			parameters.pivotXn = -1;
			parameters.pivotYn = -1;

			for (int i = 0; i < args.Count; i++)
			{
				XmlAttribute arg = args[i];
				if (arg.Name == "libraryName")
					parameters.libraryName = arg.Value;
				else if (arg.Name == "nestLevel")
					Int32.TryParse(arg.Value, out parameters.nestLevel);
				else if (arg.Name == "layer")
					Int32.TryParse(arg.Value, out parameters.layer);
				else if (arg.Name == "depth")
					Int32.TryParse(arg.Value, out parameters.depth);
				else if (arg.Name == "keyframe")
					Int32.TryParse(arg.Value, out parameters.keyframe);
				else if (arg.Name == "posX")
				{
					// Floats parse with a dot as decimal mark, whatever the device's culture, and
					// read 0 on failure. The value is then divided from pixels into units.
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.position.x);
					parameters.position.x = parameters.position.x / _pixelsToUnit;
				}
				else if (arg.Name == "posY")
				{
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.position.y);
					parameters.position.y = parameters.position.y / _pixelsToUnit;
				}
				else if (arg.Name == "rotation")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.rotation);
				else if (arg.Name == "globalKeyframe")
					Int32.TryParse(arg.Value, out parameters.globalKeyframe);
				else if (arg.Name == "parent")
					parameters.parentName = arg.Value;
				else if (arg.Name == "scaleX")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.scaleX);
				else if (arg.Name == "scaleY")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.scaleY);
				else if (arg.Name == "skewX")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.skewX);
				else if (arg.Name == "skewY")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.skewY);
				else if (arg.Name == "alpha")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.alpha);
				else if (arg.Name == "rotSkew")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.rotSkew);
				else if (arg.Name == "pivotXn")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotXn);
				else if (arg.Name == "pivotYn")
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotYn);
				else if (arg.Name == "pivotXpos")
				{
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotPosX);

					// Pivot offsets and pivot points get the same pixel division as position;
					// rotation, scale and skew do not.
					parameters.pivotPosX = parameters.pivotPosX / _pixelsToUnit;
				}
				else if (arg.Name == "pivotYpos")
				{
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotPosY);

					parameters.pivotPosY = parameters.pivotPosY / _pixelsToUnit;
				}

				else if (arg.Name == "duration")
					Int32.TryParse(arg.Value, out parameters.duration);
				else if (arg.Name == "pivotX")
				{
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotX);

					parameters.pivotX = parameters.pivotX / _pixelsToUnit;
				}
				else if (arg.Name == "pivotY")
				{
					float.TryParse(arg.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parameters.pivotY);

					parameters.pivotY = parameters.pivotY / _pixelsToUnit;
				}



			}

			// The same symbol on two layers yields two Elements; the first sample seen fixes
			// nestLevel, depth and parentName, and later samples keep their own values only in
			// Parameters.
			element = _allElements.Find(e => e.name == parameters.libraryName && e.layer == parameters.layer);

			if (element == null)
			{
				element = new Element();
				element.name = parameters.libraryName;
				element.nestLevel = parameters.nestLevel;
				element.layer = parameters.layer;
				element.depth = parameters.depth;
				element.parentName = parameters.parentName;
				// Taken before the Add, so id equals the list index.
				element.id = _allElements.Count;
				_allElements.Add(element);
			}
			element.parameters.Add(parameters);


		}

		// An element can be copied into several clips, each time with only the samples in that
		// clip's range.
		for (int a = 0; a < _flashData.animData.Count; a++)
		{
			AnimationData _anim = _flashData.animData[a];
			int _start = _anim.index;
			// Inclusive end: index 10 with duration 5 gives keyframes 10 to 14.
			int _end = (_start + _anim.duration) - 1;
			for (int e = 0; e < _allElements.Count; e++)
			{
				Element _el = _allElements[e];
				List<Parameters> _param = new List<Parameters>();
				for (int i = 0; i < _el.parameters.Count; i++)
				{
					if (_start <= _el.parameters[i].keyframe && _el.parameters[i].keyframe <= _end)
					{
						_param.Add(_el.parameters[i]);
					}
				}
				if (_param.Count > 0)
				{
					Element _element = new Element();
					_element.name = _el.name;
					_element.parentName = _el.parentName;
					_element.nestLevel = _el.nestLevel;
					_element.layer = _el.layer;
					_element.depth = _el.depth;
					_element.id = _el.id;
					_element.parameters = _param;

					// _anim is a struct copy, but Elements is a shared list reference, so this Add
					// reaches the list held in animData without writing _anim back.
					_anim.Elements.Add(_element);
				}
			}
		}



		_flashData.AllElements = _allElements;

		_flashData.animationParams = animParams;
		#endregion
		return _flashData;
	}

	// Update is called once per frame
	void Update()
	{
		if (load)
		{
			// Cleared before the null check and the parse, so a missing asset or an exception in
			// LoadXML is not retried every frame.
			load = false;
			if (textAsset == null) return;
			MyFlashData = LoadXML(textAsset.text, 1);
		}

		if (check)
		{
			// The check flag is only cleared here, once both xmlDocument and elementNodeList are
			// assigned.
			if (xmlDocument != null && elementNodeList != null)
			{
				check = false;

			}
		}
	}
}
