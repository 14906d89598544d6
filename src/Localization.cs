/*
 * Keeps one shared XML dictionary, loaded from a text resource, and a separately set language
 * name.
 */
using System.Xml;
using UnityEngine;

public static class Localization {

	static readonly XmlDocument dictionary = new XmlDocument();
	static string language;

	// Loads the XML text resource at path.
	public static void setDictionary (string path) {
		// Each call replaces the whole previous dictionary; a missing or non-text resource makes
		// the cast null and throws.
		dictionary.LoadXml((Resources.Load(path) as TextAsset).text);
	}

	public static void setLanguage (string name) {
		language = name;
	}
}
