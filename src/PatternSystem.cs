/*
 * Reports loading as complete once Start has run; until then GetLoadingComplete returns false.
 */
using UnityEngine;

public class PatternSystem : MonoBehaviour
{
	public static PatternSystem instance;

	private bool loadingComplete;

	public static PatternSystem Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		loadingComplete = true;
	}

	public bool GetLoadingComplete()
	{
		return loadingComplete;
	}
}
