/*
 * Base for modify buttons whose window holds a horizontally scrolled grid. The constructor finds
 * the grid three children deep in the window and takes one item's step as cell width plus
 * horizontal spacing. SetData supplies the bound headValue and the item count; ScrollIntoView then
 * computes a target x for the grid and starts MoveToPos on Tool's coroutine runner, which eases
 * the grid toward it frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BtnModifyBase : BtnBase
{
    private int index;
    private float headValue;
    private float selfWidth;
    private int maxCount;

    private Transform grid;

    public BtnModifyBase(UImanager uiManager, string btnName, GameObject btnGO, GameObject window)
        : base(uiManager, btnName, btnGO, window)
    {
        // The window must have a first child three levels deep holding a GridLayoutGroup, or this
        // constructor throws.
        grid = window.transform.GetChild(0).GetChild(0).GetChild(0);
        // For example, a cell width of 150 and spacing of 10 give a step of 160 per item.
        selfWidth = grid.GetComponent<GridLayoutGroup>().cellSize.x + grid.GetComponent<GridLayoutGroup>().spacing.x;
    }

    /// <summary>
    /// Must be called before ScrollIntoView. A headValue of 0 turns ScrollIntoView into a no-op.
    /// </summary>
    public void SetData(float headValue, int maxCount)
    {
        this.headValue = headValue;
        this.maxCount = maxCount;
    }

    public override int InterfaceClose(GameObject go)
    {
        return 0;
    }
    public override int MenuClose(GameObject go)
    {
        return 0;
    }
    public override void ClickButton(GameObject go)
    {
    }

    public void ScrollIntoView(int index)
    {
        if (headValue == 0)
        {
            return;
        }

        this.index = index;
        float targetPos = 0;
        float movedis = 0;
        float ratio = 0.5f;

        // Indexes up to half the count are measured from the head bound headValue, the rest from
        // the tail bound -headValue; with maxCount 7, integer division gives 3, so indexes 0 to 3
        // take this branch.
        if (index <= maxCount / 2)
        {
            movedis = headValue - grid.localPosition.x;
            // Scrolls only when the distance from the head, in items, exceeds index: headValue
            // 400, grid x 80, step 160 and index 1 give movedis 320, 2 - 1 = 1, so target is 400 -
            // 160 + 75 = 315.
            float tmp_distance = (movedis / selfWidth) - index;
            if (tmp_distance > 0)
            {
                targetPos = headValue - (index * selfWidth);
                if (index > 0)//排除首个item时，添加偏移量
                {
                    targetPos += 75;
                }
            }
            else
            {
                // A distance of index items or fewer starts no movement.
                return;
            }
        }
        else
        {
            movedis = grid.localPosition.x - (-headValue);
            // Mirror of the head case: maxCount 7, index 5, headValue 400 and grid x -80 give
            // movedis 320, 2 - 1 = 1, so target is -400 + 160 - 75 = -315.
            float tmp_distance = (movedis / selfWidth) - (maxCount - 1 - index);
            if (tmp_distance > 0)
            {
                targetPos = -headValue + (maxCount - 1 - index) * selfWidth;
                if (index < maxCount - 1)//排除尾部item时，添加偏移量
                {
                    targetPos -= 75;
                }
            }
            else
            {
                return;
            }
        }

        Tool.Instance().StartCustomCoroutine(MoveToPos(movedis, targetPos, ratio));
    }

    private IEnumerator MoveToPos(float moveDis, float targetPosX, float ratio)
    {
        // Each frame moves the grid 10% of the remaining gap, so a 300 gap becomes 270, then 243,
        // until it is within 10 units.
        moveDis = Mathf.Abs(targetPosX - grid.localPosition.x);//移动距离
        while (moveDis > 10)
        {
            float posX = Mathf.Lerp(grid.localPosition.x, targetPosX, 0.1f);
            grid.localPosition = new Vector3(posX, grid.localPosition.y, grid.localPosition.z);

            moveDis = Mathf.Abs(targetPosX - posX);//移动距离
            yield return 0;
        }
        // Snaps to the exact target, since the easing never lands on it.
        grid.localPosition = new Vector3(targetPosX, grid.localPosition.y, grid.localPosition.z);
    }
}
