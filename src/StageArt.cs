/*
 * Defines one stage's art as a ScriptableObject: a backdrop sprite, particle setup, soundscape, a
 * list of "epic" objects, and five StageLayer entries. Each StageLayer lists sprites and offsets,
 * a parallax speed, x offset, a dark-to-bright colour pair and a minimum and maximum scale.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable] public class StageLayer
{
    public List<Sprite> layerSprites;
    public List<Vector2> angleOffsets;
    public float parallaxSpeed;
    public float xOffset;
    public Color darkColor;
    public Color brightColor;
    public float scaleMin;
    public float scaleMax;
}


public class StageArt : ScriptableObject {

    public Sprite backgroundSprite;
    public GameObject particleObject;
    public ParticlePosition particleAnchor;
    public Soundscape soundscape;
    public StageLayer backgroundClouds;
    public StageLayer background;
    public List<GameObject> epic;
    public StageLayer hills;
    public StageLayer foreground;
    public StageLayer foreground_top;

}
