/*
 * A ScriptableObject asset that holds a list of cloud setting entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudAsset : ScriptableObject
{
    public List<CloudInstances> clouds;
}
