/*
 * Static helpers for a Unity app, grouped by task: Parse analytics event logging, a reachability
 * check, timer formatting, texture watermarking and file saving, XML serialization with optional
 * encryption, flat string encodings of lists and dictionaries, and scanline flood-fill helpers.
 * Most conversion helpers come in inverse pairs, and the XML write and read calls must use the
 * same usesCryto flag. The flood-fill helpers share private static scratch fields, so they must
 * not run concurrently or nest.
 */
#define LOG_EVENTS

using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System.Xml.Serialization;


public class Utils
{
	public const int TIMEOUT = 10000;

	private static int originalXLeft;
	private static int originalXRigth;

	/// <summary>
	/// One horizontal run of pixels on row y, from xLeft to xRight inclusive. direction is the
	/// vertical step added to y to reach the next row to scan from this run.
	/// </summary>
	private struct PointsRegion
	{
		public int direction;
		public int xLeft;
		public int xRight;
		public int y;

		public override String ToString()
		{
			return "(direction=" + direction + ",x[" + xLeft + "->" + xRight + "] y=" + y + ")";
		}
	}

	private static bool[,] resultBoolRegion;
	/// <summary>
	/// Scratch state reused by the scan helpers below. Each call overwrites it, so only one scan
	/// may be in progress at a time.
	/// </summary>
	private static PointsRegion __newPointsRegion;
	private static int __yy;
	private static int __xx;
	private static int forwardIndex;
	private static bool __prevPixelSeed;
	private static int backwardIndex;
	private static int pixelIndex;

	/// <summary>
	/// Passing null resolves to the private dictionary overload, which then tracks the event with
	/// no parameters.
	/// </summary>
	public static void LogEvent(string eventName)
	{
		if(eventName != null){
			LogEvent(eventName, null);
		}
	}

	/// <summary>
	/// Wraps the key/value pair in a one-entry dictionary. If any argument is null, nothing is
	/// logged.
	/// </summary>
	public static void LogEvent(string eventName, string eventKey, string eventValue)
	{
		if(eventName != null && eventValue != null && eventKey != null){
			Dictionary<string,string> eventDic = new Dictionary<string, string>();
			eventDic[eventKey] = eventValue;
			LogEvent(eventName, eventDic);
		}
	}

	/// <summary>
	/// The tracking call is started and not waited on, so this returns before the event is sent.
	/// </summary>
	private static void LogEvent(string eventName, Dictionary<string,string> eventDic)
	{
		if(eventName != null && eventDic != null){
			ParseAnalytics.TrackEventAsync(eventName,eventDic);
		}
		else if(eventName != null){
			ParseAnalytics.TrackEventAsync(eventName);
		}
	}

	/// <summary>
	/// Checks only the reachability type Unity reports. Any exception while reading it is also
	/// treated as offline.
	/// </summary>
	public static bool IsConnected(){
		try{
			if(Application.internetReachability == NetworkReachability.NotReachable){
				Debug.Log("Internet is not available.");
				return false;
			}

			return true;
		}
		catch(UnityException e){
			Debug.Log("Internet is not available.");
			return false;
		}
		catch(Exception e){
			Debug.Log("Internet is not available.");
			return false;
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss:fff, or ss:fff under one minute. For 75.5: mins = 1, secs =
	/// floor(15.5) = 15, and msec starts as floor(60.5 * 1000) = 60500. The block below trims that
	/// to 500, giving 01:15:500.
	/// </summary>
	public static string GetTime(float timer)
	{
		int mins = Mathf.FloorToInt(timer / 60);
		int secs = Mathf.FloorToInt(timer - mins * 60);
		int msec = Mathf.FloorToInt((timer - secs) * 1000);

		if(msec > 1000){
			msec -= (msec/1000) * 1000;
		}

		if(mins > 0){
			return string.Format("{0:00}:{1:00}:{2:000}", mins, secs, msec);
		}
		else{
			return string.Format("{0:00}:{1:000}",secs, msec);
		}
	}

	/// <summary>
	/// Returns a new opaque texture the size of background, with watermark blended into a corner.
	/// Neither input is modified.
	/// </summary>
	public static Texture2D AddWatermark(Texture2D background, Texture2D watermark){
		Texture2D newTexture = new Texture2D(background.width, background.height);

		int padX = background.width - watermark.width;	
		int padY = 0;

		for(int i = 0; i<background.width; i++){
			for(int j = 0; j<background.height; j++){
				Color texture = background.GetPixel(i,j);
				Color pattern = new Color(0,0,0,0);

				// Texture y runs up from the bottom, so the watermark lands in the bottom-right
				// corner. With a 200-wide background and a 50-wide watermark, padX = 150, so
				// columns 150 to 199 below the watermark's height take its pixels.
				if(i >= padX && j < watermark.height){
					pattern = watermark.GetPixel(i - padX,j);
				}

				// The background is scaled by the inverse of the watermark alpha and the watermark
				// color is added unscaled. Outside the watermark the pattern is transparent black,
				// so the background passes through unchanged.
				Color final = texture*(1-pattern.a) + pattern;
				final.a = 1;

				newTexture.SetPixel(i,j, final);
			}
		}

		// Apply commits the SetPixel changes. Without it the new pixels would not show when the
		// texture is rendered.
		newTexture.Apply();

		return newTexture;
	}

	public static Texture2D LoadTextureFromFile(string filePath){
		// The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image.
		Texture2D tmpTexture = new Texture2D(1,1);
		tmpTexture.LoadImage(System.IO.File.ReadAllBytes(filePath));

		return tmpTexture;
	}


	// Since we cannot serialize a Dictionary, we need to convert it in a 
	// serializable structure so that we can serialize it to XML
	public static List<DrawingsDicSerializable> ConvertDrawingsDicToSerializable(Dictionary<string,List<string>> drawingsDic){
		List<DrawingsDicSerializable> retList = null;

		if(drawingsDic != null){
			retList = new List<DrawingsDicSerializable>();

			foreach(KeyValuePair<string,List<string>> element in drawingsDic){
				// Each list is copied so the serializable entries do not share list instances with
				// the dictionary. A null input returns null rather than an empty list.
				List<string> elementList = new List<string>();

				foreach(string elementInList in element.Value)
				{
					elementList.Add(elementInList);
				}

				retList.Add(new DrawingsDicSerializable(element.Key, elementList));
			}
		}

		return retList;
	}


	// We need to revert a serializable dictionary to a regular one
	public static Dictionary<string,List<string>> ConvertSerializableToDrawingsDictionary(List<DrawingsDicSerializable> DrawingsDicSerializableList){
		Dictionary<string,List<string>> drawingsDic = null;

		if(DrawingsDicSerializableList != null){
			drawingsDic = new Dictionary<string,List<string>>();

			foreach(DrawingsDicSerializable element in DrawingsDicSerializableList)
			{
				List<string> elementList = new List<string>();

				foreach(string elementInList in element.list)
				{
					elementList.Add(elementInList);
				}

				// Add throws if two entries share a key.
				drawingsDic.Add(element.key, elementList);
			}
		}

		return drawingsDic;
	}


	/// <summary>
	/// Flattens every achievement list into one list and drops the dictionary keys. The inverse
	/// method regroups by each achievement's DrawingName, so the original keys come back only where
	/// they equal DrawingName.
	/// </summary>
	public static List<Achievement> ConvertAchievementDicToSerializable(Dictionary<string,List<Achievement>> achievementDic){
		List<Achievement> retList = null;

		if(achievementDic != null){
			retList = new List<Achievement>();

			foreach(KeyValuePair<string,List<Achievement>> element in achievementDic){
				List<string> elementList = new List<string>();

				foreach(Achievement element2 in element.Value)
				{
					retList.Add(element2);
				}
			}
		}

		return retList;
	}

	public static Dictionary<string,List<Achievement>> ConvertSerializableToAchievementDic(List<Achievement> achievementDicSerializableList){
		Dictionary<string, List<Achievement>> achDic = null;

		if(achievementDicSerializableList != null){
			achDic = new Dictionary<string, List<Achievement>>();

			foreach(Achievement ach in achievementDicSerializableList){
				// DrawingName is used as the dictionary key, so it must be non-null. Achievements
				// keep their list order within each group.
				if(achDic.ContainsKey(ach.DrawingName)){
					achDic[ach.DrawingName].Add(ach);
				}
				else{
					List<Achievement> achList = new List<Achievement>();
					achList.Add(ach);
					achDic.Add(ach.DrawingName, achList);
				}
			}
		}

		return achDic;
	}

	// Serialize an object to an XML file
	public static bool SerializeToXMLFile<T>(string writePath, System.Object serializableObject, bool overWrite = true, bool usesCryto = true)
	{
		// This creates the resources directory, not writePath's own directory, which File.Create
		// below needs to exist.
		if(!Directory.Exists(Utils.GetResourcesPath())){
			Debug.Log("Creating Resources Directory");
			Directory.CreateDirectory(Utils.GetResourcesPath());
		}

		if(File.Exists(writePath) && !overWrite){
			return false;
		}

	    // The serializer is built for T, so serializableObject must be something it can serialize
	    // as T, or Serialize throws.
	    XmlSerializer serializer = new XmlSerializer(typeof(T));
	    TextWriter textWriter = new StringWriter();
		
	    serializer.Serialize(textWriter, serializableObject);

		// The text is encrypted first and replaced with the plain XML when usesCryto is false. The
		// file therefore holds encrypted text only when usesCryto is true.
		string text = Crypto.encryptData(textWriter.ToString());
		if(!usesCryto){
			text = textWriter.ToString();
		}

		// File.Create truncates an existing file, and closing the writer flushes the text before
		// the stream is disposed.
		using (FileStream stream = File.Create(writePath))
		{
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(text);
			writer.Close();
		}

	    textWriter.Close();

		return true;
	}


	// De-serialize an object from an XML file
	public static T DeserializeFromXMLFile<T>(string readPath, bool usesCryto = true)
	{
		try{
			// A missing file yields default(T). So does any exception below, such as failed
			// decryption or malformed XML, so callers cannot tell a missing file from a bad one.
			if(!File.Exists(readPath)){
				return default(T);
			}

			TextReader textReader = null;
			using (StreamReader reader = new StreamReader(readPath))
			{
				// usesCryto must match the flag the file was written with, or decryption or
				// parsing fails and default(T) is returned.
				if(usesCryto){
					textReader = new StringReader(Crypto.decryptData(reader.ReadToEnd()));
				}
				else{
					textReader = new StringReader(reader.ReadToEnd());
				}
			}

		    XmlSerializer deserializer = new XmlSerializer(typeof(T));

		    return (T) deserializer.Deserialize(textReader);
		}
		catch(Exception e){
			return default(T);
		}
	}


	// Convert a dictionary to string so that we can easily serialize it to a text
	public static string ConvertFromMapToString<T,U>(Dictionary<T,U> dic)
	{
		char headSeparator = '@';
		char order = ':';
		// Builds key:value pairs joined by '@'; for example {a:1, b:2} gives a:1@b:2. A null or
		// empty dictionary gives null. Keys and values must not contain '@' or ':' to parse back
		// with ConvertFromStringToMap.
		string retString = null;

		if(dic != null){
			foreach(KeyValuePair<T,U> element in dic){

				// retString stays null until the first entry, so separators go only between
				// entries.
				if(retString != null){
					retString += headSeparator;
				}
				else{
					retString = string.Empty; //we need to start somewhere :D
				}

				retString += element.Key.ToString() + order + element.Value.ToString();
			}
		}

		return retString;
	}


	// Convert a string to a dictionary, so that we can build a dictionary from a text file
	public static Dictionary<string,string> ConvertFromStringToMap(string str)
	{
		char headSeparator = '@';
		char order = ':';

		Dictionary<string,string> dic = null;

		// Null or empty text returns null, not an empty dictionary.
		if(str != null && str.Length > 0){

			dic = new Dictionary<string, string>();

			//2ND: Adding part to the strings by spliting them
			string[] elementList = str.Split(new char[]{headSeparator});

			//3RD: Adding the key-pair of values passed in
			foreach(string element in elementList)
			{
				// Every part must contain ':', or keyVal[1] throws. Text after a second ':' is
				// dropped, so a:1@b:2:3 maps b to 2, and a repeated key keeps its last value.
				string[] keyVal = element.Split(new char[]{order});
				dic[keyVal[0]] = keyVal[1];
			}
		}

		return dic;
	}



	// Convert a list to a string so that we can easily serialize it to a text
	public static string ConvertFromListToString<T>(List<T> list)
	{
		char headSeparator = '@';
		char order = ':';
		// Joins each element's ToString() with '@'. A null or empty list gives null, which
		// ConvertFromStringToList turns back into null.
		string retString = null;

		if(list != null){
			foreach(T element in list){

				if(retString != null){
					retString += headSeparator;
				}
				else{
					retString = string.Empty; //we need to start somewhere :D
				}

				retString += element.ToString();
			}
		}

		return retString;
	}


	// Convert a string to a list, so that we can build a list from a text file
	public static List<string> ConvertFromStringToList(string str)
	{
		char headSeparator = '@';

		List<string> retList = null;

		// Non-empty text always yields at least one element; x@@y gives x, an empty string, then
		// y.
		if(str != null && str.Length > 0){

			retList = new List<string>();

			//2ND: Adding part to the strings by spliting them
			string[] elementList = str.Split(new char[]{headSeparator});

			//3RD: Adding each of the parts to the list
			foreach(string element in elementList)
			{
				retList.Add(element);
			}
		}

		return retList;
	}


	public static string GetResourcesPath()
	{
		// Android and iOS players use persistentDataPath, while the editors and every other
		// platform use dataPath, each with a Resources subfolder.
		switch (UnityEngine.Application.platform)  
		{  
			case UnityEngine.RuntimePlatform.Android:
				return(UnityEngine.Application.persistentDataPath + "/Resources");

			case UnityEngine.RuntimePlatform.IPhonePlayer:
				return(UnityEngine.Application.persistentDataPath + "/Resources");

			case UnityEngine.RuntimePlatform.WindowsEditor:
				return(UnityEngine.Application.dataPath + "/Resources");

			case UnityEngine.RuntimePlatform.OSXEditor:
				return(UnityEngine.Application.dataPath + "/Resources");
			
			default:
				return(UnityEngine.Application.dataPath + "/Resources");
		}  
	}	

	/// <summary>
	/// Creates the resources directory, not filePath's own directory. FileMode.Create overwrites an
	/// existing file with the PNG bytes.
	/// </summary>
	public static void SaveFileFromTexture(Texture2D texture, string filePath){
		if(!Directory.Exists(Utils.GetResourcesPath())){
			Debug.Log("Creating Directory");
			Directory.CreateDirectory(Utils.GetResourcesPath());
		}

		byte[] bytes = texture.EncodeToPNG();
		FileStream stream = new FileStream(filePath, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(bytes);
		stream.Close();
	}


	/// <summary>
	/// Unlike SaveFileFromTexture, this creates no directory first.
	/// </summary>
	public static void SaveFileFromBytes(byte[] bytes, string filePath){
		FileStream stream = new FileStream(filePath, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(bytes);
		stream.Close();
	}


	/// <summary>
	/// Joins with '?' rather than '@', so [a, b] gives a?b. An empty list returns null, and a null
	/// list throws when enumerated.
	/// </summary>
	public static string ConvertListToString(List<string> strList){
		string separator = "?";
		string retStr = null;

		foreach(string str in strList){
			if(retStr != null){
				retStr += separator;
			}

			retStr += str;
		}

		return retStr;
	}


	/// <summary>
	/// str must not be null. An empty string gives a one-element list holding an empty string.
	/// </summary>
	public static List<string> ConvertStringToList(string str){
		string separator = "?";

		List<string> retStrList = new List<string>();

		foreach(string str2 in str.Split(new char[]{separator[0]})){
			retStrList.Add(str2);
		}

		return retStrList;
	}	




	/// <summary>
	/// Returns false without writing when the file exists and overWrite is false. The target
	/// directory must already exist.
	/// </summary>
	public static bool WriteStringToFile(string writePath, string text, bool overWrite = true)
	{
		if(File.Exists(writePath) && !overWrite){
			return false;
		}

		using (FileStream stream = File.Create(writePath))
		{
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(text);
			writer.Close();
		}
		
		return true;
	}



	/// <summary>
	/// GetComponentsInChildren includes go's own transform and, by default, only active objects.
	/// The first exact, case-sensitive name match is returned, or null if there is none.
	/// </summary>
	public static Transform GetTransformByName(GameObject go, string transformName)
	{
		Transform[] tranforms = go.GetComponentsInChildren<Transform>();
		foreach(Transform tran in tranforms){
			if(tran.name.Equals(transformName)){
				return tran;
			}
		}

		return null;
	}

	public static void MemoryWarningIOS(){
	}






	/// <summary>
	/// Grows the run leftward, starting at its current xLeft, while pixels pass isPixelSeed. It
	/// stops at the first failing pixel or at column 0, and updates pointsRegion in place through
	/// ref.
	/// </summary>
	private static void scanLeftPixelsForBound(Color32[] colors, ref Color32 seedColor, Boolean[] persistentLayer, ref PointsRegion pointsRegion, ref int width)
	{
		for (int x = pointsRegion.xLeft; x >= 0; x--)
		{
			if (isPixelSeed(ref x, ref pointsRegion.y, ref seedColor, ref colors, ref persistentLayer, ref width))
			{
				pointsRegion.xLeft = x;                  
			} else
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Grows xRight the same way, up to workspaceWidth - 1. workspaceWidth bounds the scan, while
	/// width is used only for pixel indexing.
	/// </summary>
	private static void scanRightPixelsForBound(int workspaceWidth, Color32[] colors, ref Color32 seedColor, Boolean[] persistentLayer, ref PointsRegion pointsRegion, ref int width)
	{
		for (int x = pointsRegion.xRight; x < workspaceWidth; x++)
		{
			if (isPixelSeed(ref x, ref pointsRegion.y, ref seedColor, ref colors, ref persistentLayer, ref width))
			{
				pointsRegion.xRight = x;
			} else
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Only the run's leftmost cell is checked, so a run counts as visited once that cell is
	/// marked. The array is indexed [x, y].
	/// </summary>
	private static bool isPointsRegionVisited(PointsRegion pointsRegion, bool[,] resultBoolRegion)
	{
		return resultBoolRegion[pointsRegion.xLeft, pointsRegion.y];
	}
	
	/// <summary>
	/// Scans the row one step in the run's direction across xLeft..xRight and enqueues each maximal
	/// stretch of qualifying pixels with the same direction. A pixel qualifies if it is unvisited,
	/// not a border, and either translucent or exactly the seed color. For example, scanning x 2..6
	/// where only 4 fails enqueues [2-&gt;3] and [5-&gt;6].
	/// </summary>
	private static void scanUpBelowPixelsRegionForward(ref int xLeft, ref int xRight, ref int baseY,
	                                                   ref int maxY, ref PointsRegion pointsRegion,
	                                                   ref Color32[] colors, ref bool[] persistentBorder,
	                                                   ref Color32 seedColor, ref System.Collections.Queue queue, bool[,] resultRegion, ref int width)
	{
		__newPointsRegion = new PointsRegion();       
		__yy = baseY + pointsRegion.direction;
		if (__yy >= 0 && __yy < maxY)
		{
			// Tracks whether a stretch is open while walking the row.
			__prevPixelSeed = false;
			for (__xx = xLeft; __xx <= xRight; __xx++)
			{
				forwardIndex = __yy * width + __xx;
				// resultRegion is indexed [x, y], while colors and persistentBorder use the
				// row-major index y * width + x.
				if (!resultRegion[__xx, __yy] && !persistentBorder[forwardIndex] &&
				    (colors[forwardIndex].a < 255 || (seedColor.r == colors[forwardIndex].r && seedColor.g == colors[forwardIndex].g &&
				                                      seedColor.b == colors[forwardIndex].b && seedColor.a == colors[forwardIndex].a)))
				{
					if (!__prevPixelSeed)
					{
						__newPointsRegion.direction = pointsRegion.direction;
						__newPointsRegion.y = __yy;
						__newPointsRegion.xLeft = __xx;
						__prevPixelSeed = true;
					}
				} else
				{
					if (__prevPixelSeed)
					{
						// The stretch ends at the pixel before the first failing one.
						__newPointsRegion.xRight = __xx - 1;
						__prevPixelSeed = false;
						queue.Enqueue(__newPointsRegion);
					}
				}
			}
			// Closes a stretch that runs to xRight, since the loop only ends stretches at failing
			// pixels.
			if (__prevPixelSeed)
			{
				__newPointsRegion.xRight = xRight;
				queue.Enqueue(__newPointsRegion);
			}
		}
	}   
	
	/// <summary>
	/// Mirrors the forward scan on the opposite row, giving new runs the reversed direction so the
	/// fill also spreads back past the row the run came from.
	/// </summary>
	private static void scanUpBelowPixelsRegionBackward(ref int xLeft, ref int xRight, ref int baseY,
	                                                   ref int maxY, ref PointsRegion pointsRegion,
	                                                   ref Color32[] colors, ref bool[] persistentBorder,
	                                                   ref Color32 seedColor, ref System.Collections.Queue queue, bool[,] resultRegion, ref int width)
	{
		__newPointsRegion = new PointsRegion();
		__yy = baseY - pointsRegion.direction;
		if (__yy >= 0 && __yy < maxY)
		{
			__prevPixelSeed = false;
			for (__xx = xLeft; __xx <= xRight; __xx++)
			{
				backwardIndex = __yy * width + __xx;
				if (!resultRegion[__xx, __yy] &&
				    !persistentBorder[backwardIndex] &&
				    (colors[backwardIndex].a < 255 ||
				 	(seedColor.r == colors[backwardIndex].r && seedColor.g == colors[backwardIndex].g && seedColor.b == colors[backwardIndex].b && seedColor.a == colors[backwardIndex].a)))
				{
					if (!__prevPixelSeed)
					{
						__newPointsRegion.direction = -pointsRegion.direction;
						__newPointsRegion.y = __yy;
						__newPointsRegion.xLeft = __xx;
						__prevPixelSeed = true;
					}
				} else
				{
					if (__prevPixelSeed)
					{
						__newPointsRegion.xRight = __xx - 1;
						__prevPixelSeed = false;
						queue.Enqueue(__newPointsRegion);
					}
				}
			}
			if (__prevPixelSeed)
			{
				__newPointsRegion.xRight = xRight;
				queue.Enqueue(__newPointsRegion);
			}
		}
	}
	
	/// <summary>
	/// Border pixels never qualify. Any other pixel with alpha below 255 qualifies; otherwise all
	/// four channels must equal the seed color exactly.
	/// </summary>
	private static bool isPixelSeed(ref int x, ref int y, ref Color32 seedColor, ref Color32[] colors, ref bool[] persistentBorder, ref int width)
	{
		pixelIndex = y * width + x;
		if (persistentBorder[pixelIndex]) { return false; }
		if (colors[pixelIndex].a < 255) { return true; }
		if (seedColor.r != colors[pixelIndex].r || seedColor.g != colors[pixelIndex].g || seedColor.b != colors[pixelIndex].b || seedColor.a != colors[pixelIndex].a)
			return false;
		
		return true;
	}
	
	private static byte byteAbs(byte a)
	{
		return (byte)((a < 0 ? -a : a));
	}

	/// <summary>
	/// This compares channels 0 to 2 (r, g, b) only. A difference equal to sensetivity counts as
	/// unequal.
	/// </summary>
	public static bool _colorEquals(Color a, Color b, float sensetivity)
	{
		// With sensetivity 0.1, channel differences of 0.05, 0 and 0.09 return true, while a blue
		// difference of 0.4 returns false.
		if(Mathf.Abs(a[0] - b[0]) < sensetivity && Mathf.Abs(a[1] - b[1]) < sensetivity && Mathf.Abs(a[2] - b[2]) < sensetivity)
		{
			return true;
		}
		
		return false;
	}
}
