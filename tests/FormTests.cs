/*
 * Drives the booking, enquiry and dealer forms from the main menu with a set location. Each
 * missing field must yield its hint text from GlobalControl.DocumentDic. A valid form must reach
 * Run.Server's lists and close, and the location must preselect province and city. Permission
 * flags set to "0" keep the forms shut behind the Coming hint. A disabled, failed or slow location
 * service shows its own hint and leaves the province unpicked.
 */
using UnityEngine;
using Xunit;

public class FormTests
{
    const string Book = "MainCanvas/windowBookDrive/";
    const string Enquiry = "MainCanvas/windowEnquiry/";
    const string Dealer = "MainCanvas/windowAgency/";
    const string Hint = "Canvas_SDK/Hint/Panel/Text";

    /// <summary>
    /// Sets the location before the click so the form's lookup sees it; the default coordinates are
    /// those that preselect 上海 in the first test.
    /// </summary>
    static void Open(string button, float lng = 121.47f, float lat = 31.23f)
    {
        Run.ShowCar();
        Input.location.Longitude = lng;
        Input.location.Latitude = lat;
        Run.Do("click " + Ui.Menu + button, "wait 2");
    }

    /// <summary>
    /// Gives empty when the hint panel is hidden, so old text on a hidden panel is not taken for a
    /// new hint.
    /// </summary>
    static string HintText()
    {
        return Run.Shown(Hint) ? Run.Text(Hint) : string.Empty;
    }

    /// <summary>
    /// Picks dealer 1, waits, then picks car type 1 and types name and phone; the phone is passed
    /// in so tests can send invalid numbers.
    /// </summary>
    static void Fill(string form, string name, string phone)
    {
        Run.Do("pick " + form + "Dealer 1", "wait 1", "pick " + form + "CarType 1", "type " + form + "Name " + name, "type " + form + "Phone " + phone);
    }

    [Fact]
    public void ABookingIsCheckedSentKeptAndClosesThePage()
    {
        Open("btnBookDrive");
        Assert.True(Run.Shown(Book));
        Assert.False(CarTrans.canControlCar);
        Assert.True(Ui.Logged("testdrive_open", "1"));
        // The location preselected 上海; its dealer and car types came from the dealer service.
        Assert.Equal("上海", Run.Text(Book + "Province/Label"));
        Assert.Equal("上海浦江汽车销售有限公司", Run.Find(Book + "Dealer").GetComponent<UnityEngine.UI.Dropdown>().options[1].text);

        // Confirm with nothing filled stops at the first check, the name.
        Run.Do("click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputName"].Content, HintText());
        // A ten-digit phone is refused locally with the InputTele hint, before anything is sent.
        Fill(Book, "张三", "1380013800");
        Run.Do("click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputTele"].Content, HintText());
        // Counting before sending lets the new booking be found at index before, whatever earlier
        // runs left in the list.
        int before = Run.Server.Bookings.Count;
        Run.Do("type " + Book + "Phone 13800138000", "click " + Book + "Confirm", "wait 0.5");
        Assert.Equal(GlobalControl.DocumentDic["BookSuccess"].Content, HintText());
        Assert.Equal(before + 1, Run.Server.Bookings.Count);
        Assert.Equal("张三", Run.Server.Bookings[before]["username"]);
        // The dealer is sent as its id 2003, not as its shown name.
        Assert.Equal("2003", Run.Server.Bookings[before]["dealer"]);
        Assert.False(Run.Shown(Book));
        Assert.True(CarTrans.canControlCar);
        Assert.True(Run.Shown("MainCanvas/backapp"));
    }

    [Fact]
    public void ARefusedBookingShowsTheFailureHintAndKeepsThePage()
    {
        Open("btnBookDrive");
        // Eleven characters with a letter get past the local phone check, since the hint is
        // BookFailure rather than InputTele; the page stays open.
        Fill(Book, "张三", "1380013800x");
        Run.Do("click " + Book + "Confirm", "wait 0.5");
        Assert.Equal(GlobalControl.DocumentDic["BookFailure"].Content, HintText());
        Assert.True(Run.Shown(Book));
    }

    [Fact]
    public void EachMissingSelectionShowsItsHint()
    {
        // At 0,0 nothing is preselected, so each selection is made by hand and the hints come in
        // order: province, city, dealer, car type.
        Open("btnBookDrive", 0, 0);
        Run.Do("wait 1", "type " + Book + "Name 李四", "type " + Book + "Phone 13900139000");
        // Index 0 counts as no province chosen.
        Run.Do("pick " + Book + "Province 0", "click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputProvince"].Content, HintText());
        Run.Do("pick " + Book + "Province 1", "click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputCity"].Content, HintText());
        Run.Do("pick " + Book + "City 1", "wait 1", "click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputAgency"].Content, HintText());
        Run.Do("pick " + Book + "Dealer 1", "wait 1", "click " + Book + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputCarType"].Content, HintText());
    }

    [Fact]
    public void AnEnquiryIsSentAsAnEnquiry()
    {
        Open("btnEnquiry");
        Assert.True(Run.Shown(Enquiry));
        Fill(Enquiry, "王五", "13700137000");
        int before = Run.Server.Enquiries.Count;
        Run.Do("click " + Enquiry + "Confirm", "wait 0.5");
        Assert.Equal(GlobalControl.DocumentDic["EnquirySucess"].Content, HintText());
        Assert.Equal(before + 1, Run.Server.Enquiries.Count);
        Assert.Equal("13700137000", Run.Server.Enquiries[before]["phone"]);
        Assert.False(Run.Shown(Enquiry));
    }

    [Fact]
    public void CallingADealerNeedsOneAndDialsItsNumber()
    {
        Open("btnAgency");
        Assert.True(Run.Shown(Dealer));
        Assert.True(Ui.Logged("dealer_open", "1"));
        Run.Do("click " + Dealer + "Confirm");
        Assert.Equal(GlobalControl.DocumentDic["InputAgency"].Content, HintText());

        // Picking a dealer and confirming registers one call on Run.Server and shows the Prompt.
        // Its Call button then opens the dealer's tel URL and closes the page.
        int before = Run.Server.Calls.Count;
        Run.Do("pick " + Dealer + "Dealer 1", "click " + Dealer + "Confirm", "wait 0.5");
        Assert.True(Run.Shown(Dealer + "Prompt"));
        Assert.Equal(before + 1, Run.Server.Calls.Count);
        Run.Do("click " + Dealer + "Prompt/Call");
        Assert.Contains("OpenURL: tel://021-58550303", Run.Output);
        Assert.False(Run.Shown(Dealer));
    }

    [Fact]
    public void WithoutPermissionTheFormsShowComingAndStayClosed()
    {
        Run.ShowCar();
        // The permissions are set after the car shows, so they hold for the clicks that follow.
        GlobalControl.permission.testDrive = "0";
        GlobalControl.permission.agency = "0";
        Run.Do("click " + Ui.Menu + "btnBookDrive");
        Assert.Equal(GlobalControl.DocumentDic["Coming"].Content, HintText());
        Assert.False(Run.Shown(Book));
        // btnAgency is clicked after the first hint's wait, and after another wait it must not
        // stay selected.
        Run.Do("wait 3", "click " + Ui.Menu + "btnAgency");
        Assert.False(Run.Shown(Dealer));
        Run.Do("wait 3");
        Assert.False(Ui.Selected(Ui.Menu + "btnAgency"));
    }

    [Fact]
    public void LocationPreselectsProvinceAndCity()
    {
        Open("btnBookDrive", 114.06f, 22.54f);
        Assert.Equal("广东", Run.Text(Book + "Province/Label"));
        Assert.Equal("深圳", Run.Text(Book + "City/Label"));
        // The preselected city's id is kept in GlobalControl.city_id.
        Assert.Equal("440300", GlobalControl.city_id);
    }

    [Theory]
    [InlineData(false, LocationServiceStatus.Running, "请打开GPS")]
    [InlineData(true, LocationServiceStatus.Failed, "定位失败")]
    [InlineData(true, LocationServiceStatus.Initializing, "定位超时")]
    public void LocationOffFailedOrTimedOutShowsItsHint(bool enabled, LocationServiceStatus status, string hint)
    {
        Run.ShowCar();
        Input.location.isEnabledByUser = enabled;
        Input.location.StatusAfterStart = status;
        Run.Do("click " + Ui.Menu + "btnBookDrive");
        // Polls up to twelve one-second waits, since each status produces its hint at a different
        // time.
        for (int i = 0; i < 12 && HintText() != hint; i++)
        {
            Run.Do("wait 1");
        }
        Assert.Equal(hint, HintText());
        Assert.Equal("请选择省份", Run.Text(Book + "Province/Label"));
    }
}
