/*
 * Shows this button only when canReset is set, then consumes that flag.
 */
using UnityEngine;

public class ResetButtonSkills : MonoBehaviour
{
    void Start()
    {
        if (!SkillTreeManager.Instance.canReset) gameObject.SetActive(false);
        SkillTreeManager.Instance.canReset = false;
    }

    void Update()
    {
        
    }
}
