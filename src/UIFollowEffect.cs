/*
 * Moves listBtn and the list beside it along x in reply to StartElasticityEvent from
 * UIElasticityEffet. FollowStart must run before any event is handled, because it subscribes the
 * callbacks and records the closed position and an open position further right. An event naming
 * targetList makes followTarget_Right step toward one of those positions. An event from another
 * menu makes followTargetPassively_Right keep listBtn one modifyMenu cell right of targetBtn until
 * targetBtn stops. Events are dropped while a move runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//跟随效果
public class UIFollowEffect : MonoBehaviour {

    private Vector3 posTarget;
    //跟随的目标位置
    public float speed = 60f;
    //移动速度
    private Vector3 pos_close;
    //关闭时菜单位置
    private Vector3 pos_open;
    //打开时菜单位置
    public Transform targetBtn;
    //阴影正方形位置
    public Transform targetList;
    //目标菜单位置
    public Transform listBtn;
    //跟随按钮位置
    public Transform list;
    //跟随的菜单位置
    [HideInInspector]
    public float disListBtn;
    /// <summary>
    /// +1 moves toward the open position and -1 toward the closed one; the start-event callback
    /// sets it.
    /// </summary>
    private int sign;
    //方向
    private bool isMoving;
    //是否在移动过程中
    
    
    
    
    /// <summary>
    /// 被动跟随开始
    /// </summary>
    public void FollowStart() {
        EventManager.Instance().AddListener<StartElasticityEvent>("StartElasticityEvent",StartElasticityEventCallBack);
        EventManager.Instance().AddListener<EndElasticityEvent>("EndElasticityEvent",EndElasticityEventCallBack);
        //计算关闭状态的位置和打开状态的位置 方便菜单在目标菜单的打开关闭时而移动
        pos_close = listBtn.localPosition;
        pos_open = pos_close;
        float configDis = targetList.GetComponent<GridLayoutGroup>().cellSize.x + targetList.GetComponent<GridLayoutGroup>().spacing.x;
        // For example, cellSize.x 100, spacing.x 10 and 3 children give 330, plus 2, so the open
        // position sits 332 right of the closed one; the child count is read only once, in
        // FollowStart.
        configDis *= targetList.childCount ;
        configDis += 2f;
        pos_open = new Vector3(pos_open.x + configDis, pos_open.y, pos_open.z);
        
    }

    private void ResetPos() {
        // Half the two widths minus 75 is the x offset of list from listBtn, applied on each frame
        // of followTarget_Right.
        disListBtn = ( listBtn.GetComponent<RectTransform>().rect.size.x + list.GetComponent<RectTransform>().rect.size.x) / 2f - 75f;
    }
    
    
    /// <summary>
    /// 目标菜单在右 向右跟随
    /// </summary>
    /// <returns></returns>
    IEnumerator followTarget_Right() {
        isMoving = true;
        // Loops while more than one step remains; with 332 to go and speed 60 it takes five steps
        // to 300, then 32 is under 60 and the snap covers the rest.
        while (Mathf.Abs(listBtn.localPosition.x - posTarget.x) > speed) {
            listBtn.localPosition += new Vector3(speed * sign, 0f, 0f);
            // list is placed on listBtn's world position and then shifted by disListBtn along its
            // local x.
            list.position = listBtn.position;
            list.localPosition += new Vector3(disListBtn, 0f, 0f);
            yield return 0;
        }
        listBtn.localPosition = posTarget;
        list.position = listBtn.position;
        list.localPosition += new Vector3(disListBtn, 0f, 0f);
        isMoving = false;
    }
    
    /// <summary>
    /// 被动右移
    /// </summary>
    /// <returns></returns>
    IEnumerator followTargetPassively_Right() {
        isMoving = true;
        float lastTargetPos = 0f;
        //被动跟随的菜单不是打开或者关闭是的被动
        float dis = 0f;
        dis = UImanager.Instance().modifyMenu.GetComponent<GridLayoutGroup>().cellSize.x;
        dis += UImanager.Instance().modifyMenu.GetComponent<GridLayoutGroup>().spacing.x;
        // Ends when targetBtn's world x is the same on two frames in a row; lastTargetPos starts
        // at 0, so the loop is skipped only if that x is already 0.
        while (lastTargetPos != targetBtn.position.x) {
            listBtn.localPosition = targetBtn.localPosition+new Vector3(dis,0,0);
            lastTargetPos = targetBtn.position.x;
            yield return null;
        }
        listBtn.localPosition = targetBtn.localPosition + new Vector3(dis, 0, 0);
        isMoving = false;
    }


    /// <summary>
    /// 弹窗开始事件回调
    /// </summary>
    /// <param name="e"></param>
    public void StartElasticityEventCallBack(EventBase e) {
        //移动中不执行操作
        if (isMoving) {
            return;
        }
        //当前菜单为空 不执行任何操作 
        if (UImanager.Instance().CurrentFirstButton == null) {
            return;
        }
        StartElasticityEvent eve = e  as StartElasticityEvent;
        //名称相符 不执行任何操作
        if (eve.name.Contains(transform.name)) {
            return;
        }
        //计算 获取左上角距离中心距离
        ResetPos();
        //监听对象名称为该菜单打开的目标名称
        if (eve.name.Contains(targetList.name)) {
            if (eve.isOpen) {
                posTarget = pos_open; 
                sign = 1;
            } else {
                posTarget = pos_close;
                sign = -1;
            }
            StartCoroutine("followTarget_Right");
        } else {
            StartCoroutine("followTargetPassively_Right");
        }
    }

    public void EndElasticityEventCallBack(EventBase e) {
        
    }

    private void OnDestroy() {
        EventManager.Instance().RemoveListener<StartElasticityEvent>("StartElasticityEvent",StartElasticityEventCallBack);
        EventManager.Instance().RemoveListener<EndElasticityEvent>("EndElasticityEvent",EndElasticityEventCallBack);
    }
}
