/*
 * Loads key=value string tables from Resources text files and serves them through a lazily created
 * singleton. Instance takes the system language as the locale and english as the fallback. The
 * table loads on the first read of Value and is discarded whenever either locale changes, so the
 * next read reloads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeVio.Core {
public class EvviRelLocale {

	private static EvviRelLocale instance;
	private Dictionary<string, string> dic;
	private string locale;
	private string defaultLocale;

	private EvviRelLocale()
	{
	}

	public string Locale
	{
		get
		{
			return locale;
		}
		set
		{
			dic = null;
			locale = value.ToLower();
		}
	}
	
	public string DefaultLocale
	{
		get
		{
			return defaultLocale;
		}
		set
		{
			dic = null;
			defaultLocale = value.ToLower();
		}
	}

	public bool IsLogEnabled {
		get;
		set;
	}
	
	/// <summary>
	/// The locale is the SystemLanguage name in lower case, so French becomes "french".
	/// </summary>
	public static EvviRelLocale Instance{
		get {
			if (instance == null) {
				instance = new EvviRelLocale();
				instance.Locale = Application.systemLanguage.ToString();
				instance.DefaultLocale = "english";
				instance.IsLogEnabled = false;
			}
			return instance;
		}
	}

	public Dictionary<string, string> Value
	{
		get { 
			// When neither file loads, dic stays null, so every read retries the load and returns
			// null.
			if(dic == null)
				dic = LoadDic();
			return dic;
		}
	}

	/// <summary>
	/// Placeholder [n] takes parameters[n-1]: "Score: [1]" with "12" gives "Score: 12". A key that
	/// isn't in the table throws.
	/// </summary>
	public string ValueWithParameters(string key, params string[] parameters){
		string value = Value[key];
		for(int i = 0; i < parameters.Length; i++)
			value = value.Replace("[" + (i + 1) + "]", parameters[i]);
		return value;
	}

	private Dictionary<string, string> LoadDic(){
		Dictionary<string, string> newDic = new Dictionary<string, string>();
		if(IsLogEnabled)
			Debug.Log("Loading Dictionary");

		string[] lines;
		try{
			// Resources.Load gives null for a missing file, and reading its text then throws,
			// which sends control to the default locale.
			TextAsset textAsset = Resources.Load(Utils.GetDefaultDir() + Locale) as TextAsset;
			lines = textAsset.text.Split('\n');
			if(IsLogEnabled)
				Debug.Log("Dictionary " + Locale + " Loaded");
		}catch(Exception){
			if(IsLogEnabled){
				Debug.LogError("Dictionary " + Locale + " Not Found , Trying to Load Default Language " + DefaultLocale);
			}
			//Default language
			try{
				TextAsset textAsset = Resources.Load(Utils.GetDefaultDir() + DefaultLocale) as TextAsset;
				lines = textAsset.text.Split('\n');
				if(IsLogEnabled)
					Debug.Log("Dictionary " + DefaultLocale + " Loaded");
			}catch(Exception){
				if(IsLogEnabled)
					Debug.LogError("No Dictionary Found");
				return null;
			}
		}


		if(IsLogEnabled)
			Debug.Log("Getting Data From Dictionary");

		string[] valueSplittedArray;
		foreach(string line in lines){
			if(IsLogEnabled)
				Debug.Log(line);
			// The value is all the text after the first '='; a '\r' of Windows line ends is dropped.
			valueSplittedArray = line.TrimEnd('\r').Split(new char[] {'='}, 2);
			// Lines with no '=' are skipped, and spaces around '=' stay in the key and the value.
			if(valueSplittedArray.Length < 2)
				continue;
			// A key given twice takes its last value.
			newDic[valueSplittedArray[0]] = valueSplittedArray[1];
		}

		if(IsLogEnabled)
			Debug.Log("Data Loaded From Dictionary");

		return newDic;
	}

}
}
