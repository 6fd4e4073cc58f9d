/*
 * Checks the share screen and the reports sent to the log service after a first run through
 * Run.ShowCar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareAndLogTests
{
    [Fact]
    public void ShareHidesTheMenuAndBackButtonsAndCapturesTheScreen()
    {
        Run.ShowCar();
        Run.Do("click " + Ui.Menu + "btnShare", "wait 0.5");
        Assert.True(Run.Shown("MainCanvas/windowShare"));
        // Half a second after the click, the share window is active but its ShareFrame child is
        // not.
        Assert.False(Run.Shown("MainCanvas/windowShare/ShareFrame"));
        Assert.False(Run.Shown("MainCanvas/mainMenu"));
        Assert.False(Run.Shown("MainCanvas/backapp"));
        Assert.False(Run.Shown("Canvas_SDK/ButtonBacktoapp"));
        // The captured shot is expected to cover the full screen, pixel for pixel.
        Texture shot = Run.Find("MainCanvas/windowShare/Shot").GetComponent<RawImage>().texture;
        Assert.Equal(Screen.width, shot.width);
        Assert.Equal(Screen.height, shot.height);
        Assert.True(Ui.Logged("share_open", "1"));
    }

    [Fact]
    public void TheTokenIsFetchedAtStartAndEveryReportReachesTheLogService()
    {
        Run.ShowCar();
        Assert.False(string.IsNullOrEmpty(GlobalControl.token));
        Assert.Equal("106", GlobalControl.factory);
        // Each call below is expected to leave one record whose key and value are asserted
        // afterwards; for example, Agency("1") gives dealer_open=1 and ModifyHub gives wheelhub.
        BackstageInteraction reports = BackstageInteraction.Instance();
        reports.Agency("1");
        reports.BookDrive("1");
        reports.Evaluate("0");
        reports.Price("1");
        reports.Test("wind_tunnel_test", "1");
        reports.Share("share_open", "1");
        reports.ModifyColor("Red");
        reports.ModifyHub("Wheels_1");
        // The pause gives the reports time to reach the server before Logs is read.
        Run.Do("wait 0.5");
        Assert.True(Ui.Logged("dealer_open", "1"));
        Assert.True(Ui.Logged("testdrive_open", "1"));
        Assert.True(Ui.Logged("evaluation", "0"));
        Assert.True(Ui.Logged("price", "1"));
        Assert.True(Ui.Logged("wind_tunnel_test", "1"));
        Assert.True(Ui.Logged("share_open", "1"));
        Assert.True(Ui.Logged("colorid", "Red"));
        Assert.True(Ui.Logged("wheelhub", "Wheels_1"));
        // Every record since launch, startup records included, must carry the fetched token and
        // car 1001.
        Assert.All(Run.Logs(), log => Assert.Equal(GlobalControl.token, log["token"]));
        Assert.All(Run.Logs(), log => Assert.Equal("1001", log["carid"]));
    }
}
