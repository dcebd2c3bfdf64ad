/*
 * Loads the translation table from Translations.txt beside the program during Awake and hands it
 * out. Translation lookups therefore need this behaviour to be awake.
 */
using System;
using System.IO;
using I2.Loc;
using UnityEngine;

public class Missions : MonoBehaviour
{
	public static Missions instance;

	private LanguageSource languageSource;

	void Awake()
	{
		instance = this;
		languageSource = new LanguageSource(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Translations.txt")));
	}

	public LanguageSource GetLanguageSource()
	{
		return languageSource;
	}
}
