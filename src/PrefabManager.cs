/*
 * Scene-persistent singleton holding lists of effect and skill game objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
	public static PrefabManager instance;
	public List<GameObject> listEff;
	public List<GameObject> listSkill;
	void Awake()
	{
		// A later copy destroys its own game object, so the first instance stays.
		if (instance)
			Destroy(gameObject);
		else
			instance = this;
		DontDestroyOnLoad(this);
	}
}
