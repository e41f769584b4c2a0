/*
 * Wraps the native Kongregate SDK bindings as a scene singleton. Start keeps the object only when
 * the game's special API is Kongregate, then initializes the SDK; Update pumps the SDK every
 * frame, and OnDestroy shuts it down.
 */
using UnityEngine;
using Kongregate;

public class KongregateAPI : MonoBehaviour
{
	public static KongregateAPI instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (GameControl.control.specialApi != EnumSpecialApi.Kongregate)
		{
			Destroy(gameObject);
			return;
		}

		Debug.Log("Initializing SDK");
		if (KartridgeBindings.KongregateAPI_RestartWithKartridgeIfNeeded(0u))
		{
			Debug.Log("Re-launching via Kartridge");
			Application.Quit();
		}
		if (!KartridgeBindings.KongregateAPI_Initialize(null))
		{
			Debug.Log("Could not initialize API, is Kartridge running?");
		}
	}

	void Update()
	{
		KartridgeBindings.KongregateAPI_Update();
	}

	void OnDestroy()
	{
		KartridgeBindings.KongregateAPI_Shutdown();
	}

	/// <summary>
	/// Passes the named stat straight to the bindings, with no check that initialization succeeded.
	/// </summary>
	public void SubmitStat(string name, int value)
	{
		KartridgeBindings.KongregateStats_Submit(name, value);
	}
}
