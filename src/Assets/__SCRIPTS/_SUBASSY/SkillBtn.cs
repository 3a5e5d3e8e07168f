/*
 * Stores which skill type a skill button represents, assigned in the inspector.
 */
using UnityEngine;

public class SkillBtn : MonoBehaviour
{
    public SKILLTYPE _type;
}
