using System.Collections.Generic;
using UnityEngine;

public class BossPanel : MonoBehaviour
{
    public List<GameObject> bosses;

    /// <summary>
    /// Shows only the boss card whose raid ID matches the currently available raid. Each entry
    /// needs a BossInfo in its children, active or not.
    /// </summary>
    private void Awake()
    {
        foreach (GameObject boss in bosses)
        {
            if (boss.GetComponentInChildren<BossInfo>(true).bossRaidID == MainManager.Instance.GetAvailableRaid())
            {
                boss.SetActive(true);
            } else
            {
                boss.SetActive(false);
            }
        }
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
