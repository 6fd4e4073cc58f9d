/*
 * Checks parts around the car view. The main canvas stays hidden until the car stands at the
 * camera's CamFront point. The phone camera backdrop scales to the screen and turns with the
 * orientation, and the loading circle fades in while its spinner changes sprite. The About page
 * opens a link when shown and when clicked, and the share canvas takes the screen size.
 * SoundManager and AudioManager play, swap and stop clips.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PiecesTests
{
    [Fact]
    public void TheCarComesBeforeTheCameraAndShowsTheCanvasAndTheBackButton()
    {
        Run.Launch(Run.Car1);
        // Half a second after the retry the canvas is still disabled; three more seconds bring the
        // car and enable it.
        Run.Do("wait 1", "click Canvas_SDK/WindowAlert/BtnRetry", "wait 0.5");
        Assert.False(Run.Find("MainCanvas").GetComponent<Canvas>().enabled);
        Run.Do("wait 3");
        Assert.True(Run.Find("MainCanvas").GetComponent<Canvas>().enabled);
        Vector3 front = Camera.main.transform.Find("CamFront").position;
        Assert.True(Vector3.Distance(front, Run.Find("1001Prefab").transform.position) < 0.01f);
        Assert.Equal(Vector3.zero, Run.Find("Canvas_SDK/ButtonBacktoapp").transform.localEulerAngles);
    }

    [Fact]
    public void TheCameraBackdropFillsTheScreenAndFollowsTheOrientation()
    {
        Run.Launch(Run.Car1);
        Run.Do("wait 0.2");
        Transform backdrop = Run.Find("PhoneCamera/Backdrop").transform;
        // The backdrop is scaled in screen pixels and the orthographic size is half the screen
        // height. For a 1920-high screen the size is 960, so the view spans 1920 units and the
        // backdrop fills it exactly.
        Assert.Equal(new Vector3(Screen.width, Screen.height, 1), backdrop.localScale);
        Assert.Equal(Screen.height / 2f, Run.Find("PhoneCamera/Camera").GetComponent<Camera>().orthographicSize);
        Screen.orientation = ScreenOrientation.PortraitUpsideDown;
        Run.Do("wait 0.1");
        // Upside-down portrait turns the backdrop 180 degrees about z.
        Assert.Equal(180f, backdrop.localEulerAngles.z, 3);
    }

    [Fact]
    public void TheLoadingCircleFadesInAndItsSpinnerTurns()
    {
        Run.Launch(Run.Car1);
        Image circle = Run.Find("Canvas_SDK/LoadingCircle").GetComponent<Image>();
        Image spinner = Run.Find("Canvas_SDK/LoadingCircle/Spinner").GetComponent<Image>();
        Run.Do("wait 0.3");
        // At 0.3 s the circle is partly faded in; 0.4 s later its alpha must be higher and the
        // spinner's sprite different.
        float early = circle.color.a;
        Sprite first = spinner.sprite;
        Run.Do("wait 0.4");
        Assert.InRange(early, 0.01f, 0.99f);
        Assert.True(circle.color.a > early);
        Assert.NotSame(first, spinner.sprite);
    }

    [Fact]
    public void TheAboutPageOpensTheSiteAndQuitEndsTheApp()
    {
        Run.ShowCar();
        // Activating About opens one http URL by itself; clicking Link adds a second.
        Run.Node("Canvas_SDK/About").gameObject.SetActive(true);
        Run.Do("wait 0.1");
        Assert.Single(Run.Output.FindAll(line => line.StartsWith("OpenURL: http")));
        Run.Do("click Canvas_SDK/About/Link");
        Assert.Equal(2, Run.Output.FindAll(line => line.StartsWith("OpenURL: http")).Count);
        Run.Do("click Canvas_SDK/About/Quit");
        Assert.Contains("Quit", Run.Output);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheShareCanvasTakesTheScreenResolution()
    {
        Run.ShowCar();
        // The screen size is set before the share window opens, so its CanvasScaler takes 1280 by
        // 720.
        Screen.width = 1280;
        Screen.height = 720;
        Run.Do("click " + Ui.Menu + "btnShare", "wait 0.2");
        Assert.Equal(new Vector2(1280, 720), Run.Find("MainCanvas/windowShare").GetComponent<CanvasScaler>().referenceResolution);
    }

    [Fact]
    public void SoundManagerAndAudioManagerPlayTheirClips()
    {
        Run.ShowCar();
        SoundManager.instance.PlayShowUI();
        Assert.Equal("popupUI", SoundManager.instance.audioSource.clip.name);
        Assert.True(SoundManager.instance.audioSource.isPlaying);
        // After invokeTime, popupUI still plays at one second and closedoor has replaced it by
        // two.
        SoundManager.instance.invokeTime();
        Run.Do("wait 1");
        Assert.Equal("popupUI", SoundManager.instance.audioSource.clip.name);
        Run.Do("wait 1");
        Assert.Equal("closedoor", SoundManager.instance.audioSource.clip.name);

        AudioManager audio = AudioManager.Instance();
        // An unknown clip name leaves nothing playing; StopSingleAudio also clears the clip from
        // the source.
        audio.PlaySingleAudio("NoSuchClip", true);
        Assert.False(audio.CurrentClipIsPlaying());
        audio.PlaySingleAudio(AudioName.CarEngine, false);
        Assert.True(audio.CurrentClipIsPlaying());
        Assert.Equal(AudioName.CarEngine, Run.Find("AudioSourceSingle").GetComponent<AudioSource>().clip.name);
        audio.StopSingleAudio();
        Assert.Null(Run.Find("AudioSourceSingle").GetComponent<AudioSource>().clip);
    }
}
