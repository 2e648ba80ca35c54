/*
 * Loads UI text for the chosen language from XML text assets under Resources and hands it out by
 * key. EndSetting picks the language, from the stored preference or else from the system language,
 * then LoadLanguage fills the key map, picks the matching UIFont and reschedules notifications.
 * Get answers from that map and, on a miss, parses the English file instead. GetbyLanguage always
 * parses the install-language file. Both the text map and the font cache are emptied on every
 * load.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;


public class TextData
{
	public string font;
	public string text;
	
	public TextData(string font, string text)
	{
		this.font = font;
		this.text = text;
	}
}

public class MyLocalization : Singleton<MyLocalization> {
	public string language;
	public static string ENGLISH = "English";
	public static string SPANISH = "Spanish";
	public static string RUSSIAN = "Russian";
	
	
	public static UIFont uifont;
	public UIFont englishfont, koreanfont, russianfont, spanishfont;
    /// <summary>
    /// Key to TextData for the loaded language, filled only by LoadXml.
    /// </summary>
    Hashtable map = new Hashtable();
    /// <summary>
    /// Font name to Font cache; a name whose load fails is cached as null and keeps returning null
    /// until the next language load.
    /// </summary>
    Hashtable fontMap = new Hashtable();
    
    public void EndSetting() {
		language = PreferencesManager.GetLanguage();
		if(language.Equals(string.Empty))
		{
			// Only Korean is matched; every other system language, Spanish and Russian included,
			// starts as English.
			switch (Application.systemLanguage) {
				case SystemLanguage.Korean:
					language = "Korean";
					break;
				default:
					language = "English";
					break;
			}			
			PreferencesManager.SetLanguage(language);
		}
		
		Localization.language = language;
		LoadLanguage(language);
    }
	
	public string GetLanguage(){
		return language;
	}
	
	public Font GetFont(string font)
	{
		if (!fontMap.ContainsKey(font))
		{
			Font f = (Font)Resources.Load("Font/" + font, typeof(Font));
			fontMap.Add(font, f);
		}

		return (Font)fontMap[font];
	}
	
	public TextData Get(string key){
		if(map[key] != null){
			return (TextData)map[key];
		}
		
		// A key the loaded language lacks is searched in the English file, which is reparsed on
		// every miss and never cached; null when that file has no such key either.
		TextAsset datfile = (TextAsset)Resources.Load("Language/English", typeof(TextAsset));
		if(datfile != null){
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement xmlElement = null;
			
			xmlDoc.Load(new StringReader(datfile.ToString()));
			xmlElement = xmlDoc.DocumentElement;
			foreach(XmlElement node in xmlElement){
				string k = node.GetAttribute("key");
				if(k == key){
					// The replacement strips only "&amp" and leaves the ";" behind.
					return new TextData(node.GetAttribute("font"), node.InnerXml.Replace("&amp", "&"));
				}
			}
		}
		return null;
	}
	public TextData GetbyLanguage(string key){
		// Reads the install language from preferences, not the current language, and reparses the
		// file on each call.
		TextAsset datfile = (TextAsset)Resources.Load("Language/"+ PreferencesManager.GetInstallLanguage() , typeof(TextAsset));
		if(datfile != null){
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement xmlElement = null;
			
			xmlDoc.Load(new StringReader(datfile.ToString()));
			xmlElement = xmlDoc.DocumentElement;
			foreach(XmlElement node in xmlElement){
				string k = node.GetAttribute("key");
				if(k == key){
					return new TextData(node.GetAttribute("font"), node.InnerXml.Replace("&amp", "&"));
				}
			}
		}
		return null;
	}
	
	public void LoadLanguage(string lang){
        map.Clear();
        fontMap.Clear();

		language = lang;
        string path = LanguageToPath(language);
        TextAsset datfile = (TextAsset)Resources.Load(path, typeof(TextAsset));
		
		if(datfile != null){
			XmlDocument xmlDoc = null;
			XmlElement xmlElement = null;

            xmlDoc = new XmlDocument();
    		xmlDoc.Load(new StringReader(datfile.ToString()));
			xmlElement = xmlDoc.DocumentElement;
			LoadXml(xmlElement);
		}
		
		// Any language besides Korean, Spanish and Russian falls back to englishfont.
		if (language == "Korean")
		{
			uifont = koreanfont;
		}
		
		else if (language == "Spanish")
		{
			uifont = spanishfont;
		}
		else if (language == "Russian")
		{
			uifont = russianfont;
		}
		
		else
		{
			uifont = englishfont;
		}
		
		// Rescheduled on every language load, after the text map is filled.
		PushManager.CombackNoti();
	}	
	
	public void ChangeLanguage(string language) {
		LoadLanguage(language);
		PreferencesManager.SetLanguage(language);
		// If no object is tagged Fade this throws a NullReferenceException, but by then the
		// language is already loaded and saved.
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ChangeLan");
	}
	
	
	void LoadXml(XmlElement xml){
		map.Clear();
		fontMap.Clear();
		
		// foreach casts each child to XmlElement, so the root may hold only elements; a repeated
		// key makes Hashtable.Add throw, and a missing key attribute is stored under the empty
		// string.
		foreach(XmlElement node in xml){
			string key = node.GetAttribute("key");
			string font = node.GetAttribute("font");
			string text = node.InnerXml.Replace("&amp;", "&");
			map.Add(key, new TextData(font, text));
		}
	}
	
	/// <summary>
	/// Example: "Spanish" gives "Language/Spanish".
	/// </summary>
	public string LanguageToPath(string language){
		string path = "Language/";
		path += language;
		return path;
	}
}
