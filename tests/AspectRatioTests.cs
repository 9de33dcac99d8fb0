/*
 * Checks that each scene load fits the UI to the screen's shape. At 16:9 the canvas scales by
 * width and width sets height. At 2560x1080 the next loaded scene scales by height, lets height
 * set width and shows its black bars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AspectRatioTests : GameTest
{
    /// <summary>
    /// Restores 1920x1080 so the next test does not start on the ultra-wide screen.
    /// </summary>
    public override void Dispose()
    {
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        base.Dispose();
    }

    [Fact]
    public void EachLoadedSceneIsFittedToTheScreensAspectRatio()
    {
        CrossCuttingScene.Boot();
        Frames(2);
        Assert.Equal(0f, Object.FindObjectOfType<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(AspectRatioFitter.AspectMode.WidthControlsHeight, Object.FindObjectOfType<AspectRatioFitter>().aspectMode);

        // An ultra-wide screen (2560x1080, 2.37:1): the next scene scales by height with black bars.
        Screen.SetResolution(2560, 1080, FullScreenMode.FullScreenWindow);
        // The rebuilt scene hides its first black bar, so the check below shows that the load
        // turned it on.
        SceneManager.BuildScene = name => { StartingScreenScene.BuildCameraAndCanvas().GetComponent<BlackBarHolder>().blackBars[0].SetActive(false); StartingScreenScene.Activate(); };
        SceneManager.LoadScene("CreditsScreen");
        Frames(1);
        Assert.Equal(1f, Object.FindObjectOfType<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(AspectRatioFitter.AspectMode.HeightControlsWidth, Object.FindObjectOfType<AspectRatioFitter>().aspectMode);
        Assert.True(Object.FindObjectOfType<BlackBarHolder>().blackBars[0].activeSelf);
        AssertNoScriptExceptions();
    }
}
