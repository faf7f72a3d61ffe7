/*
 * The constructor saves a music volume of 0.3 and opens a training stage from the menu, and each
 * test checks sound or scenery inside it. The tests cover the slide loop, crowd cheers and jump
 * sound, the music volume fallback, the parallax layers and shadow, the FallCount parameter and
 * the pause-menu outlines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundAndSceneryTests : GameTest
{
    public SoundAndSceneryTests()
    {
        SaveManager.Set("Music", 0.3f);
        Run("click TrainingButton", "click HillButton#1", "click StagePanel/PlayButton");
    }

    [Fact]
    public void TheSlideLoopPlaysOncePerSlideAndTheCrowdCheersOnSomeLandings()
    {
        var player = PlayerController.Instance;
        var source = player.GetComponent<AudioSource>();
        player.isSliding = true;
        Run("wait 0.1");
        var clip = source.clip;
        Assert.True(source.isPlaying && source.loop);
        Assert.Contains(clip.name, new[] { "slide 1", "slide 2" });
        // The clip is cleared while sliding goes on, and it must not come back, so the loop starts
        // only once per slide.
        source.clip = null;
        Run("wait 0.3");
        Assert.Null(source.clip);
        player.isSliding = false;
        Run("wait 0.1");
        Assert.False(source.isPlaying);

        var crowd = Get<AudioSource>("Crowd");
        // With _landState at its starting value, thirty crowd touches give no cheer. With
        // _landState 1 only some of them cheer, so the count is checked as the range 10 to 29.
        for (int i = 0; i < 30; i++)
            Run("touch Crowd Player");
        Assert.Empty(crowd.PlayedOneShots);
        player._landState = 1;
        for (int i = 0; i < 30; i++)
            Run("touch Crowd Player");
        Assert.InRange(crowd.PlayedOneShots.Count, 10, 29);

        // The jump sound plays at a point with the player source's current volume, here 0.7.
        source.volume = 0.7f;
        Run("call Player PlayerSounds.PlayJumpSound");
        Assert.Equal(("jump", 0.7f), (AudioSource.PlayedAtPoint.Last().clip.name.Substring(0, 4), AudioSource.PlayedAtPoint.Last().volume));
    }

    [Fact]
    public void MusicTakesTheSavedVolumeOrAHalf()
    {
        Assert.Equal(0.3f, Get<AudioSource>("Music").volume);
        Program.Start();
        Assert.Equal(0.3f, Get<AudioSource>("Music").volume);
        // A data path with no save file makes the music fall back to 0.5.
        Application.persistentDataPath += "-none";
        Run("load MainMenu");
        Assert.Equal(0.5f, Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void LayersFollowTheCameraAndTheShadowFallsOnTheGround()
    {
        // With the camera at 10,4,0, Mountains moves to x 7, 0.7 of the camera's x. Clouds land at
        // 2,0.4,0, that is 0.2 of its x and 0.1 of its y.
        Run("set \"Main Camera\" Transform.localPosition 10,4,0", "set Mountains Transform.localPosition 0,3,0", "wait 0.1");
        Assert.Equal(new Vector3(7f, 3f, 0f), Find("Mountains").transform.localPosition);
        Assert.Equal(new Vector3(2f, 0.4f, 0f), Find("Clouds").transform.localPosition);

        // The shadow keeps the player's x but sits at y 1 on the ground below.
        Run("set Player Transform.position 30,25,0", "wait 0.1");
        Assert.Equal(new Vector3(30f, 1f, 0f), Find("Shadow").transform.position);
    }

    [Fact]
    public void FallCountDropsOnEachStateExitAndOutlinesFollowSelection()
    {
        var model = Get<Animator>("JumperModel");
        // Each state exit lowers FallCount, so after these three plays it reads 2.
        model.Play("Fall");
        model.Play("Idle");
        model.Play("Idle");
        Assert.Equal(2, model.GetInteger("FallCount"));

        // The selected Resume button gets a red outline. Moving the selection to Restart turns
        // Resume black and Restart red.
        Run("click PauseButton", "wait 0.1");
        Assert.Equal(Color.red, Get<Outline>("ResumeButton").effectColor);
        Run("call EventSystem EventSystem.SetSelectedGameObject RestartButton");
        Assert.Equal((Color.black, Color.red), (Get<Outline>("ResumeButton").effectColor, Get<Outline>("RestartButton").effectColor));
    }
}
