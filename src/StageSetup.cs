/*
 * Asset listing all stages, creatable from the editor's Create menu.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName ="Create StageSetup")]
public class StageSetup : ScriptableObject {
	public List<Stages> stages;
}
