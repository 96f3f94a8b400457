/*
 * Checks the story text, lights, titles, scene switching and music in a built level as frames run.
 * Zones are trigger colliders placed where the man stands, so entering or leaving one starts a
 * fade. Scene tests hook SceneManager.sceneLoaded to build each loaded level, or to add a
 * duplicate instance, then check the build index or which instance survives. MusicManager.instance
 * and AlwaysPlayBgm.instance are static, so a duplicate added after a load is expected to be
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Level;

public class StorySoundAndSceneTests : SceneTest
{
    /// <summary>
    /// Found by path each time, so the lookup works in whatever scene is currently loaded.
    /// </summary>
    static Text Story => Find<Text>("Canvas/Story");
    static AudioSource Music => Find<AudioSource>("music");

    [Fact]
    public void CheckPointFadesTheStoryAndLightInAndOutAndStartsItsTrack()
    {
        Build();
        GameObject checkPoint = Zone("check", 0, 0.5f);
        checkPoint.AddComponent<CheckPoint>();
        // The light is a child of the check point, and it fades along with the story text.
        SpriteRenderer light = Obj("light", 0, 1, "Default", 0, 0, checkPoint.transform).AddComponent<SpriteRenderer>();
        light.color = Color.clear;
        Run(21);
        // Both fade in by 0.01 per frame: 21 frames give 0.21. The check point also starts Music0
        // at volume 0.15.
        Assert.Equal(0.21f, Story.color.a, 3);
        Assert.Equal(0.21f, light.color.a, 3);
        Assert.Equal("Music0", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Equal(0.15f, Music.volume);
        GameObject.Find("man").transform.position = new Vector3(5, 0.3f, 0);
        Run(11);
        // After the man leaves, 11 frames fade them back down by the same step, from 0.21 to 0.1.
        Assert.Equal(0.1f, Story.color.a, 3);
        Assert.Equal(0.1f, light.color.a, 3);
    }

    [Fact]
    public void ShowStoryFadesTheTextToBlackOnEntryAndToClearOnExit()
    {
        Build();
        Zone("story zone", 0, 0.5f).AddComponent<ShowStory>();
        Run(50);
        // The text goes halfway toward black by frame 50, is fully black by frame 101, and turns
        // clear 101 frames after the man leaves.
        Assert.Equal(0.5f, Story.color.r, 2);
        Run(51);
        Assert.Equal(Color.black, Story.color);
        GameObject.Find("man").transform.position = new Vector3(5, 0.3f, 0);
        Run(101);
        Assert.Equal(Color.clear, Story.color);
    }

    [Fact]
    public void ShowTitleWaitsFadesInHoldsAndFadesOut()
    {
        GameObject title = Zone("title", 0, 0);
        Text text = title.AddComponent<Text>();
        title.AddComponent<ShowTitle>();
        Actor("man", 0, 0, "Man");
        Run(50);
        Assert.Equal(0, text.color.a);
        Run(60);
        // Nothing shows for the first 50 frames. After that the alpha rises by 0.01 per frame,
        // reaching 0.6 after 60 more.
        Assert.Equal(0.6f, text.color.a, 2);
        Run(100);
        Assert.True(text.color.a >= 0.99f);
        // Once full, the title holds and then fades out within the next 150 frames.
        Run(150);
        Assert.True(text.color.a < 0.01f);
    }

    [Fact]
    public void SwitchScenceFadesInThenUseBesideItLoadsTheNextScene()
    {
        Build();
        Run(40);
        // The fade-in covers the first 40 frames, after which the RawImage overlay is turned off.
        Assert.False(Find<RawImage>("Canvas/RawImage").enabled);
        // x 10.2 is beside the scene switch, where pressing Use starts the next load.
        GameObject.Find("man").transform.position = new Vector3(10.2f, 0.3f, 0);
        Press("Use");
        Run(30);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run(10);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SwitchScenceAskedDuringTheFadeInWaitsForItThenLoads()
    {
        Build();
        Run(9);
        Press("SwitchScence");
        // A request made at frame 9, during the fade-in, is held until the fade ends, so the load
        // comes 65 to 75 frames later.
        Run(55);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run(10);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SwitchScenceWrapsFromTheLastSceneAndReloadsOnRebirth()
    {
        // Builds each loaded scene, so the loaded level has a man, and the wrap from scene 20 can
        // be seen.
        SceneManager.sceneLoaded += scene => Build();
        SceneManager.LoadScene(20);
        Run(40);
        Press("SwitchScence");
        Run(40);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run(40);
        GameObject man = GameObject.Find("man");
        // Setting IsReborn reloads the current scene, which destroys the old man.
        man.GetComponent<ManHealth>().IsReborn = true;
        Run(40);
        Assert.True(man == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MusicManagerKeepsOneInstanceAndPlaysTracksAndIdeas()
    {
        Build();
        MusicManager copy = null;
        // A second MusicManager added after each load should be destroyed, leaving the first
        // instance's AudioSource as the music.
        SceneManager.sceneLoaded += scene => copy = Obj("copy", 0, 0).AddComponent<MusicManager>();
        Run(1);
        MusicManager.instance.PlayIdeaMusic(new AudioClip());
        Run(45);
        // An idea clip silences the music for about 45 to 55 frames, after which the music plays
        // again.
        Assert.False(Music.isPlaying);
        Run(10);
        Assert.True(Music.isPlaying);
        MusicManager.instance.PlayMusic(0);
        Assert.Equal("Music0", Music.clip.name);
        Assert.Equal(0.15f, Music.volume);
        // PlayMusic(0) plays Music0 once at volume 0.15 without looping.
        Assert.False(Music.loop);
        SceneManager.LoadScene(1);
        Run(2);
        Assert.True(copy == null);
        Assert.Same(Music, MusicManager.instance.GetComponent<AudioSource>());
    }

    [Fact]
    public void GetIdeaPlaysItsClipThroughTheMusicAndGoes()
    {
        Build();
        GameObject idea = Zone("idea", 0, 0.5f);
        idea.AddComponent<GetIdea>().Idea = new AudioClip();
        Run(2);
        // Touching the idea zone destroys it and hands its clip to the music, which pauses as in
        // the MusicManager test.
        Assert.True(idea == null);
        Assert.False(Music.isPlaying);
        Run(50);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void AlwaysPlayBgmKeepsTheFirstInstanceAcrossLoads()
    {
        AlwaysPlayBgm first = Obj("bgm", 0, 0).AddComponent<AlwaysPlayBgm>();
        AlwaysPlayBgm copy = null;
        SceneManager.sceneLoaded += scene => copy = Obj("bgm", 0, 0).AddComponent<AlwaysPlayBgm>();
        Run(1);
        SceneManager.LoadScene(1);
        Run(2);
        Assert.True(first != null);
        Assert.True(copy == null);
        // Only the first bgm object lasts across the load, and it stays the static instance.
        Assert.Same(first, AlwaysPlayBgm.instance);
    }
}
