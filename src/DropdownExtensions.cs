/*
 * Dropdown helpers that locate an option by its exact text, returning its index or selecting it.
 */
using UnityEngine;
using UnityEngine.UI;

public static class DropdownExtensions
{
    //获得下拉菜单当前选项的索引值
	public static int GetDropdownValue(this Dropdown drop, string option)
	{
		for (int i = 0; i < drop.options.Count; i++)
			if (drop.options[i].text == option)
				return i;
		return -1;
	}
    //根据文字选择菜单项
    public static void SetDropdownValue(this Dropdown drop, string option)
    {
		// The last duplicate wins; no match leaves the value unchanged.
		for (int i = 0; i < drop.options.Count; i++)
			if (drop.options[i].text == option)
				drop.value = i;
	}

	
}
