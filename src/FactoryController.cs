using UnityEngine;

public class FactoryController : MonoBehaviour
{
    public static FactoryController instance;
    public SkillFactory skillFactory = new SkillFactory();

    void Awake()
    {
        instance = this;
    }
}

[System.Serializable]
public class SkillFactory
{
    // A copy of PrefabManager's skill prefab of that index, at the point's position and rotation.
    public GameObject SpawnEnemy(int index, Transform pos)
    {
        return Object.Instantiate(PrefabManager.instance.listSkill[index], pos.position, pos.rotation);
    }
}
