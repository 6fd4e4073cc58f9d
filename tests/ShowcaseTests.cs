/*
 * Checks the price window, the reviews, the hotspots and the doors of car 1001 after Run.ShowCar.
 * The expected texts and numbers are those the server returns for that car. Objects on the car are
 * reached through the Car path prefix and the menu through Ui.Menu.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowcaseTests
{
    const string Menu = Ui.Menu;
    const string Car = "1001Prefab/base/CarModel/";

    [Fact]
    public void PriceWindowListsTheMediasPrices()
    {
        Run.ShowCar();
        Run.Do("click " + Menu + "btnPrice", "wait 2");
        Transform grid = Run.Find("MainCanvas/windowPrice/Mask/Grid").transform;
        // One grid row per price entry; Price and Detail are child texts of each row.
        Assert.Equal(5, grid.childCount);
        Assert.Equal("¥ 11.98万", grid.GetChild(0).Find("Price").GetComponent<Text>().text);
        Assert.Equal("1.5T 自动 旗舰型", grid.GetChild(4).Find("Detail").GetComponent<Text>().text);
        // The mask must already be at full scale two seconds after the click.
        Assert.True(Ui.Open("MainCanvas/windowPrice/Mask"));
        Assert.True(Ui.Logged("price", "1"));
    }

    [Fact]
    public void ReviewsShowScoreAndLabelsThatFollowTheirTargets()
    {
        Run.ShowCar();
        Run.Do("click " + Menu + "btnEvaluate", "wait 1");
        Assert.Equal("4.5", Run.Text("MainCanvas/BillUI/score"));
        Assert.Equal("1280人", Run.Text("MainCanvas/BillUI/people"));
        // A score of 4.5 out of 5 gives a fill of 4.5 / 5 = 0.9, checked to 3 decimals.
        Assert.Equal(0.9f, Run.Find("MainCanvas/BillUI/ScrollView/Viewport/Content/mask").GetComponent<Image>().fillAmount, 3);
        Transform labels = Run.Find("MainCanvas/Billboard").transform;
        Assert.Equal(4, labels.childCount);
        BillboardItem label = labels.Find("2").GetComponent<BillboardItem>();
        Assert.Equal("油耗低，市区百公里六升左右", label.text);
        Transform target = Run.Find(Car + "CARItem/Billboard/2").transform;
        // Each label sits at the screen projection of its matching target on the car, linked by
        // the shared name "2".
        Assert.Equal(Camera.main.WorldToScreenPoint(target.position), label.transform.position);
        Assert.True(Ui.Logged("evaluation", "1"));

        // A second click on the same button hides both the labels and the review panel.
        Run.Do("click " + Menu + "btnEvaluate", "wait 1");
        Assert.False(Run.Shown("MainCanvas/Billboard"));
        Assert.False(Run.Shown("MainCanvas/BillUI"));
    }

    [Fact]
    public void OnADeviceWithADecimalCommaTheScoreStillFills()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting writes 4.5 as "4,5"; the fill must still come out at 0.9. The finally
        // block restores the culture, since every test shares the process.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Run.ShowCar();
            Run.Do("click " + Menu + "btnEvaluate", "wait 1");
            Assert.Equal(0.9f, Run.Find("MainCanvas/BillUI/ScrollView/Viewport/Content/mask").GetComponent<Image>().fillAmount, 3);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void HotspotsToggleOpenTheirPanelAndFadeBehindTheCar()
    {
        Run.ShowCar();
        string front = Car + "CARItem/HotPoint/Appearance/1001_front";
        Run.Do("click " + Menu + "btnHotPoint", "wait 1");
        Assert.True(Run.Shown(front));

        Run.Do("click " + front, "wait 0.5");
        HotPimgCanvas panel = Object.FindObjectOfType<HotPimgCanvas>();
        Assert.Equal("LED 前大灯", panel.title.text);
        Assert.Equal("全 LED 光源，自动远近光切换，夜间行车更安心。", panel.content.text);
        Assert.Equal("Aurora S 1.5T", panel.carTitle.text);
        // The close button is looked up under the panel's own object name, then the panel must be
        // gone.
        Run.Do("click " + panel.name + "/Close", "wait 0.5");
        Assert.Null(Object.FindObjectOfType<HotPimgCanvas>());

        // Seen from the far side of the car, the hotspot is hidden.
        Transform hotspot = Run.Find(front).transform;
        Assert.Equal(Vector3.one, hotspot.localScale);
        Transform model = Run.Find(Car).transform;
        // A point 10 units past the model's centre, on the side away from the hotspot; keeping the
        // model's height puts the car between the camera and the hotspot.
        Vector3 behind = model.position + (model.position - hotspot.position).normalized * 10;
        Camera.main.transform.position = new Vector3(behind.x, model.position.y, behind.z);
        Run.Do("wait 0.1");
        // A hidden hotspot is shrunk to zero scale, not deactivated.
        Assert.Equal(Vector3.zero, hotspot.localScale);
    }

    [Fact]
    public void DoorsOpenAndCloseWithTheirSoundAndCloseBeforeAWindowOpens()
    {
        Run.ShowCar();
        Transform door = Run.Find(Car + "Doors/DoorFL").transform;
        Quaternion closed = door.localRotation;
        Run.Do("click " + Car + "Doors/DoorFL", "wait 1");
        Assert.True(door.GetComponent<ModelPoint>().IsTrigger);
        Assert.NotEqual(closed, door.localRotation);
        Assert.Equal("opendoor", SoundManager.instance.audioSource.clip.name);

        // Opening the review window first closes the open door and plays the closing sound.
        Run.Do("click " + Menu + "btnEvaluate", "wait 1");
        Assert.False(door.GetComponent<ModelPoint>().IsTrigger);
        Assert.Equal(closed, door.localRotation);
        Assert.Equal("closedoor", SoundManager.instance.audioSource.clip.name);
        Assert.True(Run.Shown("MainCanvas/BillUI"));

        // While a test runs, the car takes no tap animation.
        MyCarManager.Instance().CurrentCar.canCarClickAni = false;
        // With tap animation off, tapping the trunk leaves it untriggered.
        Run.Do("click " + Car + "Doors/Trunk", "wait 1");
        Assert.False(Run.Find(Car + "Doors/Trunk").GetComponent<ModelPoint>().IsTrigger);
    }
}
