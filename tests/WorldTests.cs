/*
 * Checks Game_Scene's world: the camera, sprites and pooled clouds while a run passes x 50, the
 * ambience and its volume, and CloudBank's settings list. Clouds and Furthest gather live objects
 * and their rightmost x. The bank tests edit the shared list held by CloudBank._instance and
 * restore its contents in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The world of Game_Scene: camera, background, clouds and their settings bank, and sound.</summary>
public class WorldTests : GameTest
{
    static List<Cloud> Clouds()
    {
        return new List<Cloud>(Object.FindObjectsOfType<Cloud>());
    }

    /// <summary>
    /// Returns the largest x among the components' positions; an empty array returns
    /// float.MinValue.
    /// </summary>
    static float Furthest<T>(T[] things) where T : Component
    {
        float x = float.MinValue;
        foreach (T t in things)
        {
            x = Mathf.Max(x, t.transform.position.x);
        }
        return x;
    }

    [Fact]
    public void WorldFollowsTheRunAndRecyclesClouds()
    {
        StartStage(false);
        // The ready's world reset keeps the camera in front of the sprites.
        UICamera.Click(Find("Button_Ready"));
        Assert.Equal(-10f, Camera.main.transform.position.z);
        Application.RunFrames(1);
        ObjectPooler pool = Find("Pool_Clouds").GetComponent<ObjectPooler>();
        // These readings come from before the run and are compared with the ones after it.
        float cloudsAhead = Furthest(Clouds().ToArray());
        float viewRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x;
        Assert.Equal(2, Object.FindObjectsOfType<Epic_Sprite>().Length);
        Assert.Contains(Object.FindObjectsOfType<Epic_Sprite>(), e => e.canFly && e.GetComponent<TweenPosition>() != null);
        BackgroundSprite[] background = Object.FindObjectsOfType<BackgroundSprite>();
        Assert.NotEmpty(background);
        Assert.All(background, b => Assert.StartsWith("city_", b.GetComponent<SpriteRenderer>().sprite.name));
        FacePool faces = Find("FaceBank").GetComponent<FaceBank>().facePool;
        foreach (Cloud cloud in Clouds())
        {
            if (cloud.isMainPath)
            {
                Assert.Contains(cloud._artwork.sprite.name, new[] { "cloud_large", "cloud_long" });
                Assert.Contains(cloud._faceArtwork.sprite, faces.faceSprites.eyes);
                Assert.Contains(cloud._mouthArtwork.sprite, faces.faceSprites.mouths);
            }
        }

        // Play stops either past x 50 or when its limit runs out, and the assert tells the two
        // apart.
        Play(() => Character._transform.position.x > 50f, 1000);
        float x = Character._transform.position.x;
        Assert.True(x > 50f, "the run ended at " + x);
        // The camera sits at most 8 units ahead of the character.
        Assert.InRange(Camera.main.transform.position.x, x, x + 8f);
        Assert.True(Furthest(Clouds().ToArray()) > cloudsAhead, "no cloud was made ahead");
        // Reaching x 50 with fewer than 25 clouds alive or pooled shows that clouds are reused.
        Assert.True(Clouds().Count < 25, "pooled clouds are not reused");
        Assert.True(pool.objectPool.Count < 25);
        Assert.True(Furthest(Object.FindObjectsOfType<BackgroundSprite>()) > viewRight + 20f, "no background made ahead");
    }

    [Fact]
    public void StageSoundscapePlaysWithOneJukebox()
    {
        // The ambience volume must equal this SFX setting, 0.25.
        PlayerPrefs.SetFloat("PREF_SFXVOLUME", 0.25f);
        Load("Main_Menu");
        StartStage();
        Assert.Single(Object.FindObjectsOfType<Jukebox>());
        AudioSource ambience = Find("SoundscapeManager").GetComponent<AudioSource>();
        Assert.True(ambience.isPlaying && ambience.loop);
        Assert.Equal("city_ambience", ambience.clip.name);
        Assert.Equal(0.25f, ambience.volume);
        FallOff();
        Assert.True(GameController.endData.cloudsBounced > 0);
    }

    [Fact]
    public void CloudBankFindsAddsAndOverwritesSettings()
    {
        Load("Game_Scene");
        List<CloudInstances> bank = CloudBank._instance.cloudsSetup.clouds;
        // bank is the live list, so edits would carry into later tests; finally restores its
        // contents while keeping the same list object.
        List<CloudInstances> saved = new List<CloudInstances>(bank);
        try
        {
            CloudInstances medium = bank[1];
            Assert.Same(medium, CloudBank.GetInstanceFromSprite(medium.cloudSprite));
            Assert.Equal(saved.Count, bank.Count);

            Sprite drawn = FaceBank._instance.facePool.faceSprites.eyes[0];
            // A sprite absent from the bank, here an eye sprite, is appended as a new entry with
            // unit size and face scale.
            CloudInstances added = CloudBank.GetInstanceFromSprite(drawn);
            Assert.Same(added, bank[bank.Count - 1]);
            Assert.Equal(Vector2.one, added.size);
            Assert.Equal(Vector2.one, added.faceScale);

            CloudInstances edited = new CloudInstances { cloudSprite = medium.cloudSprite, size = Vector2.one, colliderSizeX = 9f,
                facePos = new Vector2(0.5f, 0.2f), faceScale = Vector2.one, faceFacingLeft = true };
            // UpdateBank replaces the entry with the same sprite at that entry's index, here 1.
            CloudBank.UpdateBank(edited);
            Assert.Same(edited, bank[1]);

            Cloud cloud = Clouds()[0];
            // colliderSizeX 9 becomes the collider's x scale, facePos becomes the face's local
            // position with z 0, and faceFacingLeft flips the face's x scale to -1.
            cloud.UpdateCloudSettings(edited);
            Assert.Same(medium.cloudSprite, cloud._artwork.sprite);
            Assert.Equal(9f, cloud.GetComponentInChildren<Collider2D>().transform.localScale.x);
            Assert.Equal(new Vector3(0.5f, 0.2f, 0f), cloud._faceArtwork.transform.localPosition);
            Assert.Equal(-1f, cloud._faceArtwork.transform.localScale.x);
        }
        finally
        {
            bank.Clear();
            bank.AddRange(saved);
        }
    }

    [Fact]
    public void CloudBankEdgesUnknownSpriteEmptyBankAndPreview()
    {
        Load("Game_Scene");
        List<CloudInstances> bank = CloudBank._instance.cloudsSetup.clouds;
        List<CloudInstances> saved = new List<CloudInstances>(bank);
        try
        {
            // Unlike GetInstanceFromSprite, UpdateBank adds nothing for an unknown sprite.
            CloudBank.UpdateBank(new CloudInstances { cloudSprite = FaceBank._instance.facePool.faceSprites.mouths[0] });
            Assert.Equal(saved, bank);

            Cloud cloud = Clouds()[0];
            Sprite eyes = cloud._faceArtwork.sprite;
            Sprite mouth = cloud._mouthArtwork.sprite;
            // With true, only the cloud artwork changes and the eyes and mouth keep their sprites;
            // saved[3] needs at least four entries.
            cloud.UpdateCloudSettings(saved[3], true);
            Assert.Same(saved[3].cloudSprite, cloud._artwork.sprite);
            Assert.Same(eyes, cloud._faceArtwork.sprite);
            Assert.Same(mouth, cloud._mouthArtwork.sprite);

            // On an empty bank, UpdateBank appends the entry.
            bank.Clear();
            CloudBank.UpdateBank(saved[2]);
            Assert.Equal(new[] { saved[2] }, bank);
        }
        finally
        {
            bank.Clear();
            bank.AddRange(saved);
        }
    }
}
