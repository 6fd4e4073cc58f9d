/*
 * Slides the children of a grid one step at a time to open or close a menu, with each child moving
 * only after the previous one has finished. Init derives the per-child step, deltaDis, and the
 * direction flag from the GridLayoutGroup and the Inspector settings. Open and Close use the state
 * field to skip repeated calls, raise StartElasticityEvent, block MainMenu.canClick, and pick one
 * of eight coroutines by axis and direction. Each coroutine recurses to the far end of the child
 * list first, so the children move in sequence. The child that finishes last re-enables clicks and
 * raises EndElasticityEvent.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//弹性响应效果
public class UIElasticityEffet : MonoBehaviour {

    /// <summary>
    /// 1 means the menu is shown and 0 means it is hidden, since Open sets 1 and Close sets 0; it
    /// starts at 1, so an Open before any Close returns at once.
    /// </summary>
    private int state = 1;
    //方向状态
    public typeEnum type;
    //弹出方向:0:水平;1:垂直
    public Transform gridParent;
    //Grid父物体
    public GridLayoutGroup gp;
    //父物体的GridLayoutGroup组件
    [HideInInspector]
    public bool isMoving;
    //是否在移动进行中
    public bool isLeftToRight = true;
    //方向是否从左往右
    public bool isUpToDown = true;
    //方向是否从上往下
    public float speed = 100f;
    //移动速度
    private bool isForward = true;
    //方向是否为从左往右或从上往下
    private float deltaDis;
    //单个格子的距离
    private float tolerance = 0.05f;
    //误差范围
    public enum typeEnum {
        horizontal, //水平
        vertical    //垂直
    }
    
    
    /// <summary>
    /// Init runs in Awake, so deltaDis and isForward come from the Inspector values present at load;
    /// call Init again after changing type, direction or the grid.
    /// </summary>
    void Awake() {
        Init();
    }
    

    public void Init() {
        // Without both references Init returns early, leaving deltaDis at 0 and isForward at its
        // current value; with deltaDis 0 every move loop exits at once and only the scale changes
        // take effect.
        if (gp == null || gridParent == null) {
            return;
        }

        if (type == typeEnum.horizontal) {
            if (isLeftToRight) {
                isForward = true;
            } 
            else {
                isForward = false;
            }
            // One step is a cell plus its spacing on the axis; for example, cellSize.x 100 and
            // spacing.x 10 give deltaDis 110.
            deltaDis =  gp.cellSize.x + gp.spacing.x;
        } else if (type == typeEnum.vertical) {
            if (isUpToDown) {
                isForward = true;
            } 
            else {
                isForward = false;
            }
            deltaDis = gp.cellSize.y + gp.spacing.y;
        }
    }
    
    /// <summary>
    /// 打开树形菜单
    /// </summary>
    public void Open() {
        // Repeated calls while already open do nothing; state changes before the coroutine starts,
        // so a second Open during the animation is also ignored.
        if (state == 1) {
            return;
        }
        state = 1;
        // Listeners such as UIFollowEffect receive this object's name, with true marking an open.
        EventManager.Instance().TriggerListener<StartElasticityEvent>("StartElasticityEvent",new StartElasticityEvent(transform.name,true));
        // Clicks stay blocked until the last child of the chosen coroutine finishes and sets
        // canClick back to true.
        MainMenu.canClick = false;
        if (type == typeEnum.horizontal) {
            if (isForward) {
                // Starting at the last index makes the recursion reach child 0 first, so children
                // slide right from index 0 upward and the last child ends the sequence.
                StartCoroutine(HorizontalMoveLR_Open( gridParent.childCount - 1));
            }
            else {
                // Starting at index 0 makes the last child slide left first; child 0 ends the
                // sequence.
                StartCoroutine(HorizontalMoveRL_Open(0));
            }
        } else if (type == typeEnum.vertical) {
            if (isForward) {
                // Vertical forward opening slides each child down by deltaDis, starting with child
                // 0.
                StartCoroutine(VerticalMoveUD_Open(gridParent.childCount-1));
            }
            else {
                // Otherwise the children slide up, starting from the last one.
                StartCoroutine(VerticalMoveDU_Open(0));
            }
        }
    }
    
    /// <summary>
    /// 关闭树形菜单
    /// </summary>
    public void Close() {
        if (state == 0) {
            return;
        }
        state = 0;
        // Same event as Open, with false marking a close.
        EventManager.Instance().TriggerListener<StartElasticityEvent>("StartElasticityEvent",new StartElasticityEvent(transform.name,false));
        MainMenu.canClick = false;
        if (type == typeEnum.horizontal) {
            if (isForward) {
                // Each close reverses the matching open: here the children slide back left
                // starting from the last one, and child 0 ends the sequence.
                StartCoroutine(HorizontalMoveRL_Close(0));
            }
            else {
                // Children slide right from child 0 upward, undoing the right-to-left open.
                StartCoroutine(HorizontalMoveLR_Close(gridParent.childCount - 1));
            }
        } else if (type == typeEnum.vertical) {
            if (isForward) {
                // Children slide up from the last one, undoing the downward open.
                StartCoroutine(VerticalMoveDU_Close(0));
            }
            else {
                // Children slide down from child 0, undoing the upward open.
                StartCoroutine(VerticalMoveUD_Close(gridParent.childCount-1));
            }
        }
    }

    /// <summary>
    /// Marks the menu as open without moving any child, so the next Open is ignored and the next
    /// Close runs.
    /// </summary>
    public void ResetState() {
        state = 1;
    }
    
    /// <summary>
    /// 列式从右往左关闭
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator HorizontalMoveRL_Close( int index) {
        // Recursing toward the last index and waiting on the nested coroutine makes every higher
        // index finish its slide before this child starts, so the children move one at a time.
        if (index < gridParent.childCount - 1) {
            yield return StartCoroutine(HorizontalMoveRL_Close(index + 1));
        }
        // The start position is read only when this child's turn comes, after the higher children
        // have finished.
        float oldPosition_x = gridParent.GetChild(index).localPosition.x;
        float y = gridParent.GetChild(index).localPosition.y;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_x = oldPosition_x;
        // The loop runs while the child is still right of the target by more than tolerance, and
        // it also stops on overshoot; for example, deltaDis 110 and speed 100 put the child at
        // -100 after the first frame (10 left, so it continues) and at -200 after the second,
        // which ends the loop.
        while (currentPosition_x - (oldPosition_x-deltaDis) > tolerance) {
            isMoving = true;
            // The step is a fixed distance per frame and is not scaled by Time.deltaTime, so the
            // slide takes longer at lower frame rates.
            gridParent.GetChild(index).localPosition -= new Vector3(speed, 0f, 0f);
            currentPosition_x = gridParent.GetChild(index).localPosition.x;
            // Yielding 0 resumes the coroutine on the next frame.
            yield return 0;
        }
        // Snapping to the exact target removes the overshoot left by the last step.
        gridParent.GetChild(index).localPosition = new Vector3(oldPosition_x - deltaDis, y, z);
        // Zero scale hides the child once it has slid back.
        gridParent.GetChild(index).localScale = Vector3.zero;
        // Index 0 is the last child to move in this chain, so only it ends the close.
        if (index == 0) {
            isMoving = false;
            gridParent.localScale = Vector3.one;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,false));
        } else {
            isMoving = true;
        }

    }
    
    /// <summary>
    /// 列式从左往右打开
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator HorizontalMoveLR_Open(int index) {
        if (index > 0) {
            yield return StartCoroutine(HorizontalMoveLR_Open(index - 1));
        }
        float oldPosition_x = gridParent.GetChild(index).localPosition.x;
        float y = gridParent.GetChild(index).localPosition.y;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_x = oldPosition_x;
		// Scale is restored before the slide so the child is visible while it moves.
		gridParent.GetChild(index).localScale = Vector3.one;
        // This mirrors the closing test for a rightward slide: it loops until the child is within
        // tolerance of old plus deltaDis or has passed it.
        while (oldPosition_x + deltaDis - currentPosition_x > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition += new Vector3(speed, 0f, 0f);
            currentPosition_x = gridParent.GetChild(index).localPosition.x;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(oldPosition_x + deltaDis, y, z);
        // The last index moves last in this chain and ends the open.
        if (index == gridParent.childCount-1) {
            isMoving = false;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,true));
        } else {
            isMoving = true;
        }
    }

    /// <summary>
    /// 列式从左往右关闭
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator HorizontalMoveLR_Close(int index) {
        // Same ordering as the left-to-right open: child 0 slides first.
        if (index > 0) {
            yield return StartCoroutine(HorizontalMoveLR_Close(index - 1));
        }
        float oldPosition_x = gridParent.GetChild(index).localPosition.x;
        float y = gridParent.GetChild(index).localPosition.y;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_x = oldPosition_x;
        while(oldPosition_x + deltaDis - currentPosition_x > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition += new Vector3(speed, 0f, 0f);
            currentPosition_x = gridParent.GetChild(index).localPosition.x;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(oldPosition_x + deltaDis, y, z);
        gridParent.GetChild(index).localScale = Vector3.zero;    
        if (index == gridParent.childCount-1) {
            isMoving = false;
            gridParent.localScale = Vector3.one;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,false));
        } else {
            isMoving = true;
        }
        
    }
    
    /// <summary>
    /// 列式从右往左开启
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator HorizontalMoveRL_Open(int index) {
        // Recursing toward the last index makes the last child slide left first.
        if (index < gridParent.childCount-1) {
            yield return StartCoroutine(HorizontalMoveRL_Open(index + 1));
        }
        float oldPosition_x = gridParent.GetChild(index).localPosition.x;
        float y = gridParent.GetChild(index).localPosition.y;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_x = oldPosition_x;
        gridParent.GetChild(index).localScale = Vector3.one;
        while(currentPosition_x - (oldPosition_x-deltaDis) > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition -= new Vector3(speed, 0f, 0f);
            currentPosition_x = gridParent.GetChild(index).localPosition.x;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(oldPosition_x - deltaDis, y, z);
        if (index == 0) {
            isMoving = false;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,true));
        } else {
            isMoving = true;
        }
    }

    /// <summary>
    /// 行式从上往下关闭
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator VerticalMoveUD_Close(int index) {
        // Children slide down one at a time from child 0, and the last index ends the close.
        if (index > 0) {
            yield return StartCoroutine(VerticalMoveUD_Close(index - 1));
        }
        float oldPosition_y = gridParent.GetChild(index).localPosition.y;
        float x = gridParent.GetChild(index).localPosition.x;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_y = oldPosition_y;
        while (currentPosition_y - (oldPosition_y-deltaDis) > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition -= new Vector3(0f, speed, 0f);
            currentPosition_y = gridParent.GetChild(index).localPosition.y;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(x , oldPosition_y - deltaDis, z);
        gridParent.GetChild(index).localScale = Vector3.zero;
        if (index == gridParent.childCount-1) {
            isMoving = false;
            gridParent.localScale = Vector3.one;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,false));
        } else {
            isMoving = true;
        }
    }

    /// <summary>
    /// 行式从下往上打开
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator VerticalMoveDU_Open(int index) {
        // Index gridParent.childCount - 1 moves first; child 0 finishes last and ends the sequence.
        if (index < gridParent.childCount - 1) {
            yield return StartCoroutine(VerticalMoveDU_Open(index + 1));   
        }
        float oldPosition_y = gridParent.GetChild(index).localPosition.y;
        float x = gridParent.GetChild(index).localPosition.x;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_y = oldPosition_y;
        gridParent.GetChild(index).localScale = Vector3.one;
        // Loops while the child is more than tolerance below old plus deltaDis, moving it up by
        // speed each frame.
        while (oldPosition_y + deltaDis - currentPosition_y > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition += new Vector3(0f, speed, 0f);
            currentPosition_y = gridParent.GetChild(index).localPosition.y;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(x, oldPosition_y+deltaDis, z);
        if (index == 0) {
            isMoving = false;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,true));
        } else {
            isMoving = true;
        }
    }

    /// <summary>
    /// 行式从下往上关闭
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator VerticalMoveDU_Close(int index) {
        // Children slide up starting from the last one; child 0 ends the close.
        if (index < gridParent.childCount - 1) {
            yield return StartCoroutine(VerticalMoveDU_Close(index + 1));   
        }
        float oldPosition_y = gridParent.GetChild(index).localPosition.y;
        float x = gridParent.GetChild(index).localPosition.x;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_y = oldPosition_y;
        while(oldPosition_y + deltaDis - currentPosition_y > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition += new Vector3(0, speed, 0f);
            currentPosition_y = gridParent.GetChild(index).localPosition.y;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(x, oldPosition_y + deltaDis, z);
        gridParent.GetChild(index).localScale = Vector3.zero;
        if (index == 0) {
            isMoving = false;
            gridParent.localScale = Vector3.one;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,false));
        } else {
            isMoving = true;
        }  
    }

    /// <summary>
    /// Used by a vertical forward Open: children slide down from child 0, and the last one ends the
    /// open.
    /// </summary>
    IEnumerator VerticalMoveUD_Open(int index) {
        if (index > 0) {
            yield return StartCoroutine(VerticalMoveUD_Open(index - 1));   
        }
        float oldPosition_y = gridParent.GetChild(index).localPosition.y;
        float x = gridParent.GetChild(index).localPosition.x;
        float z = gridParent.GetChild(index).localPosition.z;
        float currentPosition_y = oldPosition_y;
		gridParent.GetChild(index).localScale = Vector3.one;
        while (currentPosition_y - (oldPosition_y-deltaDis)  > tolerance) {
            isMoving = true;
            gridParent.GetChild(index).localPosition -= new Vector3(0f, speed, 0f);
            currentPosition_y = gridParent.GetChild(index).localPosition.y;
            yield return 0;
        }
        gridParent.GetChild(index).localPosition = new Vector3(x , oldPosition_y - deltaDis, z);
        if (index == gridParent.childCount - 1) {
            isMoving = false;
            MainMenu.canClick = true;
            EventManager.Instance().TriggerListener<EndElasticityEvent>("EndElasticityEvent",new EndElasticityEvent(transform.name,true));
        } else {
            isMoving = true;
        }
    }

}
