/// <summary>
/// A lazily created access point that looks up a term in the language source Missions loads, so
/// Missions must have run Awake first.
/// </summary>
public class TranslationsManager
{
	private static TranslationsManager instance;

	public static TranslationsManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new TranslationsManager();
			}
			return instance;
		}
	}

	public string GetTranslationWithFullId(string id)
	{
		return Missions.instance.GetLanguageSource().GetTermTranslation(id);
	}
}
