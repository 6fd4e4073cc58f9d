/*
 * Unit checks of helpers used across the app. They cover DataManager file handling in a fresh
 * folder, the text-based Dropdown helpers, the ToggleGroup helpers and ResetLocalTransform. The
 * tests on plain GameObjects start from Host.Reset.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void DataManagerCreatesAppendsAndDeletesFiles()
    {
        string folder = Run.NewData();
        Directory.CreateDirectory(folder);
        DataManager data = DataManager.Instance();
        FileInfo file = data.CreatOrOpenFile(folder, "count.txt");
        Assert.True(file.Exists);
        Assert.Equal(0, file.Length);
        // Each WriteFile appends a line "1" to the file, so two calls give two lines.
        data.WriteFile(folder, "count.txt");
        data.WriteFile(folder, "count.txt");
        Assert.Equal(new[] { "1", "1" }, File.ReadAllLines(Path.Combine(folder, "count.txt")));
        data.DeleteFile(folder, "count.txt");
        Assert.False(File.Exists(Path.Combine(folder, "count.txt")));
    }

    [Fact]
    public void DropdownOptionsAreFoundAndChosenByText()
    {
        Host.Reset();
        Dropdown drop = new GameObject("drop").AddComponent<Dropdown>();
        drop.AddOptions(new System.Collections.Generic.List<string> { "北京", "上海", "广东" });
        int changed = -1;
        drop.onValueChanged.AddListener(value => changed = value);
        // GetDropdownValue returns the index of the option with that text, or -1 when none
        // matches.
        Assert.Equal(1, drop.GetDropdownValue("上海"));
        Assert.Equal(-1, drop.GetDropdownValue("天津"));
        // SetDropdownValue selects by text and fires onValueChanged with the new index; an unknown
        // text leaves the value at 2.
        drop.SetDropdownValue("广东");
        Assert.Equal(2, drop.value);
        Assert.Equal(2, changed);
        drop.SetDropdownValue("天津");
        Assert.Equal(2, drop.value);
    }

    [Fact]
    public void ToggleGroupHelpersPickAndFindToggles()
    {
        Host.Reset();
        GameObject root = new GameObject("group");
        ToggleGroup group = root.AddComponent<ToggleGroup>();
        Toggle[] toggles = new Toggle[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = new GameObject("t" + i);
            go.transform.SetParent(root.transform);
            toggles[i] = go.AddComponent<Toggle>();
            toggles[i].group = group;
        }
        // Turning one toggle on through the group turns the others off.
        group.SetToggleActive(toggles[1]);
        Assert.Same(toggles[1], group.GetActiveToggle());
        Assert.False(toggles[0].isOn);
        Assert.Same(toggles[2], group.GetToggle("t2"));
        // An unknown name yields the first toggle, not null.
        Assert.Same(toggles[0], group.GetToggle("none"));
        // Null turns every toggle off, so neither GetActiveToggle nor HasToggleActive finds one.
        group.SetToggleActive(null);
        Assert.Null(group.GetActiveToggle());
        Assert.False(group.HasToggleActive());
        // Called with all toggles off, it must only not throw.
        toggles[0].CheckGroupActive();
    }

    [Fact]
    public void ResetLocalTransformPutsPositionRotationAndScaleBack()
    {
        Host.Reset();
        Transform t = new GameObject("t").transform;
        t.localPosition = new Vector3(1, 2, 3);
        t.localEulerAngles = new Vector3(10, 20, 30);
        t.localScale = new Vector3(2, 2, 2);
        t.ResetLocalTransform();
        Assert.Equal(Vector3.zero, t.localPosition);
        Assert.Equal(Quaternion.identity, t.localRotation);
        Assert.Equal(Vector3.one, t.localScale);
    }
}
