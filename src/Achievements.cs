/*
 * Asset holding the achievement entries that AchievementController searches by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : ScriptableObject
{
    public List<AchievementIdentifier> achievements;

}
